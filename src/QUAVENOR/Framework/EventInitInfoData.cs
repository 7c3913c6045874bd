using UnityEngine;

namespace QUAVENOR.Framework
{
    public class EventInitInfoData
    {
        /*
            A.	等级
            B.	虚拟币种类
            C.	虚拟币剩余  
             
             */

        public int level;
        public CurrencyType currencyType;
        public int currencyLeft ;
    }
}
