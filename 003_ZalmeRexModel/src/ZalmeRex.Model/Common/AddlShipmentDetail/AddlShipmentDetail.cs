/*
 * Describes customs and export details for a shipment in two unlinked shapes. AddlShipmentDetail
 * keeps the export reason and type as strings and adds EORI, EEI flag, invoice number, certificate
 * and sold-to data. wsAddlShipmentDetail is a data contract whose members marked DataMember are
 * the only ones DataContractSerializer writes, and it types reason and type as enums. Converting
 * between the two means mapping fields by hand and turning strings into enum values.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZalmeRex.Model.Common.Address;
using ZalmeRex.Model.Common.GlobalTypes;

namespace ZalmeRex.Model.Common.AddlShipmentDetail
{
    public class AddlShipmentDetail
    {
        public CommercialInvoice CommercialInvoiceType { get; set; }
        public string ReceiverTaxId { get; set; }
        public string TradeTerm { get; set; }
        public string ExportReason { get; set; }
        /// <summary>
        /// TotalCustomValue is a decimal while TotalCalculatedValue is a string, so the two totals
        /// cannot be compared without parsing.
        /// </summary>
        public decimal TotalCustomValue { get; set; }
        public string EORINumber { get; set; }
        public string TotalCalculatedValue { get; set; }
        public string AdditionalComments { get; set; }
        public bool EEIFilingchecked { get; set; }
        public string ExportType { get; set; }
        public string InvoiceNumber { get; set; }
        public string ExportReasonOther { get; set; }
        public int? InvoiceType { get; set; }
        public IList<GoodsDetail> GoodsDetails { get; set; }
        public CertificateDetail CertificateDetail { get; set; }
        public Address.Address SoldToAddress { get; set; }
        /// <summary>
        /// GoodsDetail is a struct, so reading an item from GoodsDetails yields a copy. Assigning a
        /// property through the list indexer does not compile, so to change an item, replace the
        /// whole element.
        /// </summary>
        public struct GoodsDetail
        {
            public int ItemNumber { get; set; }
            public int ProductDescriptionId { get; set; }
            public string Description { get; set; } // name in aramex    
            public string HTSNumber { get; set; } // HTc code
            public string Wt { get; set; } // weight in DWS
            public string CountryCode { get; set; } // GoodsOriginCountry in DWS
            /// <summary>
            /// Quantity, weight and unit price are strings, so any arithmetic on them needs parsing
            /// first.
            /// </summary>
            public string Quantity { get; set; } // quantity | CustomValue DWS
            public string UnitPrice { get; set; } // Price in Aramex
        }

    }

    [DataContract]
    public class wsAddlShipmentDetail
    {
        [DataMember]
        public CommercialInvoice CommercialInvoiceType { get; set; }
        [DataMember]
        public string ReceiverTaxId { get; set; }
        [DataMember]
        public string TradeTerm { get; set; }
        [DataMember]
        public ReasonForExportTypes ExportReason { get; set; }
        [DataMember]
        public string AdditionalComments { get; set; }

        [DataMember]
        public decimal TotalCustomValue { get; set; }

        [DataMember]
        public string TotalCalculatedValue { get; set; }

        [DataMember]
        public ExportTypes ExportType { get; set; }

        [DataMember]
        public int? InvoiceType { get; set; }

        /// <summary>
        /// This GoodsDetail is a separate struct from the one inside AddlShipmentDetail, and it has
        /// no ProductDescriptionId.
        /// </summary>
        [DataContract]
        public struct GoodsDetail
        {
            [DataMember]
            public int ItemNumber { get; set; }
            [DataMember]
            public string Description { get; set; }
            [DataMember]
            public string HTSNumber { get; set; }
            [DataMember]
            public string Wt { get; set; }
            [DataMember]
            public string CountryCode { get; set; }
            [DataMember]
            public string Quantity { get; set; }
            [DataMember]
            public string UnitPrice { get; set; }
        }
        [DataMember]
        public IList<GoodsDetail> GoodsDetails { get; set; }
    }
}
