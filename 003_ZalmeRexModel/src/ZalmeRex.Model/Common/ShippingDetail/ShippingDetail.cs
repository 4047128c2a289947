/*
 * Holds the mode, service and package chosen for a shipping order as plain auto-properties;
 * CollectionType is a bare int, not the CollectionType enum, so any cast between the two is left
 * to callers and goes unchecked.
 */
using ZalmeRex.Model.Common.GlobalTypes;

namespace ZalmeRex.Model.Common.ShippingDetail
{
    /// <summary>
    /// Mode, service and package of a shipping order
    /// </summary>
    public class ShippingDetail
    {
        public ShipmentMode ShipmentMode { get; set; }
        public string CustomerReference { get; set; }
        public string Description { get; set; }
        public string Service { get; set; }
        public int ServiceId { get; set; }
        public string ServiceType { get; set; }
        public string ServiceTypeName { get; set; }
        public int CollectionType { get; set; }
        public int PackageTypeId { get; set; }
        public string PackageType { get; set; }
        public string PackageTypeDescription { get; set; }
    }
}
