/*
 * Ad request contract covering setup, then loading and playing reward ads for a given AdType.
 */
namespace QUAVENOR.Framework;

public interface IAdRequest
{
	void Init();

	void LoadRewardAd(AdType adType);

	void PlayRewardAd(AdType adType);
}
