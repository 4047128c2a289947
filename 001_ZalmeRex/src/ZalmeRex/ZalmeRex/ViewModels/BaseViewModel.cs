using System;
using System.Net;
using System.Threading.Tasks;
using Refit;
using ZalmeRex.Constants;
using ZalmeRex.Data;
using ZalmeRex.Model.Common.CustomerDetail;
using ZalmeRex.Model.Customer.Recipient;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.Customer.ShippingOrder.ShippingOrderModel;
using ZalmeRex.Model.Enums;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;
using ModelConstants = ZalmeRex.Model.Common.Constants.Constants;

namespace ZalmeRex.ViewModels
{
    public class BaseViewModel
    {
        private IData _data;

        public BaseViewModel(IData data)
        {
            _data = data;
        }

        #region Api Call Response Handling

        public ResponseDTO<T> PrepareNoInternetAvailableResponse<T>(ResponseDTO<T> response)
        {
            response.Status = ResponseStatusEnum.ERROR;
            response.Message = ZalmeRexStringResource.InternetConnectionMsg;
            return response;
        }

        public ResponseDTO<T> HandleError<T>(Exception ex, string message, ResponseDTO<T> response)
        {
            if (response == null)
            {
                response = new ResponseDTO<T>();
            }
            response.Status = ResponseStatusEnum.ERROR;
            response.Message = message;
            if (ex is ApiException apiException && apiException.StatusCode == HttpStatusCode.Unauthorized)
            {
                response.Status = ResponseStatusEnum.INVALID_TOKEN;
                _data.OnAuthenticationFailed(message);
            }
            return response;
        }

        public string GetApiBaseURL()
        {
            return _data.GetBaseUrlFromPreference();
        }

        #endregion

        #region Preference

        public async Task<string> GetAuthTokenFromPreference()
        {
            return await _data.GetAuthTokenFromPreference();
        }

        public string GetCultureCodeFromPreference()
        {
            return _data.GetCultureCodeFromPreference();
        }

        public string GetCurrencySymbolFromPreference()
        {
            return _data.GetCurrencySymbol();
        }

        public string GetCountryCodeFromPreference()
        {
            return _data.GetCountryCodeFromPreference();
        }

        public string GetLoggedInUserNameFromPreference()
        {
            return _data.GetLoggedInUserNameFromPreference();
        }

        public int GetLoggedInUserIDFromPreference()
        {
            return _data.GetLoggedInUserIdFromPreference();
        }

        #endregion

        #region Culture And Country

        public bool IsUnitedStatesOfAmericaCultureSet()
        {
            return "en-US".Equals(GetCultureCodeFromPreference());
        }

        public bool IsAustraliaCultureSet()
        {
            return "en-AU".Equals(GetCultureCodeFromPreference());
        }

        public bool IsBelgiumCultureSet()
        {
            return "nl-BE".Equals(GetCultureCodeFromPreference());
        }

        public bool IsNetherLandsCultureSet()
        {
            return "nl-NL".Equals(GetCultureCodeFromPreference());
        }

        public bool ShouldShowState(string countryCode)
        {
            return countryCode == "US" || countryCode == "CA" || countryCode == "AU";
        }

        public bool ShouldShowPostcode(string countryCode)
        {
            return !string.IsNullOrEmpty(countryCode) && !ModelConstants.IgnorePostCodeTNT.Contains(countryCode);
        }

        public GlobalTypes.WeightUnits GetDefaultWeightUnit()
        {
            return IsUnitedStatesOfAmericaCultureSet() ? GlobalTypes.WeightUnits.LB : GlobalTypes.WeightUnits.KG;
        }

        public GlobalTypes.DimensionUnits GetDefaultDimensionUnit()
        {
            return IsUnitedStatesOfAmericaCultureSet() ? GlobalTypes.DimensionUnits.IN : GlobalTypes.DimensionUnits.CM;
        }

        #endregion

        #region Shipment Info Parsing

