using System.Collections.Generic;

namespace ZalmeRex.Model.Customer.BookingHistory
{
    /// <summary>
    /// Class TNTManifestOutputModel.
    /// </summary>
    public class TNTManifestOutputModel
    {
        /// <summary>
        /// Gets or sets the manifest list.
        /// </summary>
        /// <value>The manifest list.</value>
        public List<TNTManifestDTO> ManifestList { get; set; }
    }
}
