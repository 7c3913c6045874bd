namespace QUAVENOR.Framework
{
    /// <summary>
    /// 标记：此SDK通过安卓原生层回调unity
    /// </summary>
    public interface ICallAndroid
    {
    }
}
