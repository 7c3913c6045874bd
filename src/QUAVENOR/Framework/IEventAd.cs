/*
 * Ad event reporting: load result with its data, button click, show, and show end.
 */
namespace QUAVENOR.Framework;

public interface IEventAd
{
	void AdLoad(bool result, EventAdData loadData);

	void AdBtnClick(EventAdData eventData);

	void AdShow(EventAdData eventData);

	void AdShowEnd(EventAdData eventData);
}
