/*
 * Returns a saved quote as its quotation header together with separate lists of its detail lines
 * and package detail lines.
 */
using System.Collections.Generic;
using ZalmeRex.Model.Customer.Quote;

namespace ZalmeRex.Model.NetworkModels
{
    public class SavedQuoteDetailsResDTO
    {
        public List<QuoteDetailDTO> quoteDetails { get; set; }

        public QuotationDTO quotation { get; set; }

        public List<QuotationPackageDetailDTO> quotationPackageDetail { get; set; }
    }
}
