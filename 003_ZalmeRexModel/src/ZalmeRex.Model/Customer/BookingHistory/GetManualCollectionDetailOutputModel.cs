/*
 * Returns billing details with MinCollectionDate, which is DateTime.MinValue when left unset.
 */
using System;
using ZalmeRex.Model.Customer.ShippingOrder;

namespace ZalmeRex.Model.Customer.BookingHistory
{
  public  class GetManualCollectionDetailOutputModel
    {
        public BillingDetailDTO BillingDetail { get; set; }
        public DateTime MinCollectionDate { get; set; }
    }
}
