/*
 * Receives ad request and playback events; load success and play start and end carry EventAdData,
 * and failures carry error strings.
 */
namespace QUAVENOR.Framework;

public interface IAdCallBack
{
	void OnAdRequestFail(string error);

	void OnAdRequestSuccess(EventAdData loadData);

	void OnAdPlayStart(EventAdData eventAdData);

	/// <summary>
	/// Platform and id default to empty strings when the caller leaves them out.
	/// </summary>
	void OnAdPlayError(string error, string adPlatform = "", string adId = "");

	void OnReward();

	void OnAdPlayEnd(EventAdData eventAdData);

	void OnAdSkip();

	void OnAdClosed();
}
