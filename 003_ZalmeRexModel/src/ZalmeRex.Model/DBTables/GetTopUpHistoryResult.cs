/*
 * Carries one row of a paged top-up history query. Each row holds the credit transaction itself,
 * its top-up type and service codes, and any linked tracking. It also carries a row index and a
 * total count for paging.
 */
using System;

namespace ZalmeRex.Model.DBTables
{
    public class GetTopUpHistoryResult
    {
        /// <summary>
        /// Nullable, so a row can come back without a position.
        /// </summary>
        public Nullable<long> rowIndex { get; set; }
        public long id { get; set; }
        public int customer_id { get; set; }
        public decimal current_credit_balance { get; set; }
        public int topup_customer_id { get; set; }
        public int topup_type_id { get; set; }
        public string topup_type_code { get; set; }
        public int topup_service_id { get; set; }
        public string topup_service_code { get; set; }
        public decimal amount { get; set; }
        /// <summary>
        /// tracking_id and service_id are nullable, so a transaction can have no linked tracking or
        /// service.
        /// </summary>
        public Nullable<int> tracking_id { get; set; }
        public string tracking_number { get; set; }
        public Nullable<int> service_id { get; set; }
        public string carrier { get; set; }
        public string transaction_type { get; set; }
        public DateTime transaction_date { get; set; }
        public string topup_type { get; set; }
        public string topup_service_name { get; set; }
        public string color_code { get; set; }
        /// <summary>
        /// Total matching rows, held on each row object; TopHistoryResDTO carries its own
        /// non-nullable count beside the list.
        /// </summary>
        public Nullable<int> TotalCount { get; set; }
    }
}
