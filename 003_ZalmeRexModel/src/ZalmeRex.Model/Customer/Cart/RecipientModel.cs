namespace ZalmeRex.Model.Customer.Cart
{
    /// <summary>
    /// Recipient of a booked shipment and whether it is saved in the address book
    /// </summary>
    public class RecipientModel
    {
        public int RecipientId { get; set; }
        public bool SaveInAddressBook { get; set; }
    }
}
