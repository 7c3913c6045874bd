/*
 * Asset made from the AssetConfigFile/SdkPrepareData menu that holds an array of root paths, each
 * with a list of child names.
 */
using System;
using UnityEngine;

namespace QUAVENOR
{
    [CreateAssetMenu(fileName = "SdkPrepareData", menuName = "AssetConfigFile/SdkPrepareData")]
    public class SdkPrepareVO : ScriptableObject
    {
        public NotDeletePathData[] doNotDeletePaths;
    }

    [Serializable]
    public class NotDeletePathData
    {
        public string root;

        public string[] children;
    }
}
