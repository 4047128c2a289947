/*
 * Returns a list of commodity products together with a customer id.
 */
using System.Collections.Generic;
using ZalmeRex.Model.Common.CommodityProduct;



namespace ZalmeRex.Model.NetworkModels
{
    public class ProductListResDTO
    {
        public List<CommodityProduct> CommodityProducts { get; set; }
        public int CustomerId { get; set; }
    }
}
