/*
 * Parameterless notifications for a shown banner being clicked, shown or dismissed.
 */
using UnityEngine;

namespace ByteDance.Union
{
	public interface ABUBannerAdInteractionCallback
	{
		void OnAdClicked();

		void OnAdShow();

		void OnAdDismiss();
	}
}
