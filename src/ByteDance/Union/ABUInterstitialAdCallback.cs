/*
 * Interstitial load callbacks reporting an error or the loaded ad as an untyped object.
 */
using UnityEngine;

namespace ByteDance.Union
{
	public interface ABUInterstitialAdCallback
	{
		void OnError(int code, string message);

		void OnInterstitialAdLoad(object ad);
	}
}
