namespace QUAVENOR.Framework
{
    /// <summary>
    /// 游戏参数
    /// </summary>
    public static class GameVersion
    {
        private const string url = "https://game-files.example/game-version/ability-limited";

        /// <summary>
        /// 游戏版本
        /// </summary>
        public const string Version = "1.0"; // game-files server path

        /// <summary>
        /// 游戏分支
        /// </summary>
        /// <remarks>
        /// Default release branch is empty string
        /// </remarks>
        public const string Branch = ""; // empty string mean release branch

        /// <summary>
        /// 游戏回放版本
        /// <para><see cref="Version"/></para>
        /// </summary>
        public const int PlaybackVersion = 1;

         /// <summary>
        /// 用于快速方便地生成此渠道的游戏构建
        /// </summary>
        public const string SDKPlatform = "lanmerix";

        /// <summary>
        /// 获取服列表地址
        /// </summary>
        /// <remarks>
        /// 地址规则：HostAddress/SDKPlatform/Version[-Branch]/version.json
        /// </remarks>
        public static string ServerListJsonURL
        {
            get
            {
                // Example: with an empty branch this is {url}/lanmerix/1.0/version.json; branch
                // "dev" gives .../1.0-dev/version.json.
                return $"{url}/{SDKPlatform}/{Version}{(string.IsNullOrEmpty(Branch)? "" : "-")}{Branch}/version.json";
            }
        }

        /// <summary>
        /// 获取版本信息
        /// </summary>      
        /// <remarks>
        /// 地址规则：HostAddress/SDKPlatform/{client-versions[-Branch].json}
        /// </remarks>
        public static string VersionInfoURL
        {
            get
            {
                // The dash appears only with a non-empty branch: client-versions.json or
                // client-versions-dev.json.
                return $"{url}/{SDKPlatform}/client-versions{(string.IsNullOrEmpty(Branch) ? "" : "-")}{Branch}.json";
            }
        }

        /// <summary>
        /// A mutable static, not a const, so it can be set at run time.
        /// </summary>
        public static string App = "YOUR_APP_ID";     
    }
}
