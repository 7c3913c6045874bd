namespace QUAVENOR.Framework
{
    /// <summary>
    /// 商品类型
    /// </summary>
    public enum ProductType
    {
        Consumable
    }
}
