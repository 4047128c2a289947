namespace ZalmeRex.Model.Customer.Quote
{
    /// <summary>
    /// Recipient of a quotation sent by email
    /// </summary>
    public class QuotationRecipientDTO
    {
        public string Name { get; set; }
        public string Email { get; set; }
    }
}
