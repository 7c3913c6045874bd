/*
 * Playback events for a shown interstitial-full ad, covering render and show failures, click,
 * skip, video completion and close.
 */
using UnityEngine;

namespace ByteDance.Union
{
	public interface ABUInterstitialFullAdInteractionCallback
	{
		void OnViewRenderFail(int code, string message);

		void OnAdClicked();

		void OnAdShow();

		void OnAdShowFailed(int errcode, string errorMsg);

		void OnSkippedVideo();

		void OnAdClose();

		void OnVideoComplete();

		void OnWaterfallRitFillFail(string fillFailMessageInfo);

		/// <summary>
		/// Receives the reward verification flag together with the adapter's reward details.
		/// </summary>
		void OnRewardVerify(bool rewardVerify, ABUAdapterRewardAdInfo rewardInfo);
	}
}
