/*
 * Holds the query options for a customer's top-up history: two nullable paging pairs, a sort
 * string, a search field with its text, and a date range.
 */
using System;

namespace DortaRen.TopUpCreditSystem
{
   public class TopUpHistoryRequest
   {
       public int CustomerId { get; set; }
       public short? Skip { get; set; }
       public short? Take { get; set; }
       public short? Page { get; set; }
       public short? PageSize { get; set; }
       public string Sort { get; set; }
       public short? SearchBy { get; set; }
       public string SearchText { get; set; }
       /// <summary>
       /// FromDate and ToDate cannot be null, so an unset range holds DateTime.MinValue.
       /// </summary>
       public Boolean IncludeDate { get; set; }
       public DateTime FromDate { get; set; }
       public DateTime ToDate { get; set; }
    }
}
