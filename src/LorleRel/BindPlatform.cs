/*
 * Wraps an array of platform name strings; the array is null until assigned, as a default struct
 * leaves it.
 */
namespace LorleRel;

public struct BindPlatform
{
	public string[] plats;
}
