/*
 * Groups a shipping order's package shipment detail, collection and delivery addresses, batch file
 * list and billing details. The constructor creates only the package shipment detail and the
 * collection address. DeliveryAddress, BatchFileList and BillingDetails start null, so callers
 * must check or assign them.
 */
using System.Collections.Generic;
using ZalmeRex.Model.Customer.BatchShipmentFile;
using ZalmeRex.Model.Customer.Shared;

namespace ZalmeRex.Model.Customer.ShippingOrder
{
    public class ShippingOrderDTO
    {
        public ShippingOrderDTO()
        {
            PackageShipmentDetail = new PackageShipmentDetailDTO();
            CollectionAddress = new ShippingAddressDTO();
        }
        public PackageShipmentDetailDTO PackageShipmentDetail { get; set; }
        public ShippingAddressDTO CollectionAddress { get; set; }
        public ShippingAddressDTO DeliveryAddress { get; set; }
        public List<BatchFileInfoDTO> BatchFileList { get; set; }
        public BillingDetailDTO BillingDetails { get; set; }
    }
}
