/*
 * Splash ad events after loading: click, show, skip, time-over and close, plus show failures with
 * a code and message, and waterfall fill failures.
 */
using UnityEngine;

namespace ByteDance.Union
{
	public interface ABUSplashAdInteractionListener
	{
		void OnAdClicked();

		void OnAdShow();

		void OnAdSkip();

		void OnAdTimeOver();

		void OnAdClose();

		void OnWaterfallRitFillFail(string fillFailMessageInfo);

		void OnAdShowFailed(int errcode, string errorMsg);
	}
}
