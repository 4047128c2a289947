using System;
using System.Collections.Generic;
using ZalmeRex.Model.Common.GlobalTypes;

namespace ZalmeRex.Model.Common.AddlShipmentDetail
{
    /// <summary>
    /// [Serializable] applies to this class alone. Binary serialization succeeds only if
    /// CertificateShippingAddress, NaftaCOCommodityDescription and the enum types it holds are
    /// serializable too. Unset flags read as false, NaftaCO_NoOfPages as 0 and the address and
    /// commodity members as null, so callers must not assume the list exists.
    /// </summary>
    [Serializable]
    public class CertificateDetail
    {
        #region NAFTA - CO -
        
        /// <summary>
        /// Is Nafta Applicable
        /// </summary>
        public Boolean IsNaftaApplicable { get; set; }
        /// <summary>
        /// Do You Agree to Nafta Shipment Value
        /// </summary>
        public Boolean NaftaShipmentValueAgreement { get; set; }
        /// <summary>
        /// NAFTA Certificate of Origin Importer Address
        /// </summary>
        public CertificateShippingAddress NaftaCO_ImporterAddress { get; set; }
        /// <summary>
        /// NAFTA Certificate of Origin Producer Address
        /// </summary>
        public CertificateShippingAddress NaftaCO_ProducerAddress { get; set; }
        /// <summary>
        /// NAFTA Certificate of Origin commodity code and description
        /// </summary>
        public List<NaftaCOCommodityDescription> NaftaCO_CommodityDescription { get; set; }
        /// <summary>
        /// Nafta CO Agree to the following statements
        /// </summary>
        public Boolean NaftaCO_IAgree { get; set; }
        /// <summary>
        /// No of CO NAFTA Pages Needed
        /// </summary>
        public Int32 NaftaCO_NoOfPages { get; set; }
        #endregion
        #region US-EEI
        /// <summary>
        /// Available in Shipment Step 3 (Pasted)
        /// </summary>
        public Boolean EEI { get; set; }

        /// <summary>
        /// Export Information Filing Requirements
        /// </summary>
        public EEICertificateGenerationOption EEI_CertificateGenerationOption { get; set; }

        /// <summary>
        /// ITN(AES ITN Number)
        /// </summary>
        public string EEI_ITNNumber { get; set; }
        #endregion
        #region US-CO
        /// <summary>
        /// Available in Shipment Step 3
        /// </summary>
        public Boolean USCO { get; set; }
        /// <summary>
        /// Destination Country Code, Available in Shipment Step 3
        /// </summary>
        public String USCO_DestinationCountryCode { get; set; }

        /// <summary>
        /// Export Information Filing Requirements
        /// </summary>
        public USCOCertificateGenerationOption USCO_CertificateGenerationOption { get; set; }

        #endregion
    }
    /// <summary>
    /// One commodity line of the NAFTA certificate of origin, held in
    /// CertificateDetail.NaftaCO_CommodityDescription. Reference members stay null until set.
    /// </summary>
    [Serializable]
    public class NaftaCOCommodityDescription 
    {
        /// <summary>
        /// Product name
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Product Description
        /// </summary>
        public string ProductDescription { get; set; }

        /// <summary>
        /// Crieria Preference
        /// </summary>
        public PreferenceCriteria PreferenceCriteria { get; set; }

        /// <summary>
        /// Producer of the Commodity
        /// </summary>
        public Producer Producer { get; set; }

        /// <summary>
        /// The property shares its type's name. Inside this class, NetCost resolves to the property
        /// wherever a value fits and to the type only where a type is expected.
        /// </summary>
        public NetCost NetCost { get; set; }
    }

}
