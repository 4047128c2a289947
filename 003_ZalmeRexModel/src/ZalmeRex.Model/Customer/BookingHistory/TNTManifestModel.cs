/*
 * Holds one shipment's manifest fields, nearly all of them strings, with ShipmentDate the only
 * DateTime. The Serializable attribute opts the type into runtime serialization, which writes the
 * auto-property backing fields named after each property.
 */
using System;

namespace ZalmeRex.Model.Customer.BookingHistory
{
    [Serializable]
    public class TNTManifestDTO
    {
        public string Heading { get; set; }
        /// <summary>
        /// Not nullable, so an unset shipment date is DateTime.MinValue.
        /// </summary>
        public DateTime ShipmentDate { get; set; }
        public string SenderAccount { get; set; }
        public string SenderName { get; set; }
        public string Service { get; set; }
        public string SenderContact { get; set; }
        public string SenderPhone { get; set; }
        public string CustomerRefrence { get; set; }
        public string ReceiverVat { get; set; }
        public string ReceiverContact { get; set; }
        public string ReceiverTel { get; set; }
        public string NumberOfPackage { get; set; }
        public string TotalWeight { get; set; }
        public string InsuranceValue { get; set; }
        public string GoodsDescription { get; set; }
        public string SenderAddress { get; set; }
        public string ReceiverAddress { get; set; }
        public string ShipmentBarCodeSrc { get; set; }
        public string TrackingNumber { get; set; }
        public string TotalVolume { get; set; }
        public string TotalConsignmentVolume { get; set; }
        public string InvoiceValue { get; set; }
        /// <summary>
        /// Renaming any property here changes the serialized member names, so previously stored or
        /// exchanged data would no longer line up.
        /// </summary>
        public string PackgesDetails { get; set; }
        public string TransportationPayer { get; set; }
        public string RecieverAccountNo { get; set; }
        public string SpecialInstructions { get; set; }
    }
}
