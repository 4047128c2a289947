/*
 * Invoice list row wrapping one exported customer invoice; it reports InvoiceItem's TYPE_GENERAL
 * code.
 */
namespace ZalmeRex.Model.Utility
{
    public class InvoiceGeneralItem : InvoiceItem
    {
        public DBTables.ExportedCustomerInvoice ExportedCustomerInvoice { get; set; }

        public override int GetInvoiceItemType()
        {
            return TYPE_GENERAL;
        }
    }
}
