/*
 * Invoice list group header carrying a name; it reports InvoiceItem's TYPE_GROUP code.
 */
namespace ZalmeRex.Model.Utility
{
    public class InvoiceGroupItem : InvoiceItem
    {
        public string ItemGroupName { get; set; }

        public override int GetInvoiceItemType()
        {
            return TYPE_GROUP;
        }
    }
}
