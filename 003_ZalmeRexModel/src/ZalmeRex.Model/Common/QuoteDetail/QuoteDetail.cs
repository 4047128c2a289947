/*
 * Holds a quote's charges in three shapes: QuoteDetail with one decimal property per named charge,
 * QuoteChargeDetail with six numbered charge/value slots plus miscellaneous, VAT and total fields,
 * and QuoteDetailNew, which keeps a few fixed charges and puts the rest in a list of code, name
 * and value entries. QuoteDetail and QuoteDetailNew each carry the same static DeepCopy, which
 * clones an object graph by a binary round trip through memory. The classes share no state and
 * hold no logic beyond that copy; callers set and read the properties directly.
 */
namespace ZalmeRex.Model.Common.QuoteDetail
{
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;
    using ZalmeRex.Model.Customer.Shared;
    /// <summary>
    /// Needed by DeepCopy: BinaryFormatter throws a SerializationException for any object in the
    /// graph whose type lacks this attribute.
    /// </summary>
    [System.Serializable]
    public class QuoteDetail
    {
        /// <summary>
        /// Generic and static, so it is not tied to QuoteDetail and can copy any object whose whole
        /// graph is serializable. The result is rebuilt from bytes, so it shares no object
        /// references with the input.
        /// </summary>
        public static T DeepCopy<T>(T obj)
        {
            T newT = default(T);
            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(memoryStream, obj);
                // Serialize leaves the stream position at the end. Without this rewind,
                // Deserialize would start reading past the data and fail.
                memoryStream.Seek(0, SeekOrigin.Begin);
                // The deserialized object has the same runtime type as obj, so this cast to T
                // succeeds.
                newT = (T)formatter.Deserialize(memoryStream);
                memoryStream.Close();
            }
            return newT;
        }
        public decimal NegotiatedCharge { get; set; }
        public decimal BaseCharge { get; set; }
        public decimal FuelSurcharge { get; set; }
        public decimal VATCharge { get; set; }
        public decimal InsuredCharge { get; set; }
        public decimal TotalNetCharge { get; set; }
        public decimal TotalDiscount { get; set; }
        public decimal ExtAreaSurcharge { get; set; }
        public decimal ExtAreaFuelSurcharge { get; set; }
        public decimal ResidentialCharge { get; set; }
        public decimal ResidentialFuelSurcharge { get; set; }
        public decimal AdditionalHandlingCharge { get; set; }
        public decimal AdministrationCharge { get; set; }
        public decimal LargePackageSurcharge { get; set; }
        public decimal LargePackageFuelSurcharge { get; set; }
        public decimal OvermaxSizeSurcharge { get; set; }
        public decimal OvermaxWeightSurcharge { get; set; }
        public decimal PremiumCharge { get; set; }
        public decimal RestrictedDestinationCharge { get; set; }
        public decimal ExporterValidationCharge { get; set; }
        public decimal ElevatedRiskCharge { get; set; }
        public decimal AditionalFranchiseMarkup { get; set; }
        public decimal AditionalFranchiseFuelMarkup { get; set; }
        public decimal AUInsuranceCharge { get; set; }
        public decimal Surcharge { get; set; }
        public int serviceId { get; set; }
        public string ServiceName { get; set; }
        public string ServiceType { get; set; }
        public string ServiceTypeName { get; set; }
        public string PackageTypeName { get; set; }
        public string EstimateCollectionTime { get; set; }
        public string CollectionTime { get; set; }
        public string DeliveryTime { get; set; }
        public string DeliveryDateTime { get; set; }
        public decimal ResellerMarkupCharge { get; set; }
        public decimal ResellerMarkupPercentage { get; set; }
        public decimal MarkupCharge { get; set; }
        public string ServiceSurchargeCode { get; set; }
        public string DHLGlobalProductCode { get; set; }
        public string DHLLocalProductCode { get; set; }
        /// <summary>
        /// Held as text, not as a number, so any arithmetic on it needs parsing first.
        /// </summary>
        public string ChargeableWeight { get; set; }
        public string PickupDateTime { get; set; }
        public bool IfGenericRates { get; set; }
        public bool IsNetMinimumDiscount { get; set; }
        public decimal EEIFileCharge { get; set; }
        public decimal CustomCharge { get; set; }
        public decimal SMSCharge { get; set; }
        public decimal PODCharge { get; set; }
        public decimal EmergencySituationSurcharge { get; set; }
        public decimal TemporarySurcharge { get; set; }
        public decimal BrexitCharge { get; set; }
        public decimal ElectronicReturnLabelCharge { get; set; }
        public decimal ReturnServiceAttemptLabelCharge { get; set; }
        public decimal PrintReturnLabelCharge { get; set; }
        /// <summary>
        /// IgnoreDataMember only affects data-contract serializers. BinaryFormatter still copies
        /// this property's backing field, so DeepCopy includes AllCharges, and every item in it
        /// must then be serializable.
        /// </summary>
        [IgnoreDataMember]
        public List<ListItemDTO> AllCharges { get; set; }
    }

    /// <summary>
    /// Has no Serializable attribute, so passing an instance to either DeepCopy throws.
    /// </summary>
    public class QuoteChargeDetail
    {
        /// <summary>
        /// Each ChargeN pairs with the ValueN of the same number. The six slots are fixed, so at
        /// most six numbered pairs fit in one instance.
        /// </summary>
        public int Charge1 { get; set; }
        public decimal Value1 { get; set; }
        public int Charge2 { get; set; }
        public decimal Value2 { get; set; }
        public int Charge3 { get; set; }
        public decimal Value3 { get; set; }
        public int Charge4 { get; set; }
        public decimal Value4 { get; set; }
        public int Charge5 { get; set; }
        public decimal Value5 { get; set; }
        public int Charge6 { get; set; }
        public decimal Value6 { get; set; }
        public decimal MiscCharge { get; set; }
        public string MiscChargeDesc { get; set; }

        public int CustomerId { get; set; }
        public string TrackingNo { get; set; }
        public decimal VAT { get; set; }
        public decimal Total { get; set; }
        public decimal OtherChargeValue { get; set; }
        public string OtherChargeDescription { get; set; }

    }

    [System.Serializable]
    public class QuoteDetailNew
    {
        /// <summary>
        /// Same body as QuoteDetail.DeepCopy. Because both are generic, either one can copy either
        /// class.
        /// </summary>
        public static T DeepCopy<T>(T obj)
        {
            T newT = default(T);
            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(memoryStream, obj);
                memoryStream.Seek(0, SeekOrigin.Begin);
                newT = (T)formatter.Deserialize(memoryStream);
                memoryStream.Close();
            }
            return newT;
        }
        public decimal NegotiatedCharge { get; set; }
        public decimal BaseCharge { get; set; }
        public decimal FuelSurcharge { get; set; }
        public decimal VATCharge { get; set; }
        public decimal TotalNetCharge { get; set; }
        public decimal TotalDiscount { get; set; }
        public decimal AditionalFranchiseMarkup { get; set; }
        public decimal AditionalFranchiseFuelMarkup { get; set; }
        public int serviceId { get; set; }
        public string ServiceType { get; set; }
        public string ServiceTypeName { get; set; }
        public string DeliveryDateTime { get; set; }
        public decimal ResellerMarkupCharge { get; set; }
        public decimal ResellerMarkupPercentage { get; set; }
        public decimal MarkupCharge { get; set; }
        public string ServiceSurchargeCode { get; set; }
        public string DHLGlobalProductCode { get; set; }
        public string DHLLocalProductCode { get; set; }
        public string ChargeableWeight { get; set; }
        public string PickupDateTime { get; set; }
        public bool IfGenericRates { get; set; }
        public bool IsNetMinimumDiscount { get; set; }
        /// <summary>
        /// Entries are QuoteChargeDetailNew, which is marked Serializable, so DeepCopy copies this
        /// list and each entry in it. A null list stays null in the copy.
        /// </summary>
        public List<QuoteChargeDetailNew> QuoteChareDeatils { get; set; }
    }

    /// <summary>
    /// Marked Serializable so that a QuoteDetailNew holding these entries can go through DeepCopy.
    /// </summary>
    [System.Serializable]
    public class QuoteChargeDetailNew
    {
        /// <summary>
        /// Each entry is one charge, identified by its code and name and carrying its value. This
        /// replaces the per-charge properties of QuoteDetail with list items.
        /// </summary>
        public string ChargeCode { get; set; }
        public string ChargeName { get; set; }
        public decimal ChargeValue { get; set; }
    }

}
