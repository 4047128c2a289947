/*
 * Wraps manifest summary entries together with a flag for showing a print dialog.
 */
using System.Collections.Generic;

namespace ZalmeRex.Model.Customer.BookingHistory
{
    public class EODManifestOutputModel
    {
        public bool IsDisplayPrintDialog { get; set; }
        public List<ManifestSummaryModel> ManifestSummary { get; set; }
    }
}
