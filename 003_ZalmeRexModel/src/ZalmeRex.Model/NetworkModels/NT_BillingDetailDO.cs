/*
 * Returns a shipment's billing detail with the service name, today's date, the next collection
 * date, and a code naming the page to redirect to.
 */
using System;
using ZalmeRex.Model.Customer.ShippingOrder;

namespace ZalmeRex.Model.NetworkModels
{
    public class BillingDetailsResDTO
    {
        public string ResponseRedirectPageCode { get; set; }
        public BillingDetailDTO BillingDetail { get; set; }
        public string ServiceName { get; set; }
        public DateTime TodaysDate { get; set; }
        public DateTime NextCollectionDate { get; set; }
    }
}
