/*
 * Gender values for user info, Female at 0 (the default) and Male at 1.
 */
namespace ByteDance.Union
{
	public enum ABUUserInfoGender
	{
		ABUUserInfoGenderFemale,
		ABUUserInfoGenderMale
	}
}
