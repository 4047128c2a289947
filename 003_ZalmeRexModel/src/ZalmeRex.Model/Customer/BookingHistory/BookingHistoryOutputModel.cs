/*
 * Holds a page of history rows plus TotalRows and CurrentPage, and TotalRows is set independently
 * of List's count.
 */
using System.Collections.Generic;
using ZalmeRex.Model.Common;

namespace ZalmeRex.Model.Customer.BookingHistory
{
    public class BookingHistoryOutputModel
    {
        public IList<TrackingsHistoryData> List { get; set; }
        public int TotalRows { get; set; }
        public int CurrentPage { get; set; }
    }
}
