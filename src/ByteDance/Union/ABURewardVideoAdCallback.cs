/*
 * Reward video load callbacks: an error, the loaded ad as an untyped object, then a cached notice.
 */
using UnityEngine;

namespace ByteDance.Union
{
	public interface ABURewardVideoAdCallback
	{
		void OnError(int code, string message);

		void OnRewardVideoAdLoad(object ad);

		void OnRewardVideoAdCached();
	}
}
