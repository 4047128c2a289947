/*
 * Controller names held as constant strings. Each value equals its member name and has no
 * Controller suffix, which matches the naming that MVC routing expects. Renaming a controller
 * means changing the value here to keep links resolving.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// ControllerName
    /// </summary>
    public struct WOControllerName
    {
        public const string AddressBook = "AddressBook";
        public const string Shared = "Shared";
        public const string GeneralInformation = "GeneralInformation";
        public const string ShippingOrder = "ShippingOrder";
        public const string ImportShippingOrder = "ImportShippingOrder";
        public const string PalletShippingOrder = "PalletShippingOrder";
        public const string ShipmentSummary = "ShipmentSummary";
        public const string FreightShippingOrder = "FreightShippingOrder";
        public const string QuickShipment = "QuickShipment";
        public const string Quote = "Quote";
        public const string BatchShipment = "BatchShipment";
        public const string Preference = "Preference";
        public const string ShipManager = "ShipManager";
    }
}
