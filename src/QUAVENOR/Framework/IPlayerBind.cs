/*
 * Binding request that reports completion through a callback taking a bool and SDKUserInfo.
 */
using System;

namespace QUAVENOR.Framework;

public interface IPlayerBind
{
	void PlayerBind(Action<bool, SDKUserInfo> callback);
}
