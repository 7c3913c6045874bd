/*
 * Native ad load callbacks: an error code and message, the loaded ABUNativeAd, or a fill-failure
 * string.
 */
using UnityEngine;

namespace ByteDance.Union
{
	public interface ABUNativeAdCallback
	{
		void OnError(int code, string message);

		void OnNativeAdLoad(ABUNativeAd nativeAd);

		void OnWaterfallRitFillFail(string fillFailMessageInfo);
	}
}
