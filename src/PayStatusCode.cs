/// <summary>
/// Payment outcomes, with Success at 0 as the default, then Cancel and Fail.
/// </summary>
public enum PayStatusCode
{
	Success,
	Cancel,
	Fail
}
