/*
 * Banner load callbacks: an error code and message, the loaded ABUBannerAd, or a fill-failure
 * string.
 */
using UnityEngine;

namespace ByteDance.Union
{
	public interface ABUBannerAdCallback
	{
		void OnError(int code, string message);

		void OnBannerAdLoad(ABUBannerAd ad);

		void OnWaterfallRitFillFail(string fillFailMessageInfo);
	}
}
