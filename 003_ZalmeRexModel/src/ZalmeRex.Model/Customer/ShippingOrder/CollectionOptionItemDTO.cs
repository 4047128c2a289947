using ZalmeRex.Model.Customer.Shared;

namespace ZalmeRex.Model.Customer.ShippingOrder
{
    /// <summary>
    /// Customer Collection Booking Option Item
    /// </summary>
    public class CollectionOptionItemDTO : ListItemDTO
    {
        /// <summary>
        /// Gets or sets a value indicating whether Is Recommended
        /// </summary>
        public bool IsRecommended { get; set; }

        /// <summary>
        /// Gets or sets Image Url
        /// </summary>
        public string ImageUrl { get; set; }

        /// <summary>
        /// Gets or sets Additional Text
        /// </summary>
        public string AdditionalText { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Can Collect Today
        /// </summary>
        public bool CanCollectToday { get; set; }
    }
}
