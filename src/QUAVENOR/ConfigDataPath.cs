/*
 * Builds absolute folder paths for the project by prefixing fixed relative paths with the project
 * root. The root is derived once from Application.dataPath and cached in a static field, and every
 * returned path ends with a slash.
 */
using UnityEngine;

namespace QUAVENOR
{
    /// <summary>
    /// 配置数据路径
    /// </summary>
    public class ConfigDataPath
    {
        private static string projectPath;
        /// <summary>
        /// Apk打包的数据相对路径
        /// </summary>
        public const string ApkBuildDataRelativePath = "Assets/QUAVENORAddition/ApkBuild/Data/";
        /// <summary>
        /// 配置数据的相对路径，这个路径应该要包含于打包数据中
        /// </summary>
        public const string ConfigDataRelativePath = "Assets/QUAVENORAddition/ConfigData/Resources/";

        public static string ProjectPath
        {
            get
            {
                if (string.IsNullOrEmpty(projectPath))
                {
                    // Cuts Application.dataPath after its last slash and keeps that slash, so
                    // "C:/Proj/Assets" gives "C:/Proj/" and the relative constants can be appended
                    // directly.
                    projectPath = Application.dataPath.Substring(0, Application.dataPath.LastIndexOf('/') + 1);
                }
                return ConfigDataPath.projectPath;
            }
        }

        public static string ApkBuildDataAbsPath
        {
            get
            {
                return ConfigDataPath.ProjectPath + ConfigDataPath.ApkBuildDataRelativePath;
            }
        }

        public static string ConfigDataAbsPath
        {
            get
            {
                return ConfigDataPath.ProjectPath + ConfigDataPath.ConfigDataRelativePath;
            }
        }

        private static string srcPath_root;

        public static string SDKSrcPath_Root
        {
            get
            {
                // Cached like ProjectPath; with the root above it gives "C:/Proj/SDKSaveDir/".
                if (string.IsNullOrEmpty(srcPath_root)) srcPath_root = ConfigDataPath.ProjectPath + "SDKSaveDir/";
                return srcPath_root;
            }
        }
    }
}
