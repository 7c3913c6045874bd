/*
 * Serializable feature ids running from TRADE at 1 to LUCKSHOP at 4; 0 matches no member.
 */
using System;

[Serializable]
public enum FunctionId
{
	TRADE = 1,
	ARENA,
	UDIL,
	LUCKSHOP
}
