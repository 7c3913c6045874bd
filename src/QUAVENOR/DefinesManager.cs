/*
 * GetDefines forms the path of Ch/csc.rsp under the SDK save directory and returns null.
 */
using System.Collections.Generic;
using QUAVENOR;

namespace QUAVENOR
{
    /// <summary>
    /// 预处理命令
    /// </summary>
    public class DefinesManager
    {
        public List<string> GetDefines()
        {
            string filePath = ConfigDataPath.SDKSrcPath_Root + "Ch/csc.rsp";
            return null;
        }
    }
}
