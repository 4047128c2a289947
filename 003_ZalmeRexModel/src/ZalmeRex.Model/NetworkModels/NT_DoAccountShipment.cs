using System.Collections.Generic;
using ZalmeRex.Model.Common.BillingDetail;


namespace ZalmeRex.Model.NetworkModels
{
    public class DoAccountShipmentResDTO
    {
        /// <summary>
        /// This for billingDetail
        /// </summary>
        public BillingDetail BillingDetail { get; set; }

        /// <summary>
        /// This for TrackingIds
        /// </summary>
        public Dictionary<string, int> TrackingIds { get; set; }

        public string CollectionNotificationMessage { get; set; }
    }
}
