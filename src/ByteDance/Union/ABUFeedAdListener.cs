/*
 * Feed ad load callbacks; on success both the raw AndroidJavaObject list and its ABUNativeAd
 * wrappers are passed in.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
	public interface ABUFeedAdListener
	{
		void OnError(int code, string message);

		void OnFeedAdLoad(AndroidJavaObject list, List<ABUNativeAd> nativeAds);
	}
}
