/*
 * Single hook that receives initialization data as EventInitInfoData.
 */
namespace QUAVENOR.Framework;

public interface IEventInitInfo
{
	void InitInfo(EventInitInfoData initData);
}
