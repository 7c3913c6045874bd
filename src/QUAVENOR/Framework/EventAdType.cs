/*
 * Six ad kinds for event reporting, from JiLi at 0 through Banner at 5.
 */
namespace QUAVENOR.Framework;

public enum EventAdType
{
	JiLi,
	ChaPing,
	XinXiLiu,
	KaiPing,
	YuanSheng,
	Banner
}
