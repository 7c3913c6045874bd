/*
 * Extension lookup over a goods list. A linear scan returns the first RechargeGood whose productId
 * matches, or null when none does.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QUAVENOR.Framework
{
    public static class PayUtil
    {
        public static RechargeGood GetRechargeGood(this List<RechargeGood> productIdList, string productId)
        {
            foreach (var item in productIdList)
            {
                if (item.productId == productId)
                {
                    return item; 
                }
            }
            
            return null;
        }
    }
}
