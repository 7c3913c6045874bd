/*
 * Draw ad load callbacks: an error code and message, the loaded ABUDrawAd, or a fill-failure
 * string.
 */
using UnityEngine;

namespace ByteDance.Union
{
	public interface ABUDrawAdCallback
	{
		void OnError(int code, string message);

		void OnDrawAdLoad(ABUDrawAd drawAd);

		void OnWaterfallRitFillFail(string fillFailMessageInfo);
	}
}
