using System.Collections.Generic;

namespace DortaRen
{
    /// <summary>
    /// A drop-off shop of a carrier with its position and opening hours
    /// </summary>
    public class DropOffDetail
    {
        public string ParcelShopNumber { get; set; }
        public string Description { get; set; }
        public string Address { get; set; }
        public string Street { get; set; }
        public string HouseNo { get; set; }
        public string PostCode { get; set; }
        public string City { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string PhoneNumber { get; set; }
        public decimal Distance { get; set; }
        public string DistanceUnit { get; set; }
        public List<DropOffBusinessHours> BusinessHours { get; set; }
    }
}
