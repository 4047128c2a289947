/*
 * Carries the filters and paging settings for a booking history query: search text and criterion,
 * a date range held as strings, visibility flags and page position. Unset ints arrive as 0 and
 * unset strings as null.
 */
namespace ZalmeRex.Model.Customer.BookingHistory
{
    public class BookingHistoryInputModel
    {
        public int TrackHistorySender { get; set; }
        /// <summary>
        /// Typed as string rather than bool despite the Is prefix, and IsWatchShipment is the same.
        /// </summary>
        public string IsExportOrImport { get; set; }
        public bool IsAdminStaff { get; set; }
        public string SearchValue { get; set; }
        public int SearchCriteria { get; set; }
        public bool IncludeDate { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public bool HideMail { get; set; }
        public string IsWatchShipment { get; set; }
        /// <summary>
        /// CurrentPage, RecordsPerPage and PageSize are three independent ints, and nothing here
        /// checks that they agree or are positive.
        /// </summary>
        public int CurrentPage { get; set; }
        public int RecordsPerPage { get; set; }
        public int PageSize { get; set; }
        public bool ShowOnlyShipManagerRecords { get; set; }
    }
}
