/*
 * Ad outcomes, with Skip at 0 as the default, then Success and Fail.
 */
namespace QUAVENOR.Framework;

public enum AdResult
{
	Skip,
	Success,
	Fail
}
