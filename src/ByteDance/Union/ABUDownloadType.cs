/*
 * Download prompt modes, no popup at 0 (the default) and popup at 1.
 */
namespace ByteDance.Union
{
	public enum ABUDownloadType
	{
		DOWNLOAD_TYPE_NO_POPUP,
		DOWNLOAD_TYPE_POPUP
	}
}
