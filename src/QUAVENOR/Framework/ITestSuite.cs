/*
 * Single hook that opens a test suite; it takes no arguments.
 */
namespace QUAVENOR.Framework;

public interface ITestSuite
{
	void OpenTestSuite();
}
