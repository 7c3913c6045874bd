/*
 * Login states, with MAINTAINING at 0 as the default, through WHITELIST at 4.
 */
namespace LorleRel;

public enum WebLoginStatus
{
	MAINTAINING,
	SMOOTH,
	BUSY,
	FULL,
	WHITELIST
}
