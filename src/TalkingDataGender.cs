/// <summary>
/// Gender values, with UNKNOWN at 0 as the default, then MALE and FEMALE.
/// </summary>
public enum TalkingDataGender
{
	UNKNOWN,
	MALE,
	FEMALE
}
