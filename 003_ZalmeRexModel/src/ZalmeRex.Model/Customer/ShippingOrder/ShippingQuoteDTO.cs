/*
 * Marked Serializable, it wraps a QuoteDetailDTO created in the constructor, so Quotation is not
 * null on a new instance. Total weight, dimension, dim weight and multi-piece values are held as
 * text.
 */
using System;
using ZalmeRex.Model.Customer.Quote;

namespace ZalmeRex.Model.Customer.ShippingOrder
{
    [Serializable]
    public class ShippingQuoteDTO
    {
        public ShippingQuoteDTO()
        {
            Quotation = new QuoteDetailDTO();
        }

        public QuoteDetailDTO Quotation { get; set; }
        public string TotalWeight { get; set; }
        public string Dimension { get; set; }
        public string DimWeight { get; set; }
        public string MultiPieces { get; set; }
    }
}
