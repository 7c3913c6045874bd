/*
 * Two currency kinds, JinBi at 0 (the default) and Zuan at 1.
 */
namespace QUAVENOR.Framework;

public enum CurrencyType
{
	JinBi,
	Zuan
}
