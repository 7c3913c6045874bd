/// <summary>
/// Mission progress states, passed to IGameAnalyticsBase.SetMission: Start, Done and Fail.
/// </summary>
public enum MissionStatus
{
	Start,
	Done,
	Fail
}
