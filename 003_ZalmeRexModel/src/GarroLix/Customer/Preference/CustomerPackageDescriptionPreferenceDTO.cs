/*
 * Pairs a customer with one package description and a default flag.
 */
namespace GarroLix.Customer.Preference
{
   public class CustomerPackageDescriptionPreferenceDTO
    {
        public int CustomerId { get; set; }
        public string PackageDescription { get; set; }
        public bool IsDefault { get; set; }
    }
}
