/*
 * Serializable packaging record whose weight and dimensions are strings, so they must be parsed
 * before arithmetic. It also holds a stock status and a customer id.
 */
namespace ZalmeRex.Model.Common.Packaging
{
    using System;
    [Serializable()]
    public class Packaging
    {
        public long id { get; set; }
        public string name { get; set; }
        public string weight { get; set; }
        public string length { get; set; }
        public string width { get; set; }
        public string height { get; set; }
        public int stock_status { get; set; }
        public int customer_id { get; set; }
    }
}
