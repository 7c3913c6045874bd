/*
 * Single switch that turns debugging on or off through a bool.
 */
namespace QUAVENOR.Framework;

public interface IOpenDebug
{
	void StartDebug(bool open);
}
