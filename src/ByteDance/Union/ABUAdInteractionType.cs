/*
 * Interaction kinds start at BROWSER = 2 and count up to DIAL = 5, with UNKNOWN set to -1.
 */
namespace ByteDance.Union
{
	public enum ABUAdInteractionType
	{
		BROWSER = 2,
		LANDING_PAGE,
		DOWNLOAD,
		DIAL,
		UNKNOWN = -1
	}
}