        /// <summary>
        /// A shipment phone number comes as dial code and number joined by SHIPMENT_PHONE_NUMBER_SEPERATOR
        /// </summary>
        public void ParseAndGetShipmentPhoneNumberInfoArray(string phoneNumberInfo, out string phoneNumber, out string dialCode)
        {
            string[] info = (phoneNumberInfo ?? "").Split(new string[] { ApplicationConstants.SHIPMENT_PHONE_NUMBER_SEPERATOR }, StringSplitOptions.None);
            dialCode = info.Length > 1 ? info[0] : "";
            phoneNumber = info.Length > 1 ? info[1] : info[0];
        }

        public string ParseShipmentInfoPhoneNumner(string phoneNumberInfo)
        {
            ParseAndGetShipmentPhoneNumberInfoArray(phoneNumberInfo, out string phoneNumber, out string dialCode);
            return string.IsNullOrEmpty(dialCode) ? phoneNumber : dialCode + " " + phoneNumber;
        }

        /// <summary>
        /// The pickup info of a quote is its pickup date and cut-off time as "dd/MM/yyyy HH:mm"
        /// </summary>
        public void GetShipmentQuotePickupDateTextAndMessage(string pickupDateTimeInfo, out string pickupDateText, out string cutOffTimeText)
        {
            pickupDateText = "";
            cutOffTimeText = "";
            DateTime? pickupDateTime = string.IsNullOrEmpty(pickupDateTimeInfo) ? null : ApplicationUtility.GetDelievryDateTimeObjectFromDateTimeStr(pickupDateTimeInfo, ApplicationConstants.DATE_FORMAT + " " + ApplicationConstants.TIME_FORMAT);
            if (pickupDateTime.HasValue)
            {
                pickupDateText = ApplicationUtility.GetDateInStringName(pickupDateTime.Value);
                cutOffTimeText = ApplicationUtility.GetDateTime(pickupDateTime.Value, ApplicationConstants.TIME_FORMAT) + " " + pickupDateText;
            }
        }

        public decimal GetRoundedTwoDecimalDigitalValue(decimal value)
        {
            return Math.Round(value, 2);
        }

        #endregion

        #region Shipment Address

        /// <summary>
        /// Takes the collection address of the shipping order as the customer's details
        /// </summary>
        public void FillCustomerDetails(ref ShippingOrderModel shippingOrderModel)
        {
            ShippingAddressDTO collectionAddress = shippingOrderModel.shippingOrder.CollectionAddress;
            CustomerDetail customerDetail = shippingOrderModel.customerDetail;
            customerDetail.CompanyName = collectionAddress.Company;
            customerDetail.Name = collectionAddress.ContactName;
            customerDetail.C_Address1 = collectionAddress.Address1;
            customerDetail.C_Address2 = collectionAddress.Address2;
            customerDetail.C_Address3 = collectionAddress.Address3;
            customerDetail.C_City = collectionAddress.City;
            customerDetail.C_PostalCode = collectionAddress.PostalCode;
            customerDetail.C_State = collectionAddress.StateCode;
            customerDetail.C_CountryCode = collectionAddress.CountryCode;
            customerDetail.C_Country = collectionAddress.CountryName;
            customerDetail.C_PhoneDialCode = collectionAddress.PhoneDialCode;
            customerDetail.C_Phone = collectionAddress.Phone;
            customerDetail.C_Email = collectionAddress.Email;
        }

        public RecipientDTO CreateAddEditRecipientApiCallReq(int id, string reference, bool isResidential, string address1, string address2, string address3, string city,
            CountryDTO country, string name, string company, string phoneNumber, string phoneDialCode, string email, string postCode, StatesDTO state)
        {
            return new RecipientDTO
            {
                Id = id,
                Reference = reference,
                Residential = isResidential,
                Address1 = address1,
                Address2 = address2,
                Address3 = address3,
                City = city,
                Country = country,
                Name = name,
                Company = company,
                Phone = phoneNumber,
                PhoneDialCode = phoneDialCode,
                Email = email,
                PostalCode = postCode,
                State = state
            };
        }

        #endregion
    }
}
