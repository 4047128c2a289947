/*
 * Returns matching credit notes as a list of PortalInvoice rows.
 */
using System.Collections.Generic;
using ZalmeRex.Model.DBTables;

namespace ZalmeRex.Model.Customer.BookingHistory
{
    public class CreditNotesByTrackingNumberOutputModel
    {
        public List<PortalInvoice> PortalInvoices { get; set; }
    }
}
