/*
 * Full-screen video load callbacks: an error, the loaded ad as an untyped object, then a cached
 * notice.
 */
using UnityEngine;

namespace ByteDance.Union
{
	public interface ABUFullScreenVideoAdCallback
	{
		void OnError(int code, string message);

		void OnFullScreenVideoAdLoad(object ad);

		void OnFullScreenVideoAdCached();
	}
}
