/*
 * Stores one package description with its id, the owning customer id and a default flag.
 */
namespace ZalmeRex.Model.Customer.Shared
{
    public class PackageDescriptionDTO
    {
        public int Id { get; set; }
        public int CustomerId { get; set; }
        public string PackageDescription { get; set; }
        public bool IsDefault { get; set; }
    }
}
