/*
 * Wraps a shipment import continue result: an error flag and text, a validation flag, and the
 * payload.
 */
namespace ZalmeRex.Model.NetworkModels
{
    public class ShipmentImportOnContinueResDTO
    {
        public bool IsError { get; set; }
        public string Error { get; set; }
        public bool isValidateAddressAndService { get; set; }

        public ShipmentOnContinueResDTO Data{ get; set; }
    }
    
}
