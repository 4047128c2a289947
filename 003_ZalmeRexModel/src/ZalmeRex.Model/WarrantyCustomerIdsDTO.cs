/*
 * Pairs a record id with a customer id and holds nothing more.
 */
namespace ZalmeRex.Model
{
    public class WarrantyCustomerIdsDTO
    {
        public int Id { get; set; }
        public int CustomerId { get; set; }
    }
}
