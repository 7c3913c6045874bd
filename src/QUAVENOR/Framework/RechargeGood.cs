using UnityEngine;

namespace QUAVENOR.Framework
{
    public class RechargeGood
    {
        /// <summary>
        ///     商品id
        /// </summary>
        public string productId;

        /// <summary>
        ///     商品价格
        /// </summary>
        public string costShow;

        /// <summary>
        ///     平台商品Id
        /// </summary>
        public string platProductId;

        /// <summary>
        ///     商品类型
        /// </summary>
        public ProductType productType;
    }

   
}
