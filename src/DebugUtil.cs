/*
 * Static logging helpers that prefix each message with a tag, and use Tag when none is given. The
 * Log overloads print only while OpenDebug is true. Errors ignore that switch: they go to Unity's
 * error log and then raise the ShowErrorLog event through LogErrorFormat.
 */
using UnityEngine;
using QUAVENOR.Framework;
/// <summary>
/// debug日志工具
/// </summary>
public class DebugUtil
{
    /// <summary>
    /// 调试日志输出tag
    /// </summary>
    public const string Tag = "CALLEVIK_UnityClient";//默认

    /// <summary>
    /// 打印日志
    /// </summary>
    /// <param name="message">日志</param>
    public static void Log(object message, string tag = null)
    {
        if (OpenDebug)
        {
            string debugTag = string.IsNullOrEmpty(tag) ? Tag : tag;
            Debug.LogFormat("{0}:{1}",debugTag, message);
        }
    }
    /// <summary>
    /// The tag comes first in this overload. A call with two string arguments binds here rather
    /// than to Log(object, string), so its first string is taken as the tag.
    /// </summary>
    public static void Log(string tag,string message)
    {
        if (OpenDebug)
        {
            string debugTag = string.IsNullOrEmpty(tag) ? Tag : tag;
            Debug.LogFormat("{0}:{1}", debugTag, message);
        }

    }
    public static void LogError(object message, string tag = null)
    {
        LogErrorReal(message, tag);
        
    }

    public static void LogErrorFormat(string format, params object[] args)
    {
        Debug.Log("display error log");
        // Raises the ShowErrorLog event for listeners elsewhere in the framework.
        EventManager.SendEvent(QUAVENOR.Framework.EventType.ShowErrorLog);
    }

    public static void LogErrorReal(object message, string tag = null)
    {

        string debugTag = string.IsNullOrEmpty(tag) ? Tag : tag;

        Debug.LogErrorFormat("{0}:{1}", debugTag, message);
        LogErrorFormat("{0}:{1}", debugTag, message);
    }

    /// <summary>
    /// Public and mutable, so any code can silence Log at runtime; the error methods do not check
    /// it.
    /// </summary>
    public static bool OpenDebug = true;
}
