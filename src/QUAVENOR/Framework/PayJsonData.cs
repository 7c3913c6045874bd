/*
 * Plain holder for one payment order; all six fields are strings, null until set.
 */
namespace QUAVENOR.Framework
{
    /// <summary>
    /// 传给安卓支付的订单数据，字段名即JSON键
    /// </summary>
    public class PayJsonData
    {
        public string productId;
        public string gameOrderId;
        public string gameRoleId;
        public string callbackApi;
        public string callbackInfo;
        public string platToken;
    }
}
