/*
 * Login platforms, with Selection at 0 as the default; Guest at 1 is the default account type in
 * IGameAnalyticsBase.Register.
 */
namespace QUAVENOR.Framework;

public enum LoginType
{
	Selection,
	Guest,
	WeChat,
	Google,
	FaceBook,
	Apple,
	AiQiYi
}
