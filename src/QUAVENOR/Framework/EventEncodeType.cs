/*
 * Two encoding choices, ch at 0 and en at 1; IGameAnalyticsBase.GetEventEncodeType returns one of
 * them.
 */
namespace QUAVENOR.Framework;

public enum EventEncodeType
{
	ch,
	en
}
