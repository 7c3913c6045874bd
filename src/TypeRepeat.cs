/*
 * Serializable repeat types starting at 1, so 0 matches no member.
 */
using System;

[Serializable]
public enum TypeRepeat
{
	KE_CHONG = 1,
	BU_CHONG
}
