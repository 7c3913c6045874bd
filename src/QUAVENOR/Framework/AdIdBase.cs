/*
 * Base for per-platform ad id tables. Subclasses fill idDic (ad type to id) and sceneIdDic from
 * InitIdDic, and callers look ids up by type or pick one at random.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QUAVENOR.Framework
{
    public abstract class AdIdBase
    {
        protected Dictionary<AdType, string> idDic = new Dictionary<AdType, string>();
        private List<AdType> typeList = new List<AdType>();
        private List<string> idList = new List<string>();

        protected Dictionary<AdType, string> sceneIdDic = new Dictionary<AdType, string>();

        public AdIdBase()
        {
            // The abstract InitIdDic runs from the base constructor, before any subclass
            // constructor body, so the override must not rely on state that constructor sets.
            InitIdDic();
        }

        public abstract void InitIdDic();

        protected abstract void InitAndroidAdId();

        protected abstract void InitIOSAdId();

        public virtual string GetAdIdRandom()
        {
            // Random.Range with int arguments excludes the maximum, so with 3 entries the index is
            // 0, 1 or 2. The cached list is built on the first call and reused after that.
            int index = Random.Range(0, idDic.Count);
            if (idList == null || idList.Count <= 0)
            {
                idList = new List<string>(idDic.Values);
            }
            return idList[index];
        }

        public virtual AdType GetAdTypeRandom()
        {
            int index = Random.Range(0, idDic.Count);
            if (typeList == null || typeList.Count <= 0)
            {
                typeList = new List<AdType>(idDic.Keys);
            }
            return typeList[index];
        }

        public virtual string GetAdId(AdType adType)
        {
            if (idDic.ContainsKey(adType))
            {
                return idDic[adType];
            }
            // An unknown type gives an empty string rather than null or an exception, and
            // GetSceneId does the same.
            return "";
        }

        public virtual string GetSceneId(AdType adType)
        {
            if (sceneIdDic.ContainsKey(adType))
            {
                return sceneIdDic[adType];
            }
            return "";
        }


    }
}
