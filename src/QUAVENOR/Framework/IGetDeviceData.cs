/*
 * Single query returning device data as AdTrackingData.
 */
namespace QUAVENOR.Framework;

public interface IGetDeviceData
{
	AdTrackingData GetDeviceData();
}
