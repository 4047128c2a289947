/*
 * Holds one product's customs and catalogue fields, and ProductDetailedDescription joins three of
 * them into a single display line.
 */
using System.Linq;

namespace ZalmeRex.Model.Customer.ShippingOrder
{
    /// <summary>
    /// Describes a product, for the HarmonizedCommodities control on the customer side.
    /// </summary>
    public class ProductDescriptionDTO
    {
        public int Id { get; set; }

        public string ProductName { get; set; }

        public string HTSNumber { get; set; }

        public string Description { get; set; }

        public string PartNumber { get; set; }

        public string MadeOf { get; set; }

        public string ModelNumber { get; set; }

        public string UsedFor { get; set; }

        public string SerialNumber { get; set; }

        public int PreferenceCriteria { get; set; }

        public int Producer { get; set; }

        public int NetCost { get; set; }

        public string Country { get; set; }

        /// <summary>
        /// Computed on every read and has no setter, so it always reflects the current field
        /// values.
        /// </summary>
        public string ProductDetailedDescription
        {
            get
            {
                var parts = new[] { Description, MadeOf, UsedFor };
                // Id 0 or below gives an empty string whatever text is set.
                if (Id <= 0)
                {
                    return string.Empty;
                }

                // Only null or empty parts are dropped: Description "Bolt", MadeOf null, UsedFor
                // "Fixing" gives "Bolt | Fixing", and whitespace-only text is kept.
                return string.Join(" | ", parts.Where(s => !string.IsNullOrEmpty(s)));
            }
        }
    }
}
