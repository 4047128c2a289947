/*
 * Gives view models the shared work behind their screens. It reads settings through IData, decides
 * country- and culture-specific display rules, parses shipment text, and formats charges. It wraps
 * each server call in a ResponseDTO that never lets an exception escape. Each API method checks
 * connectivity, reads the auth token, builds a Refit instance from the stored base URL and maps an
 * empty or failed answer to NoData or ERROR. Failures pass through HandleError, which turns a 401
 * into INVALID_TOKEN and raises IData's authentication-failed event. Downloads go through
 * DownloadFile and WriteFile, which resolve relative URLs and create missing folders.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Refit;
using ZalmeRex.Constants;
using ZalmeRex.Data;
using ZalmeRex.Model.Common.Address;
using ZalmeRex.Model.Common.CustomerDetail;
using ZalmeRex.Model.Common.QuoteDetail;
using ZalmeRex.Model.Customer.BookingHistory;
using ZalmeRex.Model.Customer.Recipient;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.Customer.ShippingOrder.ShippingOrderModel;
using ZalmeRex.Model.Enums;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Model.PaymentGateway.Request;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;
using ModelConstants = ZalmeRex.Model.Common.Constants.Constants;

namespace ZalmeRex.ViewModels
{
    /// <summary>
    /// Base class for the view models. Every member works through the IData given to the
    /// constructor, so one instance sees the same preferences, token and network object throughout
    /// its life.
    /// </summary>
    public class BaseViewModel
    {
        /// <summary>
        /// Source of preferences, the auth token, Refit instances, geocoding, file download and the
        /// authentication-failed event.
        /// </summary>
        private IData _data;

        public BaseViewModel(IData data)
        {
            _data = data;
        }

        #region Api Call Response Handling

        /// <summary>
        /// Marks the given response, which must not be null, as ERROR with the no-internet message
        /// and returns that same instance. Every caller here passes the fresh response it has just
        /// created.
        /// </summary>
        public ResponseDTO<T> PrepareNoInternetAvailableResponse<T>(ResponseDTO<T> response)
        {
            response.Status = ResponseStatusEnum.ERROR;
            response.Message = ZalmeRexStringResource.InternetConnectionMsg;
            return response;
        }

        /// <summary>
        /// A null response is replaced by a new one, so callers always get an object back. Every
        /// failure first becomes ERROR carrying the caller's message.
        /// </summary>
        public ResponseDTO<T> HandleError<T>(Exception ex, string message, ResponseDTO<T> response)
        {
            if (response == null)
            {
                response = new ResponseDTO<T>();
            }
            response.Status = ResponseStatusEnum.ERROR;
            response.Message = message;
            // Only a Refit ApiException with status 401 becomes INVALID_TOKEN and raises the
            // authentication-failed event with the same message. Network errors, parse errors and
            // cancellation all stay ERROR.
            if (ex is ApiException apiException && apiException.StatusCode == HttpStatusCode.Unauthorized)
            {
                response.Status = ResponseStatusEnum.INVALID_TOKEN;
                _data.OnAuthenticationFailed(message);
            }
            return response;
        }

        /// <summary>
        /// Empty until a base URL has been stored. GetTermsUrlApiCall and GetAbsoluteURL replace
        /// the empty value with ApplicationConstants.ServerUrl; the other API calls use it as is.
        /// </summary>
        public string GetApiBaseURL()
        {
            return _data.GetBaseUrlFromPreference();
        }

        #endregion

        #region Preference

        /// <summary>
        /// Null when no token is stored. The API calls pass that value on unchanged.
        /// </summary>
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

        /// <summary>
        /// 0 when no user id has been stored.
        /// </summary>
        public int GetLoggedInUserIDFromPreference()
        {
            return _data.GetLoggedInUserIdFromPreference();
        }

        public string GetLoggedInUserProfilePicFilePathFromPreference()
        {
            return _data.GetLoggedInUserProfilePicFilePathFromPreference();
        }

        /// <summary>
        /// Ends the session: removes the auth token and clears the preferences
        /// </summary>
        /// <summary>
        /// Ends the session; the device keeps its mark that a user has logged in on it
        /// </summary>
        public void Logout()
        {
            // The flag is read first because ClearAllSharedPreferences erases it along with every
            // other preference. It is written back last, after the stores are cleared.
            bool isUserLoggedInFirstTime = _data.GetIsUserLoggedInFirstTime();
            _data.RemoveAuthTokenSecurelyFromPreference();
            _data.ClearAllSharedPreferences();
            _data.SetIsUserLoggedInFirstTime(isUserLoggedInFirstTime);
        }

        #endregion

        #region Culture And Country

        public bool IsUnitedStatesOfAmericaCultureSet()
        {
            // Exact, case-sensitive comparison. Calling Equals on the literal gives false, not an
            // exception, when the culture code is null or empty; so does "en-us".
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
            // Only these three exact upper-case codes show a state field; null or lower-case codes
            // do not.
            return countryCode == "US" || countryCode == "CA" || countryCode == "AU";
        }

        public bool ShouldShowPostcode(string countryCode)
        {
            // Null or empty codes hide the postcode field; so does any code listed in
            // IgnorePostCodeTNT.
            return !string.IsNullOrEmpty(countryCode) && !ModelConstants.IgnorePostCodeTNT.Contains(countryCode);
        }

        /// <summary>
        /// The name of the state field of an address in the country: province in Canada, county in the UK and Ireland, state elsewhere
        /// </summary>
        public string GetStateLabelNameAsPerCountry(string countryCode)
        {
            // Compared case-sensitively; null and any unlisted code fall to the default state
            // label.
            switch (countryCode)
            {
                case "CA":
                    return ZalmeRexStringResource.ProvinceLabelText;
                case "GB":
                case "IE":
                    return ZalmeRexStringResource.CountyLabelText;
                default:
                    return ZalmeRexStringResource.StateLabelText;
            }
        }

        public GlobalTypes.WeightUnits GetDefaultWeightUnit()
        {
            // LB only for the en-US culture; every other culture, none included, gets KG.
            return IsUnitedStatesOfAmericaCultureSet() ? GlobalTypes.WeightUnits.LB : GlobalTypes.WeightUnits.KG;
        }

        public GlobalTypes.DimensionUnits GetDefaultDimensionUnit()
        {
            // Follows the weight unit: IN only for en-US, CM otherwise.
            return IsUnitedStatesOfAmericaCultureSet() ? GlobalTypes.DimensionUnits.IN : GlobalTypes.DimensionUnits.CM;
        }

        #endregion

        #region Shipment Info Parsing

        /// <summary>
        /// A shipment phone number comes as dial code and number joined by SHIPMENT_PHONE_NUMBER_SEPERATOR
        /// </summary>
        public void ParseAndGetShipmentPhoneNumberInfoArray(string phoneNumberInfo, out string phoneNumber, out string dialCode)
        {
            // Null becomes an empty string. StringSplitOptions.None keeps empty parts, so a
            // leading separator gives an empty dial code. With no separator there is one part, so
            // dialCode is empty and phoneNumber is the whole input. Anything after a second
            // separator is dropped.
            string[] info = (phoneNumberInfo ?? "").Split(new string[] { ApplicationConstants.SHIPMENT_PHONE_NUMBER_SEPERATOR }, StringSplitOptions.None);
            dialCode = info.Length > 1 ? info[0] : "";
            phoneNumber = info.Length > 1 ? info[1] : info[0];
        }

        public string ParseShipmentInfoPhoneNumner(string phoneNumberInfo)
        {
            ParseAndGetShipmentPhoneNumberInfoArray(phoneNumberInfo, out string phoneNumber, out string dialCode);
            // A dial code "+44" and number "7700900" give "+44 7700900"; with no dial code, the
            // number alone is returned.
            return string.IsNullOrEmpty(dialCode) ? phoneNumber : dialCode + " " + phoneNumber;
        }

        /// <summary>
        /// The pickup info of a quote is its pickup date and cut-off time as "dd/MM/yyyy HH:mm": the date (as a date), and the cut-off time with the day's name
        /// </summary>
        public void GetShipmentQuotePickupDateTextAndMessage(string pickupDateTimeInfo, out string pickupDateText, out string cutOffTimeText)
        {
            pickupDateText = "";
            cutOffTimeText = "";
            // An empty input skips parsing. When the helper returns no date, both texts stay empty
            // strings.
            DateTime? pickupDateTime = string.IsNullOrEmpty(pickupDateTimeInfo) ? null : ApplicationUtility.GetDelievryDateTimeObjectFromDateTimeStr(pickupDateTimeInfo, ApplicationConstants.DATE_FORMAT + " " + ApplicationConstants.TIME_FORMAT);
            if (pickupDateTime.HasValue)
            {
                pickupDateText = ApplicationUtility.GetDateTime(pickupDateTime.Value, "dd MMM yyyy");
                // The cut-off text is the time in TIME_FORMAT, followed by the day's name from
                // GetDateInStringName.
                cutOffTimeText = ApplicationUtility.GetDateTime(pickupDateTime.Value, ApplicationConstants.TIME_FORMAT) + " " + ApplicationUtility.GetDateInStringName(pickupDateTime.Value);
            }
        }

        public decimal GetRoundedTwoDecimalDigitalValue(decimal value)
        {
            // Math.Round uses banker's rounding by default, so midpoints go to the even digit:
            // 2.345 gives 2.34 and 2.355 gives 2.36.
            return Math.Round(value, 2);
        }

        #endregion

        #region Shipment Address

        /// <summary>
        /// Takes the collection address of the shipping order as the customer's details
        /// </summary>
        public void FillCustomerDetails(ref ShippingOrderModel shippingOrderModel)
        {
            // Copies into the existing customerDetail object in place. Both
            // shippingOrder.CollectionAddress and customerDetail must be non-null, or a
            // NullReferenceException follows. The state code goes to C_State and the country name
            // to C_Country.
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
            // Fields are copied one to one: isResidential goes to Residential, phoneNumber to
            // Phone and postCode to PostalCode.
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

        #region More Screen

        /// <summary>
        /// The options of the More screen, in the order it lists them
        /// </summary>
        public List<string> GetMoreScreenOptions()
        {
            // A new list on each call, so callers may change it without affecting later calls.
            return new List<string>
            {
                ZalmeRexStringResource.ContactsOption,
                ZalmeRexStringResource.InvoiceOption,
                ZalmeRexStringResource.ProductsOption,
                ZalmeRexStringResource.SavedQuotesOption,
                ZalmeRexStringResource.SendParcelOption,
                ZalmeRexStringResource.WatchListOption,
                ZalmeRexStringResource.WalletOption,
                ZalmeRexStringResource.ChangePasswordOption,
                ZalmeRexStringResource.YourStoredSignature,
                ZalmeRexStringResource.LogoutOption
            };
        }

        #endregion

        #region Address And Country Api Calls

        // An answer without data keeps the server's own status and message when it reports a failure

        public async Task<ResponseDTO<CountriedGetResDTO>> GetAllCountriesCountryApiCall(CancellationToken token)
        {
            // Starts from a fresh response, so the no-internet and catch paths always have an
            // object to fill. Connectivity is checked before any token read or request.
            ResponseDTO<CountriedGetResDTO> response = new ResponseDTO<CountriedGetResDTO>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                string authToken = await GetAuthTokenFromPreference();
                // The Refit instance is built on each call from the current base URL, so a stored
                // URL change applies to the next call. The token may be null.
                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).GetAllCountriesCountryApiCall(authToken, token);

                // Any answer carrying Data is returned exactly as the server sent it, whatever its
                // status.
                if (response != null && response.Data != null)
                {
                    return response;
                }
                else if (response != null && response.Status == ResponseStatusEnum.SUCCESS)
                {
                    response.Status = ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallGetCountriesNoDataMsg;
                }
            }
            catch (Exception ex)
            {
                // Also catches OperationCanceledException when the token is cancelled, which is
                // reported as ERROR with the error message.
                response = HandleError(ex, ZalmeRexStringResource.ApiCallGetCountriesErrorMsg, response);
            }
            return response;
        }

        public async Task<ResponseDTO<List<StatesDTO>>> GetStatesByCountryApiCall(string countryCode, CancellationToken token)
        {
            ResponseDTO<List<StatesDTO>> response = new ResponseDTO<List<StatesDTO>>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                string authToken = await GetAuthTokenFromPreference();
                // Same flow as the countries call; the country code is passed through as given.
                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).GetStatesByCountry(countryCode, authToken, token);

                if (response != null && response.Data != null)
                {
                    return response;
                }
                else if (response != null && response.Status == ResponseStatusEnum.SUCCESS)
                {
                    response.Status = ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallGetStatesNoDataMsg;
                }
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallGetStatesErrorMsg, response);
            }
            return response;
        }

        public async Task<ResponseDTO<AddEditRecipientResDTO>> AddEditRecipientApiCall(RecipientDTO recipient, CancellationToken token)
        {
            ResponseDTO<AddEditRecipientResDTO> response = new ResponseDTO<AddEditRecipientResDTO>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                string authToken = await GetAuthTokenFromPreference();
                // Same flow; the one call both adds and edits, with the DTO's contents deciding
                // which.
                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).AddEditRecipientApiCall(recipient, authToken, token);

                if (response != null && response.Data != null)
                {
                    return response;
                }
                else if (response != null && response.Status == ResponseStatusEnum.SUCCESS)
                {
                    response.Status = ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallAddEditRecipientNoDataMsg;
                }
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallAddEditRecipientErrorMsg, response);
            }
            return response;
        }

        public async Task<ResponseDTO<List<AddressByPostCodeDTO>>> AddressSearchByPostCodeApiCall(AddressSearchByPostCodeReqDTO addressSearchByPostCodeReqDTO, CancellationToken token)
        {
            ResponseDTO<List<AddressByPostCodeDTO>> response = new ResponseDTO<List<AddressByPostCodeDTO>>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                string authToken = await GetAuthTokenFromPreference();
                // Same flow; the search DTO is passed through unchanged.
                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).AddressSearchByPostCodeApiCall(addressSearchByPostCodeReqDTO, authToken, token);

                if (response != null && response.Data != null)
                {
                    return response;
                }
                else if (response != null && response.Status == ResponseStatusEnum.SUCCESS)
                {
                    response.Status = ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallAddressSearchByPostCodeNoDataMsg;
                }
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallAddressSearchByPostCodeErrorMsg, response);
            }
            return response;
        }

        public async Task<ResponseDTO<Address>> AddressDetailsByPostCodeApiCall(string addressId, string countryCode, CancellationToken token)
        {
            ResponseDTO<Address> response = new ResponseDTO<Address>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                string authToken = await GetAuthTokenFromPreference();
                // Same flow; the address id chosen from the postcode search, together with the
                // country code, selects the details.
                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).AddressDetailsByPostCodeApiCall(addressId, countryCode, authToken, token);

                if (response != null && response.Data != null)
                {
                    return response;
                }
                else if (response != null && response.Status == ResponseStatusEnum.SUCCESS)
                {
                    response.Status = ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallAddressDetailsByPostCodeNoDataMsg;
                }
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallAddressDetailsByPostCodeErrorMsg, response);
            }
            return response;
        }

        #endregion

        #region Terms

        /// <summary>
        /// The terms and conditions of the country; with no country code, those of the logged-in user's country
        /// </summary>
        public async Task<ResponseDTO<string>> GetWOTermsAndConditionTermsUrlApiCall(string countryCode, CancellationToken token)
        {
            if (string.IsNullOrEmpty(countryCode))
            {
                // The stored code may itself be empty; the service name then has no country
                // suffix.
                countryCode = GetCountryCodeFromPreference();
            }
            // With service name T and country code GB, the terms are requested for "T_GB".
            return await GetTermsUrlApiCall(GetCountryTermsServiceName(ApplicationConstants.TERMS_SERVICE_TERMS_AND_CONDITIONS, countryCode), token);
        }

        /// <summary>
        /// The service name of a country's terms: the name, "_" and the country code
        /// </summary>
        protected string GetCountryTermsServiceName(string serviceName, string countryCode)
        {
            // "T" with "GB" gives "T_GB"; "T" with null or "" gives "T".
            return string.IsNullOrEmpty(countryCode) ? serviceName : serviceName + "_" + countryCode;
        }

        /// <summary>
        /// The URL of the terms of a service. Before the login the API base URL is not known, so the call goes to the ZalmeRex server
        /// </summary>
        protected async Task<ResponseDTO<string>> GetTermsUrlApiCall(string serviceName, CancellationToken token)
        {
            ResponseDTO<string> response = new ResponseDTO<string>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                // No auth token is read or sent for this call, so it works before login.
                string baseURL = string.IsNullOrEmpty(GetApiBaseURL()) ? ApplicationConstants.ServerUrl : GetApiBaseURL();
                response = await _data.GetZalmeRexRefitAPIInstance(baseURL).GetTermsUrlApiCall(serviceName, token);

                // Data is text here, so an empty string counts as no data, just like null.
                if (response != null && !string.IsNullOrEmpty(response.Data))
                {
                    return response;
                }
                else if (response != null && response.Status == ResponseStatusEnum.SUCCESS)
                {
                    response.Status = ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallGetTermsUrlNoDataMsg;
                }
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallGetTermsUrlErrorMsg, response);
            }
            return response;
        }

        #endregion

        #region Payment

        public async Task<ResponseDTO<PaymentGatewayRequestResponse>> GetPaymentInfo(string transactionId, CancellationToken token)
        {
            ResponseDTO<PaymentGatewayRequestResponse> response = new ResponseDTO<PaymentGatewayRequestResponse>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                string authToken = await GetAuthTokenFromPreference();
                // Same flow as the other authorised calls; the transaction id is passed through.
                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).GetPaymentInfo(transactionId, authToken, token);

                if (response != null && response.Data != null)
                {
                    return response;
                }
                else if (response != null && response.Status == ResponseStatusEnum.SUCCESS)
                {
                    response.Status = ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallGetPaymentInfoNoDataMsg;
                }
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallGetPaymentInfoErrorMsg, response);
            }
            return response;
        }

        /// <summary>
        /// Reads the result of a SagePay payment from the page its web view has reached: null until that page is the
        /// payment response page (ApplicationConstants.PAYMENT_RESPONSE_PAGE_PATH); then Data tells whether the payment
        /// of the amount went through, from SagePay's Status (OK, AUTHENTICATED or REGISTERED; ABORT when the user cancelled)
        /// and StatusDetail query values
        /// </summary>
        public ResponseDTO<bool> ParseSagePayPaytmentURL(string url, decimal amount)
        {
            // Returns null, meaning not yet finished, when the URL is empty, is not absolute, or
            // has a path that does not end in the response page path. Trailing slashes are trimmed
            // first, and the comparison ignores case, so ".../PATH/" matches too.
            if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out Uri uri)
                || !uri.AbsolutePath.TrimEnd('/').EndsWith(ApplicationConstants.PAYMENT_RESPONSE_PAGE_PATH, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            // ParseQueryString URL-decodes the values, so an encoded StatusDetail arrives as
            // readable text.
            NameValueCollection query = HttpUtility.ParseQueryString(uri.Query);
            // A missing Status becomes "", which is neither paid nor ABORT, so the StatusDetail or
            // generic error branch handles it. Case is ignored, so "ok" counts as paid.
            string status = (query["Status"] ?? "").Trim().ToUpperInvariant();
            string statusDetail = query["StatusDetail"];
            bool isPaid = status == "OK" || status == "AUTHENTICATED" || status == "REGISTERED";

            ResponseDTO<bool> response = new ResponseDTO<bool>
            {
                Data = isPaid,
                IsSuccess = isPaid,
                Status = isPaid ? ResponseStatusEnum.SUCCESS : ResponseStatusEnum.ERROR
            };
            if (isPaid)
            {
                // An amount of 12.5 with symbol "£" is inserted as "£12.50". ToString uses the
                // current culture's decimal separator, so some cultures show "£12,50".
                response.Message = string.Format(ZalmeRexStringResource.PaymentOfAmountSuccessMsg, GetCurrencySymbolFromPreference() + GetRoundedTwoDecimalDigitalValue(amount).ToString("0.00"));
            }
            else if (status == "ABORT")
            {
                response.Message = ZalmeRexStringResource.TransactionCanceledByUser;
            }
            else
            {
                // The server's StatusDetail is shown when present; otherwise the generic payment
                // error message.
                response.Message = !string.IsNullOrEmpty(statusDetail) ? statusDetail : ZalmeRexStringResource.PaymentProcessErrorMsg;
            }
            return response;
        }

        #endregion

        #region Shipment Documents

        public async Task<ResponseDTO<string>> ViewLabelApiCall(int id, int customerId, CancellationToken token)
        {
            ResponseDTO<string> response = new ResponseDTO<string>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                // The document calls send no auth token. The content is read as text by
                // CreateDocumentResponse.
                HttpContent document = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).ViewLabelApiCall(id, customerId, token);
                response = await CreateDocumentResponse(document, ZalmeRexStringResource.ApiCallViewLabelNoDataMsg);
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallViewLabelErrorMsg, response);
            }
            return response;
        }

        public async Task<ResponseDTO<string>> CommercialInvoiceApiCall(int id, bool isAttachment, CancellationToken token)
        {
            ResponseDTO<string> response = new ResponseDTO<string>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                // Same flow; isAttachment is passed through to the server.
                HttpContent document = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).CommercialInvoiceApiCall(id, isAttachment, token);
                response = await CreateDocumentResponse(document, ZalmeRexStringResource.ApiCallCommercialInvoiceNoDataMsg);
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallCommercialInvoiceErrorMsg, response);
            }
            return response;
        }

        public async Task<ResponseDTO<string>> GenerateReceiptApiCall(int id, int customerId, bool hidePrice, bool isAttachment, bool isWarrantyEnabled, CancellationToken token)
        {
            ResponseDTO<string> response = new ResponseDTO<string>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                // Same flow; the hide-price, attachment and warranty flags are passed through
                // unchanged.
                HttpContent document = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).GenerateReceiptApiCall(id, customerId, hidePrice, isAttachment, isWarrantyEnabled, token);
                response = await CreateDocumentResponse(document, ZalmeRexStringResource.ApiCallGenerateReceiptNoDataMsg);
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallGenerateReceiptErrorMsg, response);
            }
            return response;
        }

        public async Task<ResponseDTO<string>> EODManifestReportApiCall(int customerId, string serviceName, string serviceDate, string trackingId, string shipmentCompleted, CancellationToken token)
        {
            ResponseDTO<string> response = new ResponseDTO<string>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                // Same flow; every filter is passed as a string exactly as given.
                HttpContent document = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).EODManifestReportApiCall(customerId, serviceName, serviceDate, trackingId, shipmentCompleted, token);
                response = await CreateDocumentResponse(document, ZalmeRexStringResource.ApiCallEODManifestNoDataMsg);
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallEODManifestErrorMsg, response);
            }
            return response;
        }

        /// <summary>
        /// Downloads the extended description of the shipment into the file at localFilePath
        /// </summary>
        public async Task<ResponseDTO<bool>> GetExtendedDescriptionApiCall(string trackingId, string localFilePath, CancellationToken token)
        {
            ResponseDTO<bool> response = new ResponseDTO<bool>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                string authToken = await GetAuthTokenFromPreference();
                HttpContent document = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).GetExtendedDescriptionApiCall(trackingId, authToken, token);
                // A missing body gives null bytes. ConfigureAwait(false) means the rest of the
                // method, the file write included, may run off the calling thread.
                byte[] documentBytes = document != null ? await document.ReadAsByteArrayAsync().ConfigureAwait(false) : null;

                // Zero bytes count as no data, and then no file is written. WriteFile overwrites
                // an existing file at the path.
                if (documentBytes != null && documentBytes.Length > 0)
                {
                    WriteFile(localFilePath, documentBytes);
                    response.Data = true;
                    response.IsSuccess = true;
                    response.Status = ResponseStatusEnum.SUCCESS;
                }
                else
                {
                    response.Status = ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallGetExtendedDescriptionNoDataMsg;
                }
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallGetExtendedDescriptionErrorMsg, response);
            }
            return response;
        }

        /// <summary>
        /// Asks for the indemnity bond of the shipment (the answer gives its file's URL) and downloads it into the file at localFilePath
        /// </summary>
        public async Task<ResponseDTO<bool>> DownloadIndemnityBondApiCall(string trackingId, string localFilePath, CancellationToken token)
        {
            ResponseDTO<bool> response = new ResponseDTO<bool>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                string authToken = await GetAuthTokenFromPreference();
                // The answer is doubly wrapped: the outer status is the call's, and the inner Data
                // holds the bond's file URL.
                ResponseDTO<ResponseDTO<string>> indemnityBondResponse = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).PrintIndemnityBondApiCall(trackingId, authToken, token);
                string indemnityBondURL = indemnityBondResponse != null && indemnityBondResponse.Data != null ? indemnityBondResponse.Data.Data : null;

                if (!string.IsNullOrEmpty(indemnityBondURL))
                {
                    // The result becomes DownloadFile's own response, so its connectivity check,
                    // relative-URL handling and messages apply.
                    response = await DownloadFile(indemnityBondURL, localFilePath);
                }
                else if (indemnityBondResponse != null && indemnityBondResponse.Status == ResponseStatusEnum.SUCCESS)
                {
                    response.Status = ResponseStatusEnum.NoData;
                    response.Message = indemnityBondResponse.Data != null && !string.IsNullOrEmpty(indemnityBondResponse.Data.Message) ? indemnityBondResponse.Data.Message : ZalmeRexStringResource.ApiCallPrintIndemnityBondNoDataMsg;
                }
                else if (indemnityBondResponse != null)
                {
                    response.Status = indemnityBondResponse.Status;
                    response.Message = indemnityBondResponse.Message;
                }
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallPrintIndemnityBondErrorMsg, response);
            }
            return response;
        }

        public async Task<ResponseDTO<ResponseDTO<string>>> UpdateWatchStatusApiCall(UpdateWatchStatusInputModel updateWatchStatusInputModel, CancellationToken token)
        {
            ResponseDTO<ResponseDTO<string>> response = new ResponseDTO<ResponseDTO<string>>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                string authToken = await GetAuthTokenFromPreference();
                // Data is itself a ResponseDTO; it is returned without its inner status being
                // checked.
                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).UpdateWatchStatusApiCall(updateWatchStatusInputModel, authToken, token);

                if (response != null && response.Data != null)
                {
                    return response;
                }
                else if (response != null && response.Status == ResponseStatusEnum.SUCCESS)
                {
                    response.Status = ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallUpdateWatchStatusNoDataMsg;
                }
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallUpdateWatchStatusErrorMsg, response);
            }
            return response;
        }

        /// <summary>
        /// Adds the shipment to the watch list (Action "add") or removes it (Action "remove")
        /// </summary>
        public UpdateWatchStatusInputModel CreateUpdateWatchStatusApiCallRequest(int trackingId, string trackingNumber, bool shouldAddToWatchList)
        {
            // The server receives only the lower-case words "add" or "remove".
            return new UpdateWatchStatusInputModel
            {
                TrackingId = trackingId,
                TrackingNumber = trackingNumber,
                Action = shouldAddToWatchList ? "add" : "remove"
            };
        }

        /// <summary>
        /// A document answer (the document's HTML) as a response whose Data is that text
        /// </summary>
        private async Task<ResponseDTO<string>> CreateDocumentResponse(HttpContent document, string noDataMessage)
        {
            ResponseDTO<string> response = new ResponseDTO<string>();
            // Whitespace-only text counts as no data, just like a missing body.
            string documentText = document != null ? await document.ReadAsStringAsync().ConfigureAwait(false) : null;
            if (!string.IsNullOrWhiteSpace(documentText))
            {
                response.Data = documentText;
                response.IsSuccess = true;
                response.Status = ResponseStatusEnum.SUCCESS;
            }
            else
            {
                response.Status = ResponseStatusEnum.NoData;
                response.Message = noDataMessage;
            }
            return response;
        }

        #endregion

        #region Charges

        /// <summary>
        /// The charges of a quote, each as its name and its amount with the currency symbol: the base charge always,
        /// the others when they are not zero; the charges without a name of their own are summed as miscellaneous
        /// </summary>
        public List<ListItemDTO> CreateChargesList(QuoteDetail quoteDetail)
        {
            // A null quote gives an empty list, never null.
            List<ListItemDTO> charges = new List<ListItemDTO>();
            if (quoteDetail == null)
            {
                return charges;
            }

            // Sixteen charges with no row of their own are summed into one miscellaneous amount.
            // If the parts add up to zero, that row is left out even when some parts are not zero.
            decimal miscellaneousCharge = quoteDetail.OvermaxSizeSurcharge + quoteDetail.OvermaxWeightSurcharge + quoteDetail.RestrictedDestinationCharge
                + quoteDetail.ExporterValidationCharge + quoteDetail.ElevatedRiskCharge + quoteDetail.Surcharge + quoteDetail.EEIFileCharge
                + quoteDetail.CustomCharge + quoteDetail.SMSCharge + quoteDetail.PODCharge + quoteDetail.EmergencySituationSurcharge
                + quoteDetail.TemporarySurcharge + quoteDetail.BrexitCharge + quoteDetail.ElectronicReturnLabelCharge
                + quoteDetail.ReturnServiceAttemptLabelCharge + quoteDetail.PrintReturnLabelCharge;

            // The order of these calls is the order of the rows. The base charge shows even at
            // zero, for example "£0.00".
            AddCharge(charges, ZalmeRexStringResource.ShipmentDetailBaseChargeText, quoteDetail.BaseCharge, true);
            AddCharge(charges, ZalmeRexStringResource.ShipmentDetailFuelChargeText, quoteDetail.FuelSurcharge, false);
            // The insurance row adds the general and the AU insurance charges together.
            AddCharge(charges, ZalmeRexStringResource.ShipmentDetailInsuranceText, quoteDetail.InsuredCharge + quoteDetail.AUInsuranceCharge, false);
            AddCharge(charges, ZalmeRexStringResource.ShipmentDetailResidentialChargeText, quoteDetail.ResidentialCharge, false);
            AddCharge(charges, ZalmeRexStringResource.ShipmentDetailResidentialFuelSurlchargeText, quoteDetail.ResidentialFuelSurcharge, false);
            AddCharge(charges, ZalmeRexStringResource.ShipmentDetailAdditionalHandlingSurchargeText, quoteDetail.AdditionalHandlingCharge, false);
            AddCharge(charges, ZalmeRexStringResource.ShipmentDetailAdministrationChargeText, quoteDetail.AdministrationCharge, false);
            AddCharge(charges, ZalmeRexStringResource.ShipmentDetailExtareaSurchargeText, quoteDetail.ExtAreaSurcharge, false);
            AddCharge(charges, ZalmeRexStringResource.ShipmentDetailExtareaFuelSurchargeText, quoteDetail.ExtAreaFuelSurcharge, false);
            AddCharge(charges, ZalmeRexStringResource.ShipmentDetailLargePackageSurchargeText, quoteDetail.LargePackageSurcharge, false);
            AddCharge(charges, ZalmeRexStringResource.ShipmentDetailLargePackageFuelSurchargeText, quoteDetail.LargePackageFuelSurcharge, false);
            AddCharge(charges, ZalmeRexStringResource.ShipmentDetailPremiumTimedChargeText, quoteDetail.PremiumCharge, false);
            AddCharge(charges, ZalmeRexStringResource.ShipmentDetailMiscellaneousChargeText, miscellaneousCharge, false);
            AddCharge(charges, ZalmeRexStringResource.VatText, quoteDetail.VATCharge, false);

            return charges;
        }

        private void AddCharge(List<ListItemDTO> charges, string chargeName, decimal chargeValue, bool isAlwaysShown)
        {
            // The test uses the unrounded value, so 0.004 counts as non-zero and is shown as
            // "0.00" once rounded.
            if (isAlwaysShown || chargeValue != 0)
            {
                charges.Add(new ListItemDTO
                {
                    Name = chargeName,
                    Value = GetCurrencySymbolFromPreference() + GetRoundedTwoDecimalDigitalValue(chargeValue).ToString("0.00")
                });
            }
        }

        #endregion

        #region Files And Location

        /// <summary>
        /// Downloads the file at the URL (a relative URL is taken under the API base URL) and writes it at localFilePath
        /// </summary>
        public async Task<ResponseDTO<bool>> DownloadFile(string fileUrl, string localFilePath)
        {
            ResponseDTO<bool> response = new ResponseDTO<bool>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                // Relative URLs are resolved first. No auth token is sent. HTTP errors arrive as
                // exceptions and end in the catch below.
                byte[] fileBytes = await _data.DownloadFile(GetAbsoluteURL(fileUrl));

                if (fileBytes != null && fileBytes.Length > 0)
                {
                    // The folder is created when missing, and any existing file at the path is
                    // overwritten.
                    WriteFile(localFilePath, fileBytes);
                    response.Data = true;
                    response.IsSuccess = true;
                    response.Status = ResponseStatusEnum.SUCCESS;
                }
                else
                {
                    response.Status = ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallDownloadFileNoDataMsg;
                }
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallDownloadFileErrorMsg, response);
            }
            return response;
        }

        /// <summary>
        /// Downloads the profile picture into the folder and keeps its file path and its URL (without the AWS token) in the preferences
        /// </summary>
        public async Task<ResponseDTO<bool>> DownlaodAndSaveProfilePic(string profilePicUrl, string folderPath)
        {
            // The file name is fixed, so each download replaces the previous picture.
            string profilePicFilePath = Path.Combine(folderPath, ApplicationConstants.ZALMEREX_LOCAL_PROFILE_PIC_FILE_NAME);
            ResponseDTO<bool> response = await DownloadFile(profilePicUrl, profilePicFilePath);
            // The preferences change only after the file has been written, so a failed download
            // keeps the old path and URL.
            if (response != null && response.Data)
            {
                _data.SetLoggedInUserProfilePicFilePathInPreference(profilePicFilePath);
                _data.SetLoggedInUserProfilePicURLInPreference(ApplicationUtility.GetProfilePicURLWithoutAWSToken(profilePicUrl));
            }
            else if (response != null && (response.Message == ZalmeRexStringResource.ApiCallDownloadFileErrorMsg || response.Message == ZalmeRexStringResource.ApiCallDownloadFileNoDataMsg))
            {
                response.Message = ZalmeRexStringResource.DownloadAndSaveProfilePicErrorMsg;
            }
            return response;
        }

        /// <summary>
        /// The coordinates of an address, or null when they cannot be found
        /// </summary>
        public async Task<Xamarin.Essentials.Location> GetCoordinatesFromLocationAddress(string address, CancellationToken token)
        {
            // A blank address or no connectivity returns null without any request.
            if (string.IsNullOrWhiteSpace(address) || !ApplicationUtility.IsNetworkConnectivityAvailable())
            {
                return null;
            }

            try
            {
                // The token is applied through WaitAsync. Any exception, cancellation included,
                // yields null instead of propagating.
                return await _data.GetCoordinatesFromLocationAddress(address).WaitAsync(token);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private string GetAbsoluteURL(string url)
        {
            // Empty and absolute URLs come back unchanged. For a base URL ending "/api/" and url
            // "/files/a.png", the trims leave exactly one slash, giving ".../api/files/a.png".
            if (string.IsNullOrEmpty(url) || Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                return url;
            }
            string baseURL = string.IsNullOrEmpty(GetApiBaseURL()) ? ApplicationConstants.ServerUrl : GetApiBaseURL();
            return baseURL.TrimEnd('/') + "/" + url.TrimStart('/');
        }

        private static void WriteFile(string filePath, byte[] fileBytes)
        {
            // A bare file name has no directory part, so nothing is created. CreateDirectory does
            // nothing when the folder already exists.
            string folderPath = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            File.WriteAllBytes(filePath, fileBytes);
        }

        #endregion
    }
}
