using UnityEngine;

namespace QUAVENOR.Framework
{
    public class EventCurrencyData
    {
        //type = 货币类型   method =  获取方式   num = 获得数量
        public CurrencyType type;
        public string method;
        public int num;
    }
}
