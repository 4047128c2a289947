/*
 * Carries data for a carrier payout report. The request gives a franchise, a date range as
 * strings, a plan, paging, a payout type and a file flag. The result holds a total count, a list
 * of detail rows and four money totals. Detail rows are typed as the base class, so one list can
 * hold base rows or full CarrierPayoutDetails rows. A separate request names a customer's tracking
 * ids with an IsFull flag and an amount.
 */
using System;
using System.Collections.Generic;

namespace ZalmeRex.Model.Common
{
    public class CarrierPayoutDetailsBase
    {
        public string TrackingNumber { get; set; }
        /// <summary>
        /// Dates are kept here as text; CarrierPayoutDetails also has RequestedDate and
        /// ReceivedDate as nullable DateTime, and nothing here keeps the two forms in step.
        /// </summary>
        public string RequestedDateString { get; set; }
        public string ReceivedDateString { get; set; }
        public string CreditNoteNumber { get; set; }
        public decimal InternalPayoutAmount { get; set; }
        public decimal CarrierAmount { get; set; }
        public decimal CustomerAmount { get; set; }
        public decimal WOMoney { get; set; }
    }

    public class CarrierPayoutDetails: CarrierPayoutDetailsBase
    {
        public long Id { get; set; }
        public int CustomerId { get; set; }
        public int TrackingId { get; set; }       
        public int PayoutType { get; set; }
        public long TicketId { get; set; }
        public string CurrencySymbol { get; set; }
        public decimal GoodsAmount { get; set; }
        public int FranchiseId { get; set; }
        public string CreditDescription { get; set; }
        public bool IsCreditByAdmin { get; set; }
        public DateTime? GoodsReceivedDate { get; set; }
        public decimal VatPercentage { get; set; }
        public decimal UpliftMarkup { get; set; }
        public decimal ResellerMarkup { get; set; }
        public decimal ExtraMarkup { get; set; }
        public DateTime? RequestedDate { get; set; }
        public DateTime? ReceivedDate { get; set; }
        public string GoodsReceivedDateString { get; set; }
    }

    public class ReinvoiceRequestData
    {
        public int CustomerId { get; set; }
        public List<int> TrackingIds { get; set; }
        public bool IsFull { get; set; }
        public string TrackingNumber { get; set; }
        public decimal Amount { get; set; }
    }

    public class CarrierPayoutReportData
    {
        /// <summary>
        /// Kept apart from the list, so with paging it can be larger than the number of rows
        /// returned.
        /// </summary>
        public int TotalCount { get; set; }
        public List<CarrierPayoutDetailsBase> CarrierPayoutDetails { get; set; }
        public decimal CarrierCreditedTotal { get; set; }
        public decimal InternalPayoutTotal { get; set; }
        public decimal CustomerCreditedTotal { get; set; }
        public decimal TotalWOMoney { get; set; }
    }   

    public class CarrierPayoutReportRequestData
    {
        public int FranchiseId { get; set; }
        /// <summary>
        /// Both dates are plain strings, so no format or ordering is enforced here.
        /// </summary>
        public string ToDate { get; set; }
        public string FromDate { get; set; }
        public int PlanId { get; set; }
        public int PageSize { get; set; }
        public int PageNumber { get; set; }
        public int PayoutType { get; set; }
        public bool IsFile { get; set; }
    }   
}
