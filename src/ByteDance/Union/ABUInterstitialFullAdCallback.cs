/*
 * Interstitial-full load callbacks: an error, the loaded ad as an object, and a cached notice.
 */
using UnityEngine;

namespace ByteDance.Union
{
	public interface ABUInterstitialFullAdCallback
	{
		void OnError(int code, string message);

		void OnInterstitialFullAdLoad(object ad);

		void OnInterstitialFullAdCached();
	}
}
