/*
 * Splash load outcomes: an error, the loaded ABUSplashAd, or a load timeout.
 */
using UnityEngine;

namespace ByteDance.Union
{
	public interface ABUSplashAdListener
	{
		void OnError(int code, string message);

		void OnSplashAdLoad(ABUSplashAd ad);

		void OnAdLoadTimeout();
	}
}
