/*
 * Serves the customer shipping-order screens: async methods send a ShippingOrderModel or a lookup
 * to the server and wrap each outcome in a ResponseDTO, and synchronous helpers merge those
 * replies into the model, check what the user entered and decide which controls show. Each API
 * method checks connectivity, reads the auth token, usually picks an import or export endpoint
 * from the shipment mode, and passes exceptions from the call to HandleError with an
 * operation-specific message. The Handle...Response helpers take the model by ref and may replace
 * it, so callers must keep the reference they get back. Visibility and validation rules branch on
 * culture code, carrier name and content type, and several helpers write flags into
 * PackageShipmentDetail that later helpers read. So call order matters: custom-value visibility
 * must be set before custom values are split or the cover is checked.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ZalmeRex.Constants;
using ZalmeRex.Data;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Common.AddlShipmentDetail;
using ZalmeRex.Model.Common.CustomerDetail;
using ZalmeRex.Model.Common.QuoteDetail;
using ZalmeRex.Model.Common.ShippingDetail;
using ZalmeRex.Model.Customer;
using ZalmeRex.Model.Customer.Recipient;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.Customer.ShippingOrder;
using ZalmeRex.Model.Customer.ShippingOrder.ShippingOrderModel;
using ZalmeRex.Model.Enums;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Model.Utility;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;

#endregion

namespace ZalmeRex.ViewModels
{
    //Export
    public class CustomerExportViewModel : BaseViewModel
    {
        #region Private variables

        /// <summary>
        /// Data access passed in by the constructor; every API method asks it for an API client
        /// bound to the base URL, so this view model keeps no client of its own between calls.
        /// </summary>
        private IData _data;

        #endregion

        #region Constructors

        /// <summary>
        /// Keeps the IData both here and in the base class; the API methods below reach it through
        /// this field.
        /// </summary>
        public CustomerExportViewModel(IData data) : base(data)
        {
            _data = data;
        }

        #endregion

        #region Api calls

        /// <summary>
        /// Loads the saved shipping order, sending import orders to the import endpoint and all
        /// other modes to the customer endpoint. Any exception from the call goes to HandleError
        /// with the load-order message and the still-empty response.
        /// </summary>
        public async Task<ResponseDTO<ShippingOrderModel>> LoadCustomerShippingOrderApiCall(ShippingOrderModel request, CancellationToken token)
        {
            var response = new ResponseDTO<ShippingOrderModel>();
            try
            {
                // Connectivity is checked before the token is read, so an offline call returns the
                // prepared no-internet response without touching preferences or the server.
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }
                // The token comes from stored preferences and goes with each call; the
                // cancellation token is handed on to the client so the caller can abandon the
                // request.
                string authToken = await GetAuthTokenFromPreference();
                // The mode is read from request.shippingDetail, so the request must carry one;
                // CreateLoadCustomerShippingOrderApiCallRequest ensures that by defaulting to an
                // export detail.
                response = request.shippingDetail.ShipmentMode == GlobalTypes.ShipmentMode.Import
                    ? await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).LoadImportShippingOrder(request, authToken, token)
                    : await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).LoadCustomerShippingOrder(request, authToken, token);
            }
            catch (Exception exception)
            {
                response = HandleError(exception, ZalmeRexStringResource.ApiCallLoadCustomerShippingOrderErrorMsg, response);
            }
            return response;
        }

        /// <summary>
        /// Sends the order on from the first shipment step. Export replies come back as a
        /// ResponseDTO and are returned as they are; import replies are wrapped one level deeper,
        /// and the branch below unwraps them into the same shape, so callers handle both modes
        /// alike.
        /// </summary>
        public async Task<ResponseDTO<ShipmentOnContinueResDTO>> OnContinueApiCall(ShippingOrderModel request, CancellationToken token)
        {
            var response = new ResponseDTO<ShipmentOnContinueResDTO>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }
                string authToken = await GetAuthTokenFromPreference();
                string apiBaseUrl = GetApiBaseURL();
                if (request.shippingDetail.ShipmentMode == GlobalTypes.ShipmentMode.Import)
                {
                    var shipmentImportOnContinueResDTO = await _data.GetZalmeRexRefitAPIInstance(apiBaseUrl).OnContinueImportShippingOrder(request, authToken, token);
                    // Import outcomes: a flagged error gives Failure with the server's error text,
                    // or the generic import message when that text is empty; data without an error
                    // gives Success with the inner payload; anything else, such as a null reply or
                    // null inner data, gives NoDataFound. For example Data.IsError false with
                    // Data.Data null ends in the last case.
                    if (shipmentImportOnContinueResDTO != null && shipmentImportOnContinueResDTO.Data != null && shipmentImportOnContinueResDTO.Data.IsError)
                    {
                        response.IsSuccess = false;
                        response.Message = !string.IsNullOrEmpty(shipmentImportOnContinueResDTO.Data.Error) ? shipmentImportOnContinueResDTO.Data.Error : ZalmeRexStringResource.ApiCallImportOnContinueOrderErrorMsg;
                        response.Data = null;
                        response.Status = ResponseStatusEnum.Failure;
                    }
                    else if (shipmentImportOnContinueResDTO != null && shipmentImportOnContinueResDTO.Data != null && !shipmentImportOnContinueResDTO.Data.IsError && shipmentImportOnContinueResDTO.Data.Data != null)
                    {
                        response.IsSuccess = true;
                        response.Data = shipmentImportOnContinueResDTO.Data.Data;
                        response.Status = ResponseStatusEnum.Success;
                    }
                    else
                    {
                        response.IsSuccess = false;
                        response.Data = null;
                        response.Status = ResponseStatusEnum.NoDataFound;
                        response.Message = ZalmeRexStringResource.ApiCallImportOnContinueOrderErrorMsg;
                    }
                }
                else
                {
                    response = await _data.GetZalmeRexRefitAPIInstance(apiBaseUrl).OnContinue(request, authToken, token);
                }
            }
            catch (Exception exception)
            {
                // The error message follows the same mode test as the call, so an import failure
                // reads differently from an export one.
                var shippingStr = request.shippingDetail.ShipmentMode.Equals(GlobalTypes.ShipmentMode.Import) ? ZalmeRexStringResource.ApiCallImportOnContinueOrderErrorMsg : ZalmeRexStringResource.ApiCallExportOnContinueOrderErrorMsg;
                response = HandleError(exception, shippingStr, response);
            }
            return response;
        }

        /// <summary>
        /// Fetches the address book through the shared pattern: connectivity check, token, one
        /// call, and HandleError on any exception. There is no import branch here.
        /// </summary>
        public async Task<ResponseDTO<AddressBookData>> GetAddressesApiCall(AddressBookData request, CancellationToken token)
        {
            var response = new ResponseDTO<AddressBookData>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }
                string authToken = await GetAuthTokenFromPreference();
                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).GetAddresses(request, authToken, token);
            }
            catch (Exception exception)
            {
                response = HandleError(exception, ZalmeRexStringResource.ApiCallGetAddressesErrorMsg, response);
            }
            return response;
        }
        /// <summary>
        /// Loads the service types. Unlike the methods that read request.shippingDetail, the mode
        /// comes in as a string and is compared with the decimal text of Import's numeric enum
        /// value.
        /// </summary>
        public async Task<ResponseDTO<FillServiceTypesResDTO>> FillServiceTypesApiCall(ShippingOrderModel request, string shippingOrderType, CancellationToken token)
        {
            var response = new ResponseDTO<FillServiceTypesResDTO>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }
                string authToken = await GetAuthTokenFromPreference();
                // A null or empty shippingOrderType, and any text other than that exact number,
                // goes to the export endpoint.
                response = !string.IsNullOrEmpty(shippingOrderType) && shippingOrderType.Equals(((int)GlobalTypes.ShipmentMode.Import).ToString())
                    ? await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).FillServiceTypeImportShippingOrder(request, authToken, token)
                    : await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).FillServiceType(request, authToken, token);
            }
            catch (Exception exception)
            {
                response = HandleError(exception, ZalmeRexStringResource.ApiCallFillServiceTypesErrorMsg, response);
            }
            return response;
        }

        /// <summary>
        /// Same routing as FillServiceTypesApiCall, for package types: only a shippingOrderType
        /// equal to Import's numeric value as text reaches the import endpoint.
        /// </summary>
        public async Task<ResponseDTO<FillPackageTypesResDTO>> FillPackageTypeApiCall(ShippingOrderModel request, string shippingOrderType, CancellationToken token)
        {
            var response = new ResponseDTO<FillPackageTypesResDTO>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }
                string authToken = await GetAuthTokenFromPreference();
                response = !string.IsNullOrEmpty(shippingOrderType) && shippingOrderType.Equals(((int)GlobalTypes.ShipmentMode.Import).ToString())
                    ? await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).FillPackageTypeImportShippingOrder(request, authToken, token)
                    : await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).FillPackageType(request, authToken, token);
            }
            catch (Exception exception)
            {
                response = HandleError(exception, ZalmeRexStringResource.ApiCallFillPackageTypeErrorMsg, response);
            }
            return response;
        }

        /// <summary>
        /// Fetches billing details, routing on request.shippingDetail.ShipmentMode;
        /// HandleGetBillingDetailApiCallResponse later stores the result in
        /// shippingOrder.BillingDetails.
        /// </summary>
        public async Task<ResponseDTO<BillingDetailsResDTO>> GetBillingDetailApiCall(ShippingOrderModel request, CancellationToken token)
        {
            var response = new ResponseDTO<BillingDetailsResDTO>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }
                string authToken = await GetAuthTokenFromPreference();
                response = request.shippingDetail.ShipmentMode == GlobalTypes.ShipmentMode.Import
                    ? await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).GetBillingDetailImportShippingOrder(request, authToken, token)
                    : await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).GetBillingDetail(request, authToken, token);
            }
            catch (Exception exception)
            {
                response = HandleError(exception, ZalmeRexStringResource.ApiCallGetBillingDetailErrorMsg, response);
            }
            return response;
        }
        /// <summary>
        /// Books an account shipment, choosing the import or export endpoint from the order's
        /// shipment mode; failures carry the account-shipment error message.
        /// </summary>
        public async Task<ResponseDTO<DoAccountShipmentResDTO>> DoAccountShipmentApiCall(ShippingOrderModel request, CancellationToken token)
        {
            var response = new ResponseDTO<DoAccountShipmentResDTO>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }
                string authToken = await GetAuthTokenFromPreference();
                response = (request.shippingDetail.ShipmentMode == GlobalTypes.ShipmentMode.Import)
                    ? await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).DoAccountShipmentImportShippingOrder(request, authToken, token)
                    : await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).DoAccountShipment(request, authToken, token);
            }
            catch (Exception exception)
            {
                response = HandleError(exception, ZalmeRexStringResource.ApiCallDoAccountShipmentErrorMsg, response);
            }
            return response;
        }

        /// <summary>
        /// Books a shipment from a DoShipmentInputModel rather than the whole order, so there is no
        /// mode check and one endpoint serves every mode.
        /// </summary>
        public async Task<ResponseDTO<DoShipmentOutputModel>> DoShipmentApiCall(DoShipmentInputModel request, CancellationToken token)
        {
            var response = new ResponseDTO<DoShipmentOutputModel>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }
                string authToken = await GetAuthTokenFromPreference();
                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).DoShipment(request, authToken, token);
            }
            catch (Exception exception)
            {
                response = HandleError(exception, ZalmeRexStringResource.ApiCallDoShipmentErrorMsg, response);
            }
            return response;
        }

        /// <summary>
        /// Fetches the additional-shipment details. For export the server's ResponseDTO is returned
        /// as it is; for import the reply is copied field by field into a fresh
        /// AdditionalShipmentDetailsResDTO, so only AdditionalShipment, DeliveryCountryCode,
        /// ServiceName and WeightUnit reach the caller.
        /// </summary>
        public async Task<ResponseDTO<AdditionalShipmentDetailsResDTO>> GetAdditionalShipmentDetailApiCall(ShippingOrderModel request, CancellationToken token)
        {
            var response = new ResponseDTO<AdditionalShipmentDetailsResDTO>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }
                string authToken = await GetAuthTokenFromPreference();
                if (request.shippingDetail.ShipmentMode == GlobalTypes.ShipmentMode.Import)
                {
                    var resDTO = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).GetAdditionalShipmentDetailImportShippingOrder(request, authToken, token);
                    // A null import reply becomes a Failure carrying the additional-details error
                    // message, with IsSuccess false and Data left null.
                    response.Status = resDTO != null ? resDTO.Status : ResponseStatusEnum.Failure;
                    response.Message = resDTO != null ? resDTO.Message : ZalmeRexStringResource.ApiCallGetAdditionalShipmentDetailErrorMsg;
                    response.IsSuccess = resDTO != null ? resDTO.IsSuccess : false;
                    // Data is built only when the reply has a payload; a reply with a status but
                    // no data keeps the server's status and message with a null Data, which
                    // HandleGetAdditionalShipmentDetailApiCallResponse then ignores.
                    if (resDTO != null && resDTO.Data != null)
                    {
                        response.Data = new AdditionalShipmentDetailsResDTO();
                        response.Data.AdditionalShipment = resDTO.Data.AdditionalShipment;
                        response.Data.DeliveryCountryCode = resDTO.Data.DeliveryCountryCode;
                        response.Data.ServiceName = resDTO.Data.ServiceName;
                        response.Data.WeightUnit = resDTO.Data.WeightUnit;
                    }
                }
                else
                {
                    response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).GetAdditionalShipmentDetail(request, authToken, token);
                }
            }
            catch (Exception exception)
            {
                response = HandleError(exception, ZalmeRexStringResource.ApiCallGetAdditionalShipmentDetailErrorMsg, response);
            }
            return response;
        }

        /// <summary>
        /// Moves on from the additional-details step. This endpoint yields raw HTTP content, so the
        /// body is read as a string and deserialised with Json.NET into the ResponseDTO; malformed
        /// JSON throws and lands in HandleError.
        /// </summary>
        public async Task<ResponseDTO<NextFromAddlShipmentDetailResDTO>> NextFromAddlShipmentDetailApiCall(ShippingOrderModel request, CancellationToken token)
        {
            var response = new ResponseDTO<NextFromAddlShipmentDetailResDTO>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }
                string authToken = await GetAuthTokenFromPreference();
                var httpResponse = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).NextFromAddlShipmentDetail(request, authToken, token);
                // ConfigureAwait(false) lets the rest of this method resume off the caller's
                // context; only deserialisation and the return follow.
                string stringResponse = await httpResponse.ReadAsStringAsync().ConfigureAwait(false);
                // A body holding the JSON literal null deserialises to a null response, which is
                // returned as it is; the matching Handle method treats that as nothing to merge.
                response = JsonConvert.DeserializeObject<ResponseDTO<NextFromAddlShipmentDetailResDTO>>(stringResponse);
            }
            catch (Exception exception)
            {
                response = HandleError(exception, ZalmeRexStringResource.ApiCallNextFromAddlShipmentDetailErrorMsg, response);
            }
            return response;
        }
        /// <summary>
        /// Import counterpart of NextFromAddlShipmentDetailApiCall: the same raw-body read and
        /// Json.NET deserialisation, into the import reply type whose payload also carries
        /// AddlShipmentDetail. Errors reuse the export message.
        /// </summary>
        public async Task<ResponseDTO<NextFromAddlShipmentDetailImportResDTO>> NextFromAddlShipmentDetailImportsApiCall(ShippingOrderModel request, CancellationToken token)
        {
            var response = new ResponseDTO<NextFromAddlShipmentDetailImportResDTO>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }
                string authToken = await GetAuthTokenFromPreference();
                var httpResponse = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).NextFromAddlShipmentDetailImportShippingOrder(request, authToken, token);
                string stringResponse = await httpResponse.ReadAsStringAsync().ConfigureAwait(false);
                response = JsonConvert.DeserializeObject<ResponseDTO<NextFromAddlShipmentDetailImportResDTO>>(stringResponse);
            }
            catch (Exception exception)
            {
                response = HandleError(exception, ZalmeRexStringResource.ApiCallNextFromAddlShipmentDetailErrorMsg, response);
            }
            return response;
        }

        /// <summary>
        /// Pages and searches saved addresses for the address grid. skip, pageSize, sort, searchBy
        /// and searchText go to the server unchanged, with the order type and the two flags that
        /// default to false. A reply with data is returned at once, a reply without data is marked
        /// NoDataFound with the no-addresses message, and a null reply is returned as null.
        /// </summary>
        public async Task<ResponseDTO<SearchAddressResDTO>> BindGridApiCall(CancellationToken cancellationToken, short? skip, short? pageSize, string sort,
           short? searchBy, string searchText, int shippingOrderType, bool isDeliveryAddress = false, bool isFillFrom = false)
        {
            var response = new ResponseDTO<SearchAddressResDTO>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }
                string authToken = await GetAuthTokenFromPreference();
                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).BindGrid(skip, pageSize, sort, searchBy, searchText, shippingOrderType, isDeliveryAddress, isFillFrom, authToken, cancellationToken);
                if (response != null && response.Data != null)
                {
                    return response;
                }
                else
                {
                    // Only a non-null reply can be marked; its status is overwritten even when the
                    // server reported a failure.
                    if (response != null)
                    {
                        response.Status = ResponseStatusEnum.NoDataFound;
                        response.Message = ZalmeRexStringResource.ApiCallGetAddressesNoDataMsg;
                    }
                }
            }
            catch (Exception exception)
            {
                response = HandleError(exception, ZalmeRexStringResource.ApiCallGetAddressesErrorMsg, response);
            }
            return response;
        }


        /// <summary>
        /// Fetches one recipient by id with the same reply handling as BindGridApiCall: data is
        /// returned as sent, a non-null reply without data becomes NoDataFound with the recipient
        /// message, and null stays null.
        /// </summary>
        public async Task<ResponseDTO<RecipientDetailsGetResDTO>> GetRecipientDetailsApiCall(int id, CancellationToken cancellationToken)
        {
            var response = new ResponseDTO<RecipientDetailsGetResDTO>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }
                string authToken = await GetAuthTokenFromPreference();
                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).GetRecipientDetailsApiCAll(id, authToken, cancellationToken);
                if (response != null && response.Data != null)
                {
                    return response;
                }
                else
                {
                    if (response != null)
                    {
                        response.Status = ResponseStatusEnum.NoDataFound;
                        response.Message = ZalmeRexStringResource.ApiCallGetRecipientDetailsNoDataMsg;
                    }
                }
            }
            catch (Exception exception)
            {
                response = HandleError(exception, ZalmeRexStringResource.ApiCallGetRecipientDetailsErrorMsg, response);
            }
            return response;
        }

        /// <summary>
        /// Fetches the label for a tracking id; the reply counts as found only when Data.FilePath
        /// is non-empty.
        /// </summary>
        public async Task<ResponseDTO<PrintViewLabelOutputModel>> PrintViewLabelApiCall(int trackingId, CancellationToken token)
        {
            var response = new ResponseDTO<PrintViewLabelOutputModel>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }
                string authToken = await GetAuthTokenFromPreference();
                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).PrintViewLabelApiCall(trackingId, authToken, token);
                if (response != null && response.Data != null && !string.IsNullOrEmpty(response.Data.FilePath))
                {
                    return response;
                }
                else
                {
                    // Only a reply the server marked SUCCESS is changed to NoDataFound when the
                    // file path is missing; other replies keep the server's status and message.
                    // For example SUCCESS with FilePath "" becomes NoDataFound, while Failure with
                    // no data stays Failure.
                    if (response != null && response.Status == ResponseStatusEnum.SUCCESS)
                    {
                        response.Status = ResponseStatusEnum.NoDataFound;
                        response.Message = ZalmeRexStringResource.ApiCallViewLabelNoDataMsg;
                    }
                }
            }
            catch (Exception exception)
            {
                response = HandleError(exception, ZalmeRexStringResource.ApiCallViewLabelErrorMsg, response);
            }
            return response;
        }

        /// <summary>
        /// The terms of the enhanced cover in the logged-in user's country
        /// </summary>
        public async Task<ResponseDTO<string>> GetWOEnhanceTermsUrlApiCall(CancellationToken token)
        {
            // Builds the country-specific service name from the enhanced-cover constant and the
            // stored country code, then leaves the lookup to the shared terms-URL call; the two
            // methods below differ only in the constant.
            return await GetTermsUrlApiCall(GetCountryTermsServiceName(ApplicationConstants.TERMS_SERVICE_ENHANCED_COVER, GetCountryCodeFromPreference()), token);
        }

        /// <summary>
        /// The terms of the all risk cargo insurance in the logged-in user's country
        /// </summary>
        public async Task<ResponseDTO<string>> GetWOAllCargoTermsUrlApiCall(CancellationToken token)
        {
            return await GetTermsUrlApiCall(GetCountryTermsServiceName(ApplicationConstants.TERMS_SERVICE_ALL_RISK_CARGO, GetCountryCodeFromPreference()), token);
        }

        /// <summary>
        /// The terms of the insurance in the logged-in user's country
        /// </summary>
        public async Task<ResponseDTO<string>> GetWOInsuranceTermsUrlApiCall(CancellationToken token)
        {
            return await GetTermsUrlApiCall(GetCountryTermsServiceName(ApplicationConstants.TERMS_SERVICE_INSURANCE, GetCountryCodeFromPreference()), token);
        }

        #endregion

        /// <summary>
        /// The shipping order to load: the model as it is, with the logged-in customer and, when it has none, the shipping detail of an export
        /// </summary>
        public ShippingOrderModel CreateLoadCustomerShippingOrderApiCallRequest(ShippingOrderModel shippingOrderModel)
        {
            // A null model is replaced by a new one, so the returned object, not the argument, is
            // the request to send.
            if (shippingOrderModel == null)
            {
                shippingOrderModel = new ShippingOrderModel();
            }
            if (shippingOrderModel.shippingDetail == null)
            {
                shippingOrderModel.shippingDetail = new ShippingDetail { ShipmentMode = GlobalTypes.ShipmentMode.Export };
            }
            // A customerId of zero or below counts as unset and takes the logged-in user's id; a
            // positive one is kept, e.g. 57 stays 57 while 0 becomes the stored id.
            if (shippingOrderModel.customerId <= 0)
            {
                shippingOrderModel.customerId = GetLoggedInUserIDFromPreference();
            }
            return shippingOrderModel;
        }

        /// <summary>
        /// Merges a loaded order into the caller's model. For each of quoteDetail,
        /// addlShipmentDetail, objBillingDetail and shippingOrder, whichever side has the part
        /// fills the side lacking it; when both have it the server's copy wins, because the model
        /// is then replaced by response.Data. A null response or null data leaves the model
        /// untouched.
        /// </summary>
        public void HandleLoadCustomerShippingOrderApiCallResponse(ResponseDTO<ShippingOrderModel> response, ref ShippingOrderModel shippingOrderModel)
        {
            #region

            if (response == null || (response != null && response.Data == null))
            {
                return;
            }

            if (shippingOrderModel == null)
            {
                shippingOrderModel = new ShippingOrderModel();
            }

            // Copying the local part into the reply is what keeps it, since the reply object
            // becomes the model below. For example a local quoteDetail survives a reply without
            // one, while a reply with its own quoteDetail replaces the local one.
            if (shippingOrderModel.quoteDetail != null && response.Data.quoteDetail == null)
            {
                response.Data.quoteDetail = shippingOrderModel.quoteDetail;
            }
            else if (shippingOrderModel.quoteDetail == null && response.Data.quoteDetail != null)
            {
                shippingOrderModel.quoteDetail = response.Data.quoteDetail;
            }

            if (shippingOrderModel.addlShipmentDetail != null && response.Data.addlShipmentDetail == null)
            {
                response.Data.addlShipmentDetail = shippingOrderModel.addlShipmentDetail;
            }
            else if (shippingOrderModel.addlShipmentDetail == null && response.Data.addlShipmentDetail != null)
            {
                shippingOrderModel.addlShipmentDetail = response.Data.addlShipmentDetail;
            }

            if (shippingOrderModel.objBillingDetail != null && response.Data.objBillingDetail == null)
            {
                response.Data.objBillingDetail = shippingOrderModel.objBillingDetail;
            }
            else if (shippingOrderModel.objBillingDetail == null && response.Data.objBillingDetail != null)
            {
                shippingOrderModel.objBillingDetail = response.Data.objBillingDetail;
            }

            if (shippingOrderModel.shippingOrder != null && response.Data.shippingOrder == null)
            {
                response.Data.shippingOrder = shippingOrderModel.shippingOrder;
            }
            else if (shippingOrderModel.shippingOrder == null && response.Data.shippingOrder != null)
            {
                shippingOrderModel.shippingOrder = response.Data.shippingOrder;
            }

            // response.Data is known to be non-null here, so the caller's reference now points at
            // the server object.
            shippingOrderModel = response.Data != null ? response.Data : shippingOrderModel;

            // Runs on the merged model: when its collection address has country, city and postcode
            // and differs from customerDetail in country, state, postcode or city,
            // FillCustomerDetails is called.
            ManageShipmentCustomerAddressDetails(ref shippingOrderModel);

            #endregion
        }

        /// <summary>
        /// Rebuilds the model and the quote from a continue reply. Both ref arguments are replaced
        /// with new objects before the response is looked at, so the caller's earlier model and
        /// quote are discarded even when the reply is empty.
        /// </summary>
        public void HandleShipmentOnContinueApiCallResponse(ResponseDTO<ShipmentOnContinueResDTO> response, ref ShippingOrderModel shippingOrderModel, ref ShippingQuoteDTO shippingQuoteDTO)
        {
            #region

            shippingOrderModel = new ShippingOrderModel();
            shippingQuoteDTO = new ShippingQuoteDTO();

            if (response == null || (response != null && response.Data == null))
            {
                return;
            }
            if (shippingOrderModel == null)
            {
                shippingOrderModel = new ShippingOrderModel();
            }

            if (shippingQuoteDTO == null)
            {
                shippingQuoteDTO = new ShippingQuoteDTO();
            }

            // Each part of the order is taken from the reply by reference; objBillingDetail is not
            // among them, so the new model starts without one until the step below.
            shippingOrderModel.ResponseRedirectPageCode = response.Data.ResponseRedirectPageCode;
            shippingOrderModel.customerDetail = response.Data.customerDetail;
            shippingOrderModel.importCollectionDetail = response.Data.importCollectionDetail;
            shippingOrderModel.shippingDetail = response.Data.shippingDetail;
            shippingOrderModel.quoteDetail = response.Data.quoteDetail;
            shippingOrderModel.addlShipmentDetail = response.Data.addlShipmentDetail;
            shippingOrderModel.fillShippingOrderCustomValue = response.Data.fillShippingOrderCustomValue;
            shippingOrderModel.objimportTrackings = response.Data.objimportTrackings;
            shippingOrderModel.shippingOrder = response.Data.shippingOrder;
            shippingOrderModel.recipientDetail = response.Data.recipientDetail;
            shippingOrderModel.isCommercialInvoiceNotRequired = response.Data.isCommercialInvoiceNotRequired;
            shippingOrderModel.eeiFilingHistory = response.Data.eeiFilingHistory;

            // A quote without billing details gets an empty BillingDetailDTO, so later steps
            // reading objBillingDetail find an object.
            if (shippingOrderModel.quoteDetail != null && shippingOrderModel.objBillingDetail == null)
            {
                shippingOrderModel.objBillingDetail = new BillingDetailDTO();
            }

            // Only these five quote fields are copied; without a shippingQuoteDTO in the reply the
            // caller receives an empty quote.
            if (response.Data.shippingQuoteDTO != null)
            {
                shippingQuoteDTO.Dimension = response.Data.shippingQuoteDTO.Dimension;
                shippingQuoteDTO.DimWeight = response.Data.shippingQuoteDTO.DimWeight;
                shippingQuoteDTO.Quotation = response.Data.shippingQuoteDTO.Quotation;
                shippingQuoteDTO.MultiPieces = response.Data.shippingQuoteDTO.MultiPieces;
                shippingQuoteDTO.TotalWeight = response.Data.shippingQuoteDTO.TotalWeight;

            }
            #endregion
        }

        /// <summary>
        /// Takes only the AdditionalShipment part of the reply into the model; every other part
        /// stays as it was, and a null reply or null data changes nothing.
        /// </summary>
        public void HandleGetAdditionalShipmentDetailApiCallResponse(ResponseDTO<AdditionalShipmentDetailsResDTO> response, ref ShippingOrderModel shippingOrderModel)
        {
            #region

            if (response == null || (response != null && response.Data == null))
            {
                return;
            }

            if (shippingOrderModel == null)
            {
                shippingOrderModel = new ShippingOrderModel();
            }

            //Set values which are required
            shippingOrderModel.additionalShipment = response.Data.AdditionalShipment;

            #endregion
        }

        /// <summary>
        /// Stores the additional shipment and the shipment output from the next-step reply; other
        /// parts of the model are left alone.
        /// </summary>
        public void HandleNextFromAddlShipmentDetailsApiCallResponse(ResponseDTO<NextFromAddlShipmentDetailResDTO> response, ref ShippingOrderModel shippingOrderModel)
        {
            #region

            if (response == null || (response != null && response.Data == null))
            {
                return;
            }
            if (shippingOrderModel == null)
            {
                shippingOrderModel = new ShippingOrderModel();
            }

            //Set values which are required
            shippingOrderModel.additionalShipment = response.Data.AdditionalShipment;
            shippingOrderModel.shipmentOutputModel = response.Data.ShipmentOutput;

            #endregion
        }
        /// <summary>
        /// Merges the import next-step reply. When local and server rows line up one to one, each
        /// local LineTotal is copied onto the server row with the same index before the server rows
        /// replace the local ones, so totals typed on the device survive. For example local totals
        /// "10" and "5.5" against two server rows end on the server rows; against three server rows
        /// nothing is copied and the server totals stay.
        /// </summary>
        public void HandleNextFromAddlShipmentDetailsImportApiCallResponse(ResponseDTO<NextFromAddlShipmentDetailImportResDTO> response, ref ShippingOrderModel shippingOrderModel)
        {
            #region

            if (response == null || (response != null && response.Data == null))
            {
                return;
            }
            if (shippingOrderModel == null)
            {
                shippingOrderModel = new ShippingOrderModel();
            }
            //Set values which are required
            if (shippingOrderModel.additionalShipment != null && response.Data.AdditionalShipment != null && shippingOrderModel.additionalShipment.AdditionalPackageDescription != null
                && response.Data.AdditionalShipment.AdditionalPackageDescription != null && shippingOrderModel.additionalShipment.AdditionalPackageDescription.Count == response.Data.AdditionalShipment.AdditionalPackageDescription.Count)
            {
                for (int i = 0; i < shippingOrderModel.additionalShipment.AdditionalPackageDescription.Count; i++)
                {
                    // A null row on either side is skipped and keeps the server's value.
                    if (response.Data.AdditionalShipment.AdditionalPackageDescription[i] != null && shippingOrderModel.additionalShipment.AdditionalPackageDescription[i] != null)
                    {
                        response.Data.AdditionalShipment.AdditionalPackageDescription[i].LineTotal = shippingOrderModel.additionalShipment.AdditionalPackageDescription[i].LineTotal;
                    }
                }
            }
            shippingOrderModel.additionalShipment = response.Data.AdditionalShipment;
            shippingOrderModel.addlShipmentDetail = response.Data.AddlShipmentDetail;

            #endregion
        }

        /// <summary>
        /// Stores the redirect page code and billing detail from the reply. The billing detail goes
        /// into shippingOrder.BillingDetails, so the model must already have a shippingOrder.
        /// </summary>
        public void HandleGetBillingDetailApiCallResponse(ResponseDTO<BillingDetailsResDTO> response, ref ShippingOrderModel shippingOrderModel)
        {
            #region

            if (response == null || (response != null && response.Data == null))
            {
                return;
            }
            if (shippingOrderModel == null)
            {
                shippingOrderModel = new ShippingOrderModel();
            }
            shippingOrderModel.ResponseRedirectPageCode = response.Data.ResponseRedirectPageCode;
            shippingOrderModel.shippingOrder.BillingDetails = response.Data.BillingDetail;

            #endregion
        }

        /// <summary>
        /// Builds the summary "&lt;pieces&gt; &lt;unit text&gt; &lt;cbm&gt; CBM, &lt;weight&gt;
        /// &lt;weight unit&gt;" for the package list. Each visible measure is multiplied by the
        /// package quantity and summed, and hidden measures stay 0. Any exception, from a missing
        /// part of the model or from double.Parse on text that is not a number, is written to debug
        /// output and yields an empty string.
        /// </summary>
        public string CalculateShipmentTotal(ShippingOrderModel shippingOrderModel)
        {
            #region
            try
            {
                int nop = 0;
                double totalWeight = 0, totalLength = 0, totalWidth = 0, totalHeight = 0;
                // Example with weight visible: packages {quantity 2, weight "1.5"} and {quantity
                // 1, weight "4"} give totalWeight 2×1.5 + 1×4 = 7 and nop 3. An empty text counts
                // as 0 instead of failing.
                foreach (PackageDetailDTO packageDetail in shippingOrderModel.shippingOrder.PackageShipmentDetail.PackageDetail)
                {
                    var quantity = packageDetail.Quantity;
                    if (shippingOrderModel.shippingOrder.PackageShipmentDetail.IsVisibleWeight)
                    {
                        // double.Parse follows the current culture, so "1,5" and "1.5" may read
                        // differently depending on the device settings.
                        var weight = string.IsNullOrEmpty(packageDetail.Weight) ? 0d : double.Parse(packageDetail.Weight);
                        weight = weight * quantity;
                        totalWeight = totalWeight + weight;
                    }
                    if (shippingOrderModel.shippingOrder.PackageShipmentDetail.IsVisibleLength)
                    {
                        var length = string.IsNullOrEmpty(packageDetail.Length) ? 0d : double.Parse(packageDetail.Length);
                        length = length * quantity;
                        totalLength = totalLength + length;
                    }
                    if (shippingOrderModel.shippingOrder.PackageShipmentDetail.IsVisibleWidth)
                    {
                        var width = string.IsNullOrEmpty(packageDetail.Width) ? 0d : double.Parse(packageDetail.Width);
                        width = width * quantity;
                        totalWidth = totalWidth + width;
                    }
                    if (shippingOrderModel.shippingOrder.PackageShipmentDetail.IsVisibleHeight)
                    {
                        var height = string.IsNullOrEmpty(packageDetail.Height) ? 0d : double.Parse(packageDetail.Height);
                        height = height * quantity;
                        totalHeight = totalHeight + height;
                    }
                    // nop counts pieces, not package lines, and grows by the quantity even when no
                    // measure is visible.
                    nop += quantity;
                }
                var sbDimUnit = shippingOrderModel.shippingOrder.PackageShipmentDetail.DimensionUnit.ToString();
                var sbWtUnit = shippingOrderModel.shippingOrder.PackageShipmentDetail.WeightUnit.ToString();

                // Length, width and height are brought to centimetres before the volume is worked
                // out; any other dimension unit is passed on as it is. Weight is not converted
                // here and is shown in its own unit.
                if (sbDimUnit.Equals(GlobalTypes.DimensionUnits.Inches.ToString()))
                {
                    totalLength = ApplicationUtility.ConvertInchToCentimeter(totalLength);
                    totalWidth = ApplicationUtility.ConvertInchToCentimeter(totalWidth);
                    totalHeight = ApplicationUtility.ConvertInchToCentimeter(totalHeight);
                }

                var totalCBM = ApplicationUtility.CalculateCBM(totalLength, totalWidth, totalHeight);
                // The totals use default double formatting, so 7 prints as 7 and 7.25 as 7.25
                // under an English culture.
                return (nop + " " + ZalmeRexStringResource.UnitText.ToLower() + " " + totalCBM + " CBM, " + totalWeight + " " + sbWtUnit);
            }
            catch (Exception exception)
            {
                Debug.WriteLine("Exception while CalculateShipmentTotal String " + exception.Message);
            }
            return "";
            #endregion
        }

        /// <summary>
        /// Copies the customer detail into the order's collection address. shippingOrder and
        /// CollectionAddress are created first, so after this call they exist even when
        /// customerDetail is null and nothing is copied.
        /// </summary>
        public void FillShipmentCollectionAddressDetails(ref ShippingOrderModel shippingOrderModel)
        {
            #region

            if (shippingOrderModel == null)
            {
                return;
            }
            if (shippingOrderModel.shippingOrder == null)
            {
                shippingOrderModel.shippingOrder = new ShippingOrderDTO();
            }
            if (shippingOrderModel.shippingOrder.CollectionAddress == null)
            {
                shippingOrderModel.shippingOrder.CollectionAddress = new ShippingAddressDTO();
            }
            CustomerDetail colModel = shippingOrderModel.customerDetail;

            if (colModel == null)
            {
                return;
            }
            // Every field is overwritten, empty or not, so a blank value in the detail clears what
            // the address held before.
            shippingOrderModel.shippingOrder.CollectionAddress.Address1 = colModel.C_Address1;
            shippingOrderModel.shippingOrder.CollectionAddress.Address2 = colModel.C_Address2;
            shippingOrderModel.shippingOrder.CollectionAddress.Address3 = colModel.C_Address3;
            shippingOrderModel.shippingOrder.CollectionAddress.Company = colModel.CompanyName;
            shippingOrderModel.shippingOrder.CollectionAddress.ContactName = colModel.Name;
            shippingOrderModel.shippingOrder.CollectionAddress.Email = colModel.EmailAddress1;
            shippingOrderModel.shippingOrder.CollectionAddress.Email = colModel.C_Email;
            shippingOrderModel.shippingOrder.CollectionAddress.Phone = colModel.C_Phone;
            shippingOrderModel.shippingOrder.CollectionAddress.PhoneDialCode = colModel.C_PhoneDialCode;
            shippingOrderModel.shippingOrder.CollectionAddress.StateCode = colModel.C_State;
            shippingOrderModel.shippingOrder.CollectionAddress.CountryName = colModel.C_Country;
            shippingOrderModel.shippingOrder.CollectionAddress.CountryCode = colModel.C_CountryCode;
            shippingOrderModel.shippingOrder.CollectionAddress.City = colModel.C_City;
            shippingOrderModel.shippingOrder.CollectionAddress.PostalCode = colModel.C_PostalCode;

            #endregion
        }

        /// <summary>
        /// Delivery-side twin of FillShipmentCollectionAddressDetails: fills
        /// shippingOrder.DeliveryAddress from recipientDetail, creating the containers first and
        /// overwriting every field.
        /// </summary>
        public void FillShipmentDeliveryAddressDetails(ref ShippingOrderModel shippingOrderModel)
        {
            #region

            if (shippingOrderModel == null)
            {
                return;
            }
            if (shippingOrderModel.shippingOrder == null)
            {
                shippingOrderModel.shippingOrder = new ShippingOrderDTO();
            }
            if (shippingOrderModel.shippingOrder.DeliveryAddress == null)
            {
                shippingOrderModel.shippingOrder.DeliveryAddress = new ShippingAddressDTO();
            }
            CustomerDetail delModel = shippingOrderModel.recipientDetail;

            if (delModel == null)
            {
                return;
            }
            shippingOrderModel.shippingOrder.DeliveryAddress.Address1 = delModel.C_Address1;
            shippingOrderModel.shippingOrder.DeliveryAddress.Address2 = delModel.C_Address2;
            shippingOrderModel.shippingOrder.DeliveryAddress.Address3 = delModel.C_Address3;
            shippingOrderModel.shippingOrder.DeliveryAddress.Company = delModel.CompanyName;
            shippingOrderModel.shippingOrder.DeliveryAddress.ContactName = delModel.Name;
            shippingOrderModel.shippingOrder.DeliveryAddress.Email = delModel.EmailAddress1;
            shippingOrderModel.shippingOrder.DeliveryAddress.Email = delModel.C_Email;
            shippingOrderModel.shippingOrder.DeliveryAddress.Phone = delModel.C_Phone;
            shippingOrderModel.shippingOrder.DeliveryAddress.PhoneDialCode = delModel.C_PhoneDialCode;
            shippingOrderModel.shippingOrder.DeliveryAddress.StateCode = delModel.C_State;
            shippingOrderModel.shippingOrder.DeliveryAddress.CountryName = delModel.C_Country;
            shippingOrderModel.shippingOrder.DeliveryAddress.CountryCode = delModel.C_CountryCode;
            shippingOrderModel.shippingOrder.DeliveryAddress.City = delModel.C_City;
            shippingOrderModel.shippingOrder.DeliveryAddress.PostalCode = delModel.C_PostalCode;

            #endregion
        }

        /// <summary>
        /// Stores both country codes in a new CollectionDeliveryCountryCodeDTO; a missing
        /// shippingOrder or address gives an empty string for that side, so a non-null model always
        /// ends with the DTO set.
        /// </summary>
        public void SetShipmentCollectionDeliveryCountryCode(ref ShippingOrderModel shippingOrderModel)
        {
            #region

            if (shippingOrderModel == null)
            {
                return;
            }
            CollectionDeliveryCountryCodeDTO collectionDeliveryCountry = new CollectionDeliveryCountryCodeDTO();
            collectionDeliveryCountry.CollectionCountryCode = shippingOrderModel.shippingOrder != null && shippingOrderModel.shippingOrder.CollectionAddress != null ? shippingOrderModel.shippingOrder.CollectionAddress.CountryCode : "";
            collectionDeliveryCountry.DeliveryCountryCode = shippingOrderModel.shippingOrder != null && shippingOrderModel.shippingOrder.DeliveryAddress != null ? shippingOrderModel.shippingOrder.DeliveryAddress.CountryCode : "";
            shippingOrderModel.collectionDeliveryCountryCode = collectionDeliveryCountry;

            #endregion
        }

        /// <summary>
        /// Sets which weight and dimension fields the package form shows from the selected package
        /// code. The part after the first '#' picks the case, and "0#0" is skipped, leaving
        /// everything as it is. Each case calls RefreshPackageControl with its flags and content
        /// type, and some cases also keep only the first package line. For example a code ending in
        /// "#3" shows weight only, sets documentation content and cuts four lines down to one.
        /// </summary>
        public void ManageDimentionAndWeightControls(ref ShippingOrderModel shippingOrderModel, string cultureCode, string countryCode)
        {
            #region
            if (!shippingOrderModel.shippingOrder.PackageShipmentDetail.Package.Code.Equals("0#0"))
            {
                PackageShipmentDetailDTO packageShipmentDetail = shippingOrderModel.shippingOrder.PackageShipmentDetail;

                // Split('#')[1] takes only the second segment, so "X#ENV#Y" matches "ENV"; a code
                // without '#' throws here.
                switch (packageShipmentDetail.Package.Code.Split('#')[1])
                {
                    case "2":
                    case "7":
                    case "2c":
                    case "2a":
                    case "2b":
                    case "03":
                    case "04":
                        // Weight only, no length, width or height, non-document content; the
                        // package lines are left as they are.
                        RefreshPackageControl(ref packageShipmentDetail, cultureCode, countryCode, true, true, false, false, false, true, true, GlobalTypes.Contents.NonDocumentation, shippingOrderModel.shippingOrder.DeliveryAddress);
                        break;
                    case "3":
                        RefreshPackageControl(ref packageShipmentDetail, cultureCode, countryCode, true, true, false, false, false, false, true, GlobalTypes.Contents.Documentation, shippingOrderModel.shippingOrder.DeliveryAddress);
                        // This code allows a single package: NoOfPackages becomes 1 and
                        // RemoveRange(1, Count - 1) drops every line after the first, e.g. three
                        // lines lose the last two.
                        if (shippingOrderModel.shippingOrder.PackageShipmentDetail.PackageDetail.Count > 1)
                        {
                            shippingOrderModel.shippingOrder.PackageShipmentDetail.NoOfPackages = 1;
                            shippingOrderModel.shippingOrder.PackageShipmentDetail.PackageDetail.RemoveRange(1, shippingOrderModel.shippingOrder.PackageShipmentDetail.PackageDetail.Count - 1);
                        }
                        break;
                    case "01":
                    case "01T":
                        // These three cultures show all three dimensions for this code, still as
                        // documentation; zh-SG shows weight only and keeps one package; every
                        // other culture shows weight only without trimming.
                        if (cultureCode.Equals("nl-NL") || cultureCode.Equals("nl-BE") || cultureCode.Equals("en-AU"))
                        {
                            RefreshPackageControl(ref packageShipmentDetail, cultureCode, countryCode, true, true, true, true, true, false, true, GlobalTypes.Contents.Documentation, shippingOrderModel.shippingOrder.DeliveryAddress);
                        }
                        else if (cultureCode.Equals("zh-SG"))
                        {
                            RefreshPackageControl(ref packageShipmentDetail, cultureCode, countryCode, true, true, false, false, false, false, true, GlobalTypes.Contents.Documentation, shippingOrderModel.shippingOrder.DeliveryAddress);
                            if (shippingOrderModel.shippingOrder.PackageShipmentDetail.PackageDetail.Count > 1)
                            {
                                shippingOrderModel.shippingOrder.PackageShipmentDetail.NoOfPackages = 1;
                                shippingOrderModel.shippingOrder.PackageShipmentDetail.PackageDetail.RemoveRange(1, shippingOrderModel.shippingOrder.PackageShipmentDetail.PackageDetail.Count - 1);
                            }
                        }
                        else
                        {
                            RefreshPackageControl(ref packageShipmentDetail, cultureCode, countryCode, true, true, false, false, false, false, true, GlobalTypes.Contents.Documentation, shippingOrderModel.shippingOrder.DeliveryAddress);
                        }
                        break;
                    case "ENV":
                    case "SAT":
                        // Weight only with documentation content, and the list is cut to its first
                        // line as for code 3.
                        RefreshPackageControl(ref packageShipmentDetail, cultureCode, countryCode, true, true, false, false, false, false, true, GlobalTypes.Contents.Documentation, shippingOrderModel.shippingOrder.DeliveryAddress);
                        if (shippingOrderModel.shippingOrder.PackageShipmentDetail.PackageDetail.Count > 1)
                        {
                            shippingOrderModel.shippingOrder.PackageShipmentDetail.NoOfPackages = 1;
                            shippingOrderModel.shippingOrder.PackageShipmentDetail.PackageDetail.RemoveRange(1, shippingOrderModel.shippingOrder.PackageShipmentDetail.PackageDetail.Count - 1);
                        }
                        break;
                    case "10":
                    case "02":
                    case "02T":
                    case "Parcel":
                    case "ExpressPak":
                    case "Satchel":
                    case "CTN":
                    case "PAL":
                    case "BAG":
                    case "CT":
                    case "EFP":
                    case "30":
                    case "KG":
                        // Every measure is visible, content is non-documentation and the trailing
                        // true turns on the box-size control.
                        RefreshPackageControl(ref packageShipmentDetail, cultureCode, countryCode, true, true, true, true, true, true, true, GlobalTypes.Contents.NonDocumentation, shippingOrderModel.shippingOrder.DeliveryAddress, true);
                        break;
                    default:
                        // Any code not listed gets every measure and the box size, but with
                        // documentation content.
                        RefreshPackageControl(ref packageShipmentDetail, cultureCode, countryCode, true, true, true, true, true, true, false, GlobalTypes.Contents.Documentation, shippingOrderModel.shippingOrder.DeliveryAddress, true);
                        break;
                }
                // packageShipmentDetail is the object the model already holds, and
                // RefreshPackageControl does not replace it through its ref parameter, so this
                // keeps the same reference.
                shippingOrderModel.shippingOrder.PackageShipmentDetail = packageShipmentDetail;
            }
            #endregion
        }

        /// <summary>
        /// Converts every package's weight and dimensions to the units the culture expects: pounds
        /// and inches under the US culture, kilograms and centimetres otherwise. Values already in
        /// the target unit are left untouched, and an empty list leaves the unit fields unchanged.
        /// </summary>
        public void ManageShipmentPackagingDetailsWeightAndDimentions(ref ShippingOrderModel shippingOrderModel)
        {
            #region

            // The units are captured before the loop because converting the first package rewrites
            // the shared unit fields; without these copies every later package would be treated as
            // already converted. For example three packages in kilograms under the US culture each
            // go through ConvertToPound, and WeightUnit ends as Pounds.
            var originalWeightUnit = shippingOrderModel.shippingOrder.PackageShipmentDetail.WeightUnit;
            var originalDimensionUnit = shippingOrderModel.shippingOrder.PackageShipmentDetail.DimensionUnit;
            foreach (var packageDetail in shippingOrderModel.shippingOrder.PackageShipmentDetail.PackageDetail)
            {
                if (IsUnitedStatesOfAmericaCultureSet())
                {
                    if (!originalWeightUnit.ToString().Equals(GlobalTypes.WeightUnits.Pounds.ToString()))
                    {
                        // The weight text is parsed, converted from the original unit and stored
                        // back as text.
                        packageDetail.Weight = ApplicationUtility.ConvertToPound(ApplicationUtility.ParserStringToDouble(packageDetail.Weight), originalWeightUnit).ToString();
                        shippingOrderModel.shippingOrder.PackageShipmentDetail.WeightUnit = GlobalTypes.WeightUnits.Pounds;
                    }
                }
                else
                {
                    if (!originalWeightUnit.ToString().Equals(GlobalTypes.WeightUnits.Kilograms.ToString()))
                    {
                        packageDetail.Weight = ApplicationUtility.ConvertToKilogram(ApplicationUtility.ParserStringToDouble(packageDetail.Weight), originalWeightUnit).ToString();
                        shippingOrderModel.shippingOrder.PackageShipmentDetail.WeightUnit = GlobalTypes.WeightUnits.Kilograms;
                    }
                }
                if (IsUnitedStatesOfAmericaCultureSet())
                {
                    if (!originalDimensionUnit.ToString().Equals(GlobalTypes.DimensionUnits.Inches.ToString()))
                    {
                        packageDetail.Length = ApplicationUtility.ConvertToInch(ApplicationUtility.ParserStringToDouble(packageDetail.Length), originalDimensionUnit).ToString();
                        packageDetail.Width = ApplicationUtility.ConvertToInch(ApplicationUtility.ParserStringToDouble(packageDetail.Width), originalDimensionUnit).ToString();
                        packageDetail.Height = ApplicationUtility.ConvertToInch(ApplicationUtility.ParserStringToDouble(packageDetail.Height), originalDimensionUnit).ToString();
                        shippingOrderModel.shippingOrder.PackageShipmentDetail.DimensionUnit = GlobalTypes.DimensionUnits.Inches;
                    }
                }
                else
                {
                    if (!originalDimensionUnit.ToString().Equals(GlobalTypes.DimensionUnits.Centimeters.ToString()))
                    {
                        packageDetail.Length = ApplicationUtility.ConvertToCentimeter(ApplicationUtility.ParserStringToDouble(packageDetail.Length), originalDimensionUnit).ToString();
                        packageDetail.Width = ApplicationUtility.ConvertToCentimeter(ApplicationUtility.ParserStringToDouble(packageDetail.Width), originalDimensionUnit).ToString();
                        packageDetail.Height = ApplicationUtility.ConvertToCentimeter(ApplicationUtility.ParserStringToDouble(packageDetail.Height), originalDimensionUnit).ToString();
                        shippingOrderModel.shippingOrder.PackageShipmentDetail.DimensionUnit = GlobalTypes.DimensionUnits.Centimeters;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Refreshes both shipment addresses from the customer and recipient details, collection
        /// first.
        /// </summary>
        public void ManageShipmentCollectionAndDeliveryAddressDetails(ref ShippingOrderModel shippingOrderModel)
        {
            #region

            FillShipmentCollectionAddressDetails(ref shippingOrderModel);
            FillShipmentDeliveryAddressDetails(ref shippingOrderModel);

            #endregion
        }

        /// <summary>
        /// Writes the package-form flags and content type, then decides whether the custom-value
        /// input shows. Weight, length, width, height, content and box size are copied straight
        /// from the arguments.
        /// </summary>
        public void RefreshPackageControl(ref PackageShipmentDetailDTO packageShipmentDetailDTO, string cultureCode, string countryCode,
            bool isVisiblePackageDetails, bool isVisibleWeight, bool isVisibleLength, bool isVisibleWidth, bool isVisibleHeight, bool isVisibleNoOfPackages,
            bool isDisabledContent, GlobalTypes.Contents content, ShippingAddressDTO delModel, bool isVisibleBoxSize = false)
        {
            #region

            packageShipmentDetailDTO.IsVisibleWeight = isVisibleWeight;
            packageShipmentDetailDTO.IsVisibleLength = isVisibleLength;
            packageShipmentDetailDTO.IsVisibleWidth = isVisibleWidth;
            packageShipmentDetailDTO.IsVisibleHeight = isVisibleHeight;
            packageShipmentDetailDTO.Content = content;

            // Custom-value rule: en-GB with a delivery address and zh-SG ask
            // GetCustomValueVisibility whatever the content; other cultures hide it for
            // documentation and ask GetCustomValueVisibility otherwise. Content is written above
            // first because GetCustomValueVisibility reads it from this DTO.
            if (cultureCode.Equals("en-GB") && delModel != null)
            {
                packageShipmentDetailDTO.IsVisibleCustomValue = GetCustomValueVisibility(packageShipmentDetailDTO, delModel, cultureCode, countryCode);
            }
            else if (cultureCode.Equals("zh-SG"))
            {
                packageShipmentDetailDTO.IsVisibleCustomValue = GetCustomValueVisibility(packageShipmentDetailDTO, delModel, cultureCode, countryCode);
            }
            else if (content == GlobalTypes.Contents.Documentation)
            {
                packageShipmentDetailDTO.IsVisibleCustomValue = false;
            }
            else
            {
                packageShipmentDetailDTO.IsVisibleCustomValue = GetCustomValueVisibility(packageShipmentDetailDTO, delModel, cultureCode, countryCode);
            }
            packageShipmentDetailDTO.IsVisibleBoxSize = isVisibleBoxSize;
            #endregion
        }
        /// <summary>
        /// Reads the flag set by RefreshPackageControl or
        /// SetPackageShipmentDetailIsVisibleCustomValue; a missing PackageShipmentDetail counts as
        /// hidden, but shippingOrder itself must be set.
        /// </summary>
        public bool ShouldShowCustomValue(ShippingOrderModel shippingOrderModel)
        {
            #region
            if (shippingOrderModel.shippingOrder.PackageShipmentDetail == null)
            {
                return false;
            }
            return shippingOrderModel.shippingOrder.PackageShipmentDetail.IsVisibleCustomValue;

            #endregion
        }
        /// <summary>
        /// Model-level counterpart of the rule in RefreshPackageControl: the culture comes from
        /// preferences, the model overload of GetCustomValueVisibility decides, and a missing
        /// PackageShipmentDetail is created first. A null model or shippingOrder changes nothing.
        /// </summary>
        public void SetPackageShipmentDetailIsVisibleCustomValue(ref ShippingOrderModel shippingOrderModel)
        {
            if (shippingOrderModel != null && shippingOrderModel.shippingOrder != null)
            {
                if (shippingOrderModel.shippingOrder.PackageShipmentDetail == null)
                {
                    shippingOrderModel.shippingOrder.PackageShipmentDetail = new PackageShipmentDetailDTO();
                }
                #region
                var cultureName = GetCultureCodeFromPreference();
                if (cultureName == "en-GB" && shippingOrderModel.shippingOrder.DeliveryAddress != null)
                {
                    // en-GB needs a delivery address before asking, because the model overload's
                    // en-GB rule reads DeliveryAddress through IsUKDomesticShipment.
                    shippingOrderModel.shippingOrder.PackageShipmentDetail.IsVisibleCustomValue = GetCustomValueVisibility(shippingOrderModel);
                }
                else if (cultureName == "zh-SG")
                {
                    shippingOrderModel.shippingOrder.PackageShipmentDetail.IsVisibleCustomValue = GetCustomValueVisibility(shippingOrderModel);
                }
                else if (shippingOrderModel.shippingOrder.PackageShipmentDetail.Content == GlobalTypes.Contents.Documentation)
                {
                    shippingOrderModel.shippingOrder.PackageShipmentDetail.IsVisibleCustomValue = false;
                }
                else
                {
                    shippingOrderModel.shippingOrder.PackageShipmentDetail.IsVisibleCustomValue = GetCustomValueVisibility(shippingOrderModel);
                }
                #endregion
            }
        }

        /// <summary>
        /// Copies the destination country's IsEuropean flag onto the package details, where the
        /// last rule of GetCustomValueVisibility reads it; nothing happens when any part is
        /// missing.
        /// </summary>
        public void SetPackageShipmentDetailIsEuropean(ref ShippingOrderModel shippingOrderModel, CountryDTO country)
        {
            #region
            if (shippingOrderModel != null && shippingOrderModel.shippingOrder != null && shippingOrderModel.shippingOrder.PackageShipmentDetail != null && country != null)
            {
                shippingOrderModel.shippingOrder.PackageShipmentDetail.IsEuropean = country.IsEuropean;
            }
            #endregion
        }

        /// <summary>
        /// Decides whether a custom value must be entered; the local flag is true when the content
        /// is anything other than documentation. zh-SG: shown for non-document content or an aramex
        /// service, unless the delivery country code is "SG". en-US and en-AU: shown for
        /// non-document content delivered outside the stored country. en-GB: shown for non-document
        /// content that is not UK domestic. Others: shown for fedex, else for non-document content
        /// whose IsEuropean is false.
        /// </summary>
        public bool GetCustomValueVisibility(ShippingOrderModel shippingOrderModel)
        {
            #region
            var serviceDto = shippingOrderModel.shippingOrder.PackageShipmentDetail.Service;
            var cultureName = GetCultureCodeFromPreference();
            bool isContentTypeIsDocumentation = shippingOrderModel.shippingOrder.PackageShipmentDetail.Content != GlobalTypes.Contents.Documentation;
            if (cultureName == "zh-SG")
            {
                if (isContentTypeIsDocumentation || serviceDto.Name.ToLower() == "aramex")
                {
                    if (shippingOrderModel.shippingOrder.DeliveryAddress.CountryCode != "SG")
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
            else if (cultureName == "en-US" || cultureName == "en-AU")
            {
                // Compared with the country code from preferences: e.g. en-US with a stored "US"
                // and delivery "CA" shows the field for non-document content, while delivery "US"
                // does not.
                return shippingOrderModel.shippingOrder.DeliveryAddress.CountryCode != GetCountryCodeFromPreference() && isContentTypeIsDocumentation;
            }
            else if (cultureName == "en-GB")
            {
                return (!IsUKDomesticShipment(shippingOrderModel) && isContentTypeIsDocumentation);
            }
            // && binds tighter than ||, so a service named fedex returns true whatever the
            // content, while the DHL Parcel clause also needs non-document content.
            if (serviceDto.Name.ToLower() == "fedex" || (cultureName == "en-GB" && serviceDto.Name.ToLower() == "dhl parcel" && !IsUKDomesticShipment(shippingOrderModel)) && isContentTypeIsDocumentation)
            {
                return true;
            }
            // Last rule: non-document content to a destination whose IsEuropean flag, set by
            // SetPackageShipmentDetailIsEuropean, is false.
            return !shippingOrderModel.shippingOrder.PackageShipmentDetail.IsEuropean && isContentTypeIsDocumentation;

            #endregion
        }
        /// <summary>
        /// True only under en-GB with a service named fedex, dhl or ups, compared in lower case, so
        /// the paper or paperless commercial-invoice choice appears there alone.
        /// </summary>
        public bool ShowPaperAndPaperLessCommercialInvoiceOptionToAdditionalDetailPage(ShippingOrderModel shippingOrderModel)
        {
            #region
            var serviceDto = shippingOrderModel.shippingOrder.PackageShipmentDetail.Service;
            var cultureName = GetCultureCodeFromPreference();

            if (serviceDto.Name.ToLower() == "fedex" || serviceDto.Name.ToLower() == "dhl" || serviceDto.Name.ToLower() == "ups")
            {
                if (cultureName == "en-GB")
                {
                    return true;
                }
            }
            return false;
            #endregion
        }

        /// <summary>
        /// Export: domestic when the delivery country is in the UK list and its postcode has no
        /// "BT", or when both postcodes contain "BT". Import: domestic when the collection country
        /// is in its list, with postcodes ignored.
        /// </summary>
        public bool IsUKDomesticShipment(ShippingOrderModel shippingOrderModel)
        {
            #region Export

            if (shippingOrderModel.shippingDetail.ShipmentMode == GlobalTypes.ShipmentMode.Export)
            {
                string[] DeliveryCountry = { "GB", "GBHI", "GBIM", "GBCI", "GBIW", "GBIE#1", "GBHI#1" };
                // IndexOf finds "BT" anywhere in the upper-cased postcode, not only at its start,
                // and a blank postcode gives -1. For example delivery "GB" with "bt1 2zz" and
                // collection "XY1 2ZZ" is not domestic, while both postcodes holding "BT" make it
                // domestic whatever the country.
                int PostcodeProtected = !string.IsNullOrWhiteSpace(shippingOrderModel.shippingOrder.DeliveryAddress.PostalCode) ? shippingOrderModel.shippingOrder.DeliveryAddress.PostalCode.ToUpper().IndexOf("BT") : -1;
                int CollectionPostcodeProtected = !string.IsNullOrWhiteSpace(shippingOrderModel.shippingOrder.CollectionAddress.PostalCode) ? shippingOrderModel.shippingOrder.CollectionAddress.PostalCode.ToUpper().IndexOf("BT") : -1;
                if (((Array.IndexOf(DeliveryCountry, shippingOrderModel.shippingOrder.DeliveryAddress.CountryCode) >= 0) && (PostcodeProtected < 0)) ||
                    ((PostcodeProtected >= 0) && (CollectionPostcodeProtected >= 0)))
                {
                    return true;
                }
                return false;
            }
            #endregion

            #region Import
            // The import list also holds "GBIE" and is matched against the collection country
            // only.
            string[] UK_COUNTRY_LIST = { "GB", "GBIE", "GBHI", "GBIM", "GBCI", "GBIW", "GBIE#1", "GBHI#1" };
            if (Array.IndexOf(UK_COUNTRY_LIST, shippingOrderModel.shippingOrder.CollectionAddress.CountryCode) >= 0)
            {
                return true;
            }
            return false;
            #endregion
        }

        /// <summary>
        /// Checks the commercial-invoice step. Paperless passes; otherwise a missing receiver tax
        /// ID is reported alone. For a paper invoice the package custom values must add up exactly
        /// to the line totals, and when they do, each row missing a description, quantity, unit
        /// price, commodity code or weight adds a line. Any other invoice value with a tax ID
        /// passes. Null means nothing is wrong.
        /// </summary>
        public string ValidateAdditionalShipmentInputs(ShippingOrderModel shippingOrderModel)
        {
            #region

            string validationErrorMsg = null;
            // Invoice holds the numeric enum value as text, so it is compared with the enum cast
            // to int and printed.
            if (shippingOrderModel.additionalShipment.Invoice.Equals(((int)GlobalTypes.CommercialInvoice.PaperLess).ToString()))
            {
                validationErrorMsg = null;
            }
            else if (string.IsNullOrEmpty(shippingOrderModel.additionalShipment.ReceiverTaxId))
            {
                validationErrorMsg = ZalmeRexStringResource.AdditionalShipmentDetailsEmptyVATNoValidationMsg;
            }
            else
            {
                if (shippingOrderModel.additionalShipment.Invoice.Equals(((int)GlobalTypes.CommercialInvoice.Paper).ToString()))
                {
                    #region

                    // Totals are compared as decimals with no tolerance: custom values 40 + 60 =
                    // 100 against line totals "50" and "49.99" = 99.99 fail, and only this message
                    // comes back, without the row checks.
                    var totalCustomValue = shippingOrderModel.shippingOrder.PackageShipmentDetail.PackageDetail.Sum(item => item.CustomValue);
                    var totalLineSum = shippingOrderModel.additionalShipment.AdditionalPackageDescription.Sum(item => ApplicationUtility.ParserStringToDecimal(item.LineTotal));

                    if (totalCustomValue != totalLineSum)
                    {
                        validationErrorMsg = ZalmeRexStringResource.AdditionalShipmentDetailsCustomValueValidationMsg;
                        return validationErrorMsg;
                    }
                    #endregion
                }

                if (shippingOrderModel.additionalShipment.Invoice.Equals(((int)GlobalTypes.CommercialInvoice.Paper).ToString()))
                {
                    #region

                    // Each empty field adds "<row text> - <RowNumber> : <message>", with a newline
                    // before every message but the first, so one row can produce up to five lines.
                    foreach (CommodityDescriptionDTO item in shippingOrderModel.additionalShipment.AdditionalPackageDescription)
                    {
                        if (string.IsNullOrEmpty(item.Description))
                        {
                            if (!string.IsNullOrEmpty(validationErrorMsg))
                            {
                                validationErrorMsg += "\n";
                            }
                            validationErrorMsg += ZalmeRexStringResource.RowText + " - " + item.RowNumber + " : " +
                                                  ZalmeRexStringResource.
                                                      AdditionalShipmentDetailsEmptyDescriptionValidationMsg;
                        }
                        if (string.IsNullOrEmpty(item.Quantity))
                        {
                            if (!string.IsNullOrEmpty(validationErrorMsg))
                            {
                                validationErrorMsg += "\n";
                            }
                            validationErrorMsg += ZalmeRexStringResource.RowText + " - " + item.RowNumber + " : " +
                                                  ZalmeRexStringResource.
                                                      AdditionalShipmentDetailsEmptyQuantityValidationMsg;
                        }
                        if (string.IsNullOrEmpty(item.UnitPrice))
                        {
                            if (!string.IsNullOrEmpty(validationErrorMsg))
                            {
                                validationErrorMsg += "\n";
                            }
                            validationErrorMsg += ZalmeRexStringResource.RowText + " - " + item.RowNumber + " : " +
                                                  ZalmeRexStringResource.
                                                      AdditionalShipmentDetailsEmptyUnitPriceValidationMsg;
                        }
                        if (string.IsNullOrEmpty(item.HTSNo))
                        {
                            if (!string.IsNullOrEmpty(validationErrorMsg))
                            {
                                validationErrorMsg += "\n";
                            }
                            validationErrorMsg += ZalmeRexStringResource.RowText + " - " + item.RowNumber + " : " +
                                                  ZalmeRexStringResource.
                                                      AdditionalShipmentDetailsEmptyCommodityCodeValidationMsg;
                        }
                        if (string.IsNullOrEmpty(item.Weight))
                        {
                            if (!string.IsNullOrEmpty(validationErrorMsg))
                            {
                                validationErrorMsg += "\n";
                            }
                            validationErrorMsg += ZalmeRexStringResource.RowText + " - " + item.RowNumber + " : " +
                                                  ZalmeRexStringResource.
                                                      AdditionalShipmentDetailsEmptyWeightValidationMsg;
                        }
                    }
                    #endregion
                }
            }
            return validationErrorMsg;
            #endregion
        }

        /// <summary>
        /// Builds the AddlShipmentDetailReqDTO the next request carries from the additionalShipment
        /// the user edited, stores it in addlShipmentDetail and sets fillShippingOrderCustomValue.
        /// Nothing happens without a model or additionalShipment.
        /// </summary>
        public void FillShippingAddlShipmentDetailFromAdditionalDetails(ref ShippingOrderModel shippingOrderModel)
        {
            #region

            if (shippingOrderModel == null || (shippingOrderModel != null && shippingOrderModel.additionalShipment == null))
            {
                return;
            }

            var addlShipmentDetail = new AddlShipmentDetailReqDTO();
            // The existing SoldToAddress object is reused, not copied, so filling its Countries
            // and States below also changes additionalShipment.SoldToAddress.
            addlShipmentDetail.SoldToAddress = shippingOrderModel.additionalShipment.SoldToAddress != null ? shippingOrderModel.additionalShipment.SoldToAddress : new ShippingAddressDTO();
            addlShipmentDetail.SoldToAddress.Countries = addlShipmentDetail.SoldToAddress.Countries == null ? new List<CountryDTO>() : addlShipmentDetail.SoldToAddress.Countries;
            addlShipmentDetail.SoldToAddress.States = addlShipmentDetail.SoldToAddress.States == null ? new List<StatesDTO>() : addlShipmentDetail.SoldToAddress.States;
            addlShipmentDetail.CustomValue = !string.IsNullOrEmpty(shippingOrderModel.additionalShipment.CustomValue) ? shippingOrderModel.additionalShipment.CustomValue : "";
            // TotalCustomValue is the parsed CustomValue text, while CustomValue keeps the text
            // with null turned into an empty string.
            addlShipmentDetail.TotalCustomValue = ApplicationUtility.ParserStringToDecimal(shippingOrderModel.additionalShipment.CustomValue);
            addlShipmentDetail.InvoiceNumber = shippingOrderModel.additionalShipment.InvoiceNumber;
            addlShipmentDetail.TotalCalculatedValue = shippingOrderModel.additionalShipment.Total;
            addlShipmentDetail.ExportReason = shippingOrderModel.additionalShipment.ReasonForExport;
            addlShipmentDetail.ReasonForExport = shippingOrderModel.additionalShipment.ReasonForExport;
            addlShipmentDetail.EORINumber = shippingOrderModel.additionalShipment.EORINumber;
            addlShipmentDetail.AdditionalComments = shippingOrderModel.additionalShipment.AdditionalComments;
            addlShipmentDetail.ReceiverTaxId = shippingOrderModel.additionalShipment.ReceiverTaxId;
            addlShipmentDetail.ExportReasonOther = shippingOrderModel.additionalShipment.ReasonForExportOther;
            addlShipmentDetail.EEIFilingchecked = shippingOrderModel.additionalShipment.EEIFilingchecked;
            addlShipmentDetail.ExportType = shippingOrderModel.additionalShipment.ExportType;
            addlShipmentDetail.EORINumber = shippingOrderModel.additionalShipment.EORINumber;
            addlShipmentDetail.InvoiceType = shippingOrderModel.additionalShipment.InvoiceType;
            addlShipmentDetail.GoodsDetails = new List<AddlShipmentDetail.GoodsDetail>();
            // Each description row becomes a goods entry whose ItemNumber and ProductDescriptionId
            // are its zero-based index, e.g. the third row gets 2.
            if (shippingOrderModel.additionalShipment.AdditionalPackageDescription != null && shippingOrderModel.additionalShipment.AdditionalPackageDescription.Count > 0)
            {
                for (int i = 0; i < shippingOrderModel.additionalShipment.AdditionalPackageDescription.Count; i++)
                {
                    AddlShipmentDetail.GoodsDetail goodsDetail;
                    goodsDetail = new AddlShipmentDetail.GoodsDetail();
                    goodsDetail.CountryCode = shippingOrderModel.additionalShipment.AdditionalPackageDescription[i].CountryCode;
                    goodsDetail.Description = shippingOrderModel.additionalShipment.AdditionalPackageDescription[i].Description;
                    goodsDetail.HTSNumber = shippingOrderModel.additionalShipment.AdditionalPackageDescription[i].HTSNo;
                    goodsDetail.ItemNumber = i;
                    goodsDetail.ProductDescriptionId = i;
                    goodsDetail.Quantity = shippingOrderModel.additionalShipment.AdditionalPackageDescription[i].Quantity;
                    goodsDetail.UnitPrice = shippingOrderModel.additionalShipment.AdditionalPackageDescription[i].UnitPrice;
                    goodsDetail.Wt = shippingOrderModel.additionalShipment.AdditionalPackageDescription[i].Weight;
                    addlShipmentDetail.GoodsDetails.Add(goodsDetail);
                }
            }
            else
            {
                // Without rows one blank goods entry with index 0 is added, so GoodsDetails never
                // ends up empty and the request carries at least one row.
                AddlShipmentDetail.GoodsDetail goodsDetail;
                goodsDetail = new AddlShipmentDetail.GoodsDetail();
                addlShipmentDetail.GoodsDetails = new List<AddlShipmentDetail.GoodsDetail>();
                goodsDetail.CountryCode = "";
                goodsDetail.Description = "";
                goodsDetail.HTSNumber = "";
                goodsDetail.ItemNumber = 0;
                goodsDetail.ProductDescriptionId = 0;
                goodsDetail.Quantity = "";
                goodsDetail.UnitPrice = "";
                goodsDetail.Wt = "";
                addlShipmentDetail.GoodsDetails.Add(goodsDetail);
            }
            // GoodsDetails has at least one entry at this point, so between them these two steps
            // set Invoice to additionalShipment.Invoice, empty or null included.
            if (addlShipmentDetail != null && addlShipmentDetail.GoodsDetails != null && addlShipmentDetail.GoodsDetails.Count > 0 && !string.IsNullOrEmpty(shippingOrderModel.additionalShipment.Invoice))
            {
                addlShipmentDetail.Invoice = shippingOrderModel.additionalShipment.Invoice;
            }
            if (addlShipmentDetail != null && addlShipmentDetail.GoodsDetails != null && addlShipmentDetail.GoodsDetails.Count > 0 && addlShipmentDetail.Invoice == null)
            {
                addlShipmentDetail.Invoice = shippingOrderModel.additionalShipment.Invoice;
            }
            addlShipmentDetail.AdditionalPackageDescription = new List<CommodityDescriptionDTO>();
            // AdditionalPackageDescription is rebuilt from the goods entries, so its RowNumber
            // values are zero-based and the blank entry above yields one blank row with add and
            // remove shown.
            foreach (AddlShipmentDetail.GoodsDetail goods in addlShipmentDetail.GoodsDetails)
            {
                var commodityDescriptionDTO = new CommodityDescriptionDTO()
                {
                    RowNumber = goods.ItemNumber,
                    Description = goods.Description,
                    HTSNo = goods.HTSNumber,
                    Quantity = goods.Quantity,
                    UnitPrice = goods.UnitPrice,
                    CountryCode = goods.CountryCode,
                    Weight = goods.Wt,
                    IsVisibleAdd = true,
                    IsVisibleRemove = true
                };
                addlShipmentDetail.AdditionalPackageDescription.Add(commodityDescriptionDTO);
            }
            addlShipmentDetail.AdditionalPackageDescription = addlShipmentDetail.AdditionalPackageDescription != null ? addlShipmentDetail.AdditionalPackageDescription : new List<CommodityDescriptionDTO>();
            addlShipmentDetail.Total = shippingOrderModel.additionalShipment.Total;
            var seperators = new[] { "@$~" };
            // EORINumbers is one string with entries joined by "@$~"; empty pieces are dropped and
            // the first remaining one becomes EORINumber, replacing the value copied earlier. For
            // example "AB1@$~@$~CD2" gives "AB1", and null or "@$~" gives an empty string.
            var tempEoriNumbers = !string.IsNullOrEmpty(shippingOrderModel.additionalShipment.EORINumbers) ? shippingOrderModel.additionalShipment.EORINumbers.Split(seperators, StringSplitOptions.None).Where(s => !string.IsNullOrEmpty(s)).ToArray() : null;
            addlShipmentDetail.EORINumber = tempEoriNumbers != null ? tempEoriNumbers.Length > 0 ? tempEoriNumbers[0] : "" : "";
            addlShipmentDetail.AdditionalComments = !string.IsNullOrEmpty(shippingOrderModel.additionalShipment.AdditionalComments) ? shippingOrderModel.additionalShipment.AdditionalComments : "";
            addlShipmentDetail.ReceiverTaxId = !string.IsNullOrEmpty(shippingOrderModel.additionalShipment.ReceiverTaxId) ? shippingOrderModel.additionalShipment.ReceiverTaxId : "";
            addlShipmentDetail.Currency = shippingOrderModel.additionalShipment.Currency;
            addlShipmentDetail.CountryCode = shippingOrderModel.additionalShipment.CountryCode;
            addlShipmentDetail.IsCustomValue = shippingOrderModel.additionalShipment.IsCustomValue;
            addlShipmentDetail.IsVisibleGridView = shippingOrderModel.additionalShipment.IsVisibleGridView;
            addlShipmentDetail.IsVisibleCommercialInvoice = shippingOrderModel.additionalShipment.IsVisibleCommercialInvoice;
            addlShipmentDetail.IsVisibleCommercialInvoiceDropdown = shippingOrderModel.additionalShipment.IsVisibleCommercialInvoiceDropdown;
            addlShipmentDetail.InvoiceDetails = shippingOrderModel.additionalShipment.InvoiceDetails != null
                ? shippingOrderModel.additionalShipment.InvoiceDetails : new List<ListItemDTO>();
            addlShipmentDetail.ReasonForExportDetails = shippingOrderModel.additionalShipment.ReasonForExportDetails != null
                ? shippingOrderModel.additionalShipment.ReasonForExportDetails : new List<ListItemDTO>();
            // ToList makes a new list of the same country objects, so adding to or removing from
            // it does not reach additionalShipment.Countries.
            addlShipmentDetail.Countries = shippingOrderModel.additionalShipment.Countries != null ? shippingOrderModel.additionalShipment.Countries.ToList() : new List<CountryDTO>();
            addlShipmentDetail.CustomvalueCurrencySign = shippingOrderModel.additionalShipment.CustomvalueCurrencySign;
            addlShipmentDetail.DestinationCountryCode = shippingOrderModel.additionalShipment.DestinationCountryCode;
            addlShipmentDetail.EEIFilingchecked = shippingOrderModel.additionalShipment.EEIFilingchecked;
            addlShipmentDetail.IsVisibleAddEditEEIFiling = shippingOrderModel.additionalShipment.IsVisibleAddEditEEIFiling;
            addlShipmentDetail.IsEEIFilingdataExists = shippingOrderModel.additionalShipment.IsEEIFilingdataExists;
            addlShipmentDetail.IsVisibleUPSNotificationForUSAShipment = shippingOrderModel.additionalShipment.IsVisibleUPSNotificationForUSAShipment;
            addlShipmentDetail.ExportType = shippingOrderModel.additionalShipment.ExportType;
            addlShipmentDetail.ExportTypes = shippingOrderModel.additionalShipment.ExportTypes != null ? shippingOrderModel.additionalShipment.ExportTypes : new List<ListItemDTO>();
            addlShipmentDetail.InvoiceNumber = shippingOrderModel.additionalShipment.InvoiceNumber;
            addlShipmentDetail.ReasonForExportOther = !string.IsNullOrEmpty(shippingOrderModel.additionalShipment.ReasonForExportOther) ? shippingOrderModel.additionalShipment.ReasonForExportOther : "";

            addlShipmentDetail.EORINumbers = shippingOrderModel.additionalShipment.EORINumbers;
            addlShipmentDetail.CertificateInfo = shippingOrderModel.additionalShipment.CertificateInfo != null ? shippingOrderModel.additionalShipment.CertificateInfo : new CertificateAdditionalInfoDTO();

            // The built request replaces any previous addlShipmentDetail, and
            // fillShippingOrderCustomValue becomes true whatever it held.
            shippingOrderModel.addlShipmentDetail = addlShipmentDetail;
            shippingOrderModel.fillShippingOrderCustomValue = true;

            #endregion
        }

        /// <summary>
        /// Checks the packaging step and returns all problems joined by newlines, or null. It first
        /// writes enhancedCoverValue into the cover field chosen by InsuranceType, so the model
        /// changes even when validation fails, and ValidInsuranceCover then checks that stored
        /// value.
        /// </summary>
        public string ValidateShipmentOnContinueInputs(string description, string enhancedCoverValue, bool enhancedCoverSelected, ref ShippingOrderModel shippingOrderModel)
        {
            #region

            string validationErrorMsg = null;
            SetShipmentOrderInsuranceValue(ref shippingOrderModel, enhancedCoverValue, enhancedCoverSelected);
            if (string.IsNullOrEmpty(description))
            {
                validationErrorMsg = ZalmeRexStringResource.ShipmentPackagingEmptyDescriptionValidationMsg;
            }
            string valdiationMsg;
            bool isValidateSuccessfully;
            ValidInsuranceCover(shippingOrderModel, out isValidateSuccessfully, out valdiationMsg);
            if (!isValidateSuccessfully)
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\n";
                }
                validationErrorMsg += valdiationMsg;
            }
            // Enhanced cover selected under insurance type 1 with a value parsing to 0, such as
            // "0", is reported; an unselected cover is not checked.
            if (shippingOrderModel.shippingOrder.PackageShipmentDetail.InsuranceType == 1 & enhancedCoverSelected && ApplicationUtility.ParserStringToDouble(enhancedCoverValue) == 0)
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\n";
                }
                validationErrorMsg += ZalmeRexStringResource.ShipmentPackagingEnhanceCoverValueValidationMsg;
            }
            //allow ups
            if (IsLabelDeliveryMethodRequired(shippingOrderModel))
            {
                // IsLabelDeliveryMethodRequired also sets IsVisibleLabelDeliveryMethod, so this
                // check keeps the form flag in step. A method that is empty or parses to 0 counts
                // as not chosen.
                if (string.IsNullOrEmpty(shippingOrderModel.shippingOrder.PackageShipmentDetail.LabelDeliveryMethod) ||
                   ApplicationUtility.ParserStringToInt(shippingOrderModel.shippingOrder.PackageShipmentDetail.LabelDeliveryMethod) == 0)
                {
                    if (!string.IsNullOrEmpty(validationErrorMsg))
                    {
                        validationErrorMsg += "\n";
                    }
                    validationErrorMsg += ZalmeRexStringResource.ShipmentPackagingLabelDeliveryMethodValueValidationMsg;
                }
            }
            return validationErrorMsg;
            #endregion
        }

        /// <summary>
        /// Checks the billing step and returns the first problem only: transportation payor
        /// missing, then duties payor missing while duties are shown, then a third-party or
        /// receiver payor without an account number. A missing duties payor therefore hides a
        /// missing account number until it is fixed. TransportationPayor holds the numeric enum
        /// value as text; null means valid.
        /// </summary>
        public string ValidateBillingAndCollectionInputs(ShippingOrderModel shippingOrderModel)
        {
            #region

            string validationErrorMsg = null;
            if (string.IsNullOrEmpty(shippingOrderModel.shippingOrder.BillingDetails.TransportationPayor))
            {
                validationErrorMsg = ZalmeRexStringResource.ShipmentBillAndCollDetailsSelectTransportationTypeValidationMsg;
            }
            else if (shippingOrderModel.shippingOrder.BillingDetails.IsVisibleDuties &&
                     string.IsNullOrEmpty(shippingOrderModel.shippingOrder.BillingDetails.DutiesPayor))
            {
                validationErrorMsg = ZalmeRexStringResource.ShipmentBillAndCollDetailsSelectDutiesTypeValidationMsg;
            }
            else if (shippingOrderModel.shippingOrder.BillingDetails.TransportationPayor.Equals(((int)GlobalTypes.TransportationPayorTypes.Bill_To_3rdParty).ToString())
                || shippingOrderModel.shippingOrder.BillingDetails.TransportationPayor.Equals(((int)GlobalTypes.TransportationPayorTypes.Bill_To_Receiver).ToString()))
            {
                if (string.IsNullOrEmpty(shippingOrderModel.shippingOrder.BillingDetails.TransportationAcNo))
                {
                    validationErrorMsg = ZalmeRexStringResource.ShipmentBillAndCollDetailsEmptyAccNoValidationMsg;
                }
            }
            return validationErrorMsg;
            #endregion
        }

        /// <summary>
        /// Checks the sold to address of a commercial invoice as the shipment addresses are checked: the messages of what is missing or too long, one a line, or null
        /// </summary>
        public string ValidateSoldToAddressInputs(ShippingAddressDTO soldToAddress)
        {
            #region

            // Each rule appends its own message with the SoldTo label. State and postcode are
            // required only when a country code is given and the country needs them, and an
            // over-long email or dial code gets the same message as an invalid one.
            var validationErrorMsgs = new List<string>();
            string addressName = ZalmeRexStringResource.SoldToText;

            if (string.IsNullOrEmpty(soldToAddress.Company))
            {
                validationErrorMsgs.Add(string.Format(ZalmeRexStringResource.PleaseEnterCompanyNameForAddressValidationMsg, addressName));
            }
            else if (soldToAddress.Company.Length > 32)
            {
                // The limit is strictly over 32: a 32-character company name passes and 33 fails;
                // the same holds for every field checked here.
                validationErrorMsgs.Add(string.Format(ZalmeRexStringResource.CompanyNameLengthShouldBeBelow32ForAddressValidationMsg, addressName));
            }
            if (string.IsNullOrEmpty(soldToAddress.ContactName))
            {
                validationErrorMsgs.Add(string.Format(ZalmeRexStringResource.PleaseEnterContactNameForAddressValidationMsg, addressName));
            }
            else if (soldToAddress.ContactName.Length > 32)
            {
                validationErrorMsgs.Add(string.Format(ZalmeRexStringResource.ContactNameLengthShouldBeBelow32ForAddressValidationMsg, addressName));
            }
            if (string.IsNullOrEmpty(soldToAddress.Address1))
            {
                validationErrorMsgs.Add(string.Format(ZalmeRexStringResource.PleaseEnterAddress1ForAddressValidationMsg, addressName));
            }
            else if (soldToAddress.Address1.Length > 32)
            {
                validationErrorMsgs.Add(string.Format(ZalmeRexStringResource.Address1LengthShouldBeBelow32ForAddressValidationMsg, addressName));
            }
            if (!string.IsNullOrEmpty(soldToAddress.Address2) && soldToAddress.Address2.Length > 32)
            {
                validationErrorMsgs.Add(string.Format(ZalmeRexStringResource.Address2LengthShouldBeBelow32ForAddressValidationMsg, addressName));
            }
            if (!string.IsNullOrEmpty(soldToAddress.Address3) && soldToAddress.Address3.Length > 32)
            {
                validationErrorMsgs.Add(string.Format(ZalmeRexStringResource.Address3LengthShouldBeBelow32ForAddressValidationMsg, addressName));
            }
            if (string.IsNullOrEmpty(soldToAddress.City))
            {
                validationErrorMsgs.Add(string.Format(ZalmeRexStringResource.PleaseEnterCityForAddressValidationMsg, addressName));
            }
            else if (soldToAddress.City.Length > 32)
            {
                validationErrorMsgs.Add(string.Format(ZalmeRexStringResource.CityLengthShouldBeBelow32ForAddressValidationMsg, addressName));
            }
            if (string.IsNullOrEmpty(soldToAddress.CountryCode))
            {
                validationErrorMsgs.Add(string.Format(ZalmeRexStringResource.PleaseProvideCountryForAddressValidationMsg, addressName));
            }
            else
            {
                if (ShouldShowState(soldToAddress.CountryCode) && string.IsNullOrEmpty(soldToAddress.StateCode))
                {
                    validationErrorMsgs.Add(string.Format(ZalmeRexStringResource.PleaseProvideStateForAddressValidationMsg, addressName));
                }
                if (ShouldShowPostcode(soldToAddress.CountryCode) && string.IsNullOrEmpty(soldToAddress.PostalCode))
                {
                    validationErrorMsgs.Add(string.Format(ZalmeRexStringResource.PleaseEnterPostcodeForAddressValidationMsg, addressName));
                }
            }
            if (!string.IsNullOrEmpty(soldToAddress.PostalCode) && soldToAddress.PostalCode.Length > 32)
            {
                validationErrorMsgs.Add(string.Format(ZalmeRexStringResource.PostcodeLengthShouldBeBelow32ForAddressValidationMsg, addressName));
            }
            if (!string.IsNullOrEmpty(soldToAddress.PhoneDialCode) && soldToAddress.PhoneDialCode.Length > 32)
            {
                validationErrorMsgs.Add(string.Format(ZalmeRexStringResource.PleaseProvideValidPhoneDialCodeForAddressValidationMsg, addressName));
            }
            // Spaces are stripped before the format check, so "020 1234" is tested as "0201234",
            // but the length limit counts the text with its spaces.
            if (!string.IsNullOrEmpty(soldToAddress.Phone) && (soldToAddress.Phone.Length > 32 || !ApplicationUtility.IsValidPhoneNumber(soldToAddress.Phone.Replace(" ", ""))))
            {
                validationErrorMsgs.Add(string.Format(ZalmeRexStringResource.PleaseProvideValidPhoneNumberForAddressValidationMsg, addressName));
            }
            if (!string.IsNullOrEmpty(soldToAddress.Email) && (soldToAddress.Email.Length > 32 || !ApplicationUtility.IsValidEmail(soldToAddress.Email)))
            {
                validationErrorMsgs.Add(string.Format(ZalmeRexStringResource.PleaseProvideValidEmailForAddressValidationMsg, addressName));
            }
            // Messages are joined with CRLF; with none the result is null, not an empty string.
            return validationErrorMsgs.Count > 0 ? string.Join("\r\n", validationErrorMsgs) : null;

            #endregion
        }

        /// <summary>
        /// Overload used by RefreshPackageControl, taking culture, country and delivery address as
        /// arguments instead of preferences and the model. It has no separate en-GB branch: en-GB
        /// goes to the shared fedex and DHL Parcel rule, whose domestic test is the country-only
        /// list that includes "IE". For example en-GB, DHL Parcel, non-document content and
        /// delivery "FR" return true, while delivery "IE" falls through to the IsEuropean rule.
        /// </summary>
        public bool GetCustomValueVisibility(PackageShipmentDetailDTO packageShipmentDetailDTO, ShippingAddressDTO delModel, string cultureCode, string countryCode)
        {
            #region
            var serviceDto = packageShipmentDetailDTO.Service;
            var cultureName = cultureCode;
            // The flag is true when the content is anything other than documentation.
            bool isDocumentation = packageShipmentDetailDTO.Content != GlobalTypes.Contents.Documentation;
            if (cultureName.Equals("zh-SG"))
            {
                if (isDocumentation || serviceDto.Name.ToLower() == "aramex")
                {
                    // Under zh-SG the delivery address is read whenever the first test passes, so
                    // it must be given.
                    if (delModel.CountryCode != "SG")
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
            else if (cultureName == "en-US" || cultureName == "en-AU")
            {
                return (!countryCode.Equals(delModel.CountryCode) && isDocumentation);
            }
            if (serviceDto.Name.ToLower() == "fedex" || (cultureName == "en-GB" && serviceDto.Name.ToLower() == "dhl parcel" && !IsUKDomesticShipment(delModel.CountryCode)) && isDocumentation)
            {
                return true;
            }
            return !packageShipmentDetailDTO.IsEuropean && isDocumentation;

            #endregion
        }

        /// <summary>
        /// Country-only UK test used by the overload above; unlike
        /// IsUKDomesticShipment(ShippingOrderModel) it ignores postcodes and counts "IE" as
        /// domestic. A null code matches nothing and gives false.
        /// </summary>
        public bool IsUKDomesticShipment(string delCountryCode)
        {
            #region

            string[] UK_WITH_NI_COUNTRY_LIST = { "GB", "GBIE", "GBHI", "GBIM", "GBCI", "GBIW", "IE", "GBIE#1", "GBHI#1" };
            if (Array.IndexOf(UK_WITH_NI_COUNTRY_LIST, delCountryCode) >= 0)
            {
                return true;
            }
            return false;

            #endregion
        }

        /// <summary>
        /// True when a service is set and its name equals "dhl parcel" ignoring case; the same test
        /// gates ManageCollectionoption.
        /// </summary>
        public bool ShouldShowCollectionOptions(ShippingOrderModel shippingOrderModel)
        {
            #region
            return (shippingOrderModel.shippingOrder.PackageShipmentDetail.Service != null &&
                                          shippingOrderModel.shippingOrder.PackageShipmentDetail.Service.Name.ToUpper().Equals("dhl parcel".ToUpper()));
            #endregion
        }

        /// <summary>
        /// Readies the model for booking: customerId takes the collection customer's Id, and
        /// objBillingDetail points at the same object as shippingOrder.BillingDetails, so edits to
        /// one show through the other. customerDetail and shippingOrder must be set.
        /// </summary>
        public void PrepareReqDTOForShipment(ref ShippingOrderModel shippingOrderModel)
        {
            shippingOrderModel.customerId = shippingOrderModel.customerDetail.Id;
            shippingOrderModel.objBillingDetail = shippingOrderModel.shippingOrder.BillingDetails;
        }

        /// <summary>
        /// Builds a multi-line address: each non-blank part ends in ",\r\n", except state and
        /// postcode, which end in "\r\n", and the country, which ends the text. The country prefers
        /// the CountryDTO name, then C_Country, then C_CountryCode; the state prefers the StatesDTO
        /// name, then C_State. For example company "Acme", city "Springfield", postcode "12345" and
        /// country "Freedonia" give "Acme,\r\nSpringfield,\r\n12345\r\nFreedonia".
        /// </summary>
        public string CreateAddressStringForShipmentAddressInfoView(CustomerDetail customerDetail, CountryDTO country, StatesDTO state)
        {
            if (customerDetail == null)
            {
                return "";
            }
            string countryStr = country != null ? country.Name : !string.IsNullOrEmpty(customerDetail.C_Country) ? customerDetail.C_Country : customerDetail.C_CountryCode;
            string stateStr = state != null ? state.Name : customerDetail.C_State;
            return (!string.IsNullOrWhiteSpace(customerDetail.CompanyName) ? customerDetail.CompanyName + ",\r\n" : "")
           + (!string.IsNullOrWhiteSpace(customerDetail.C_Address1) ? customerDetail.C_Address1 + ",\r\n" : "")
           + (!string.IsNullOrWhiteSpace(customerDetail.C_Address2) ? customerDetail.C_Address2 + ",\r\n" : "")
           + (!string.IsNullOrWhiteSpace(customerDetail.C_Address3) ? customerDetail.C_Address3 + ",\r\n" : "")
           + (!string.IsNullOrWhiteSpace(customerDetail.C_City) ? customerDetail.C_City + ",\r\n" : "")
           + (!string.IsNullOrWhiteSpace(stateStr) ? stateStr + "\r\n" : "")
           + (!string.IsNullOrWhiteSpace(customerDetail.C_PostalCode) ? customerDetail.C_PostalCode + "\r\n" : "")
           + (!string.IsNullOrWhiteSpace(countryStr) ? countryStr : "");
        }

        /// <summary>
        /// Builds name, phone and email on separate lines, skipping blanks. The phone is the parsed
        /// form when C_Phone holds the shipment separator, else dial code and number joined by a
        /// space, else the number alone, else the dial code alone; e.g. dial code "+44" and number
        /// "7000" give "+44 7000".
        /// </summary>
        public string CreateContactStringForShipmentContactInfoView(CustomerDetail customerDetail)
        {
            if (customerDetail == null)
            {
                return "";
            }
            string phoneNum = "";
            if (!string.IsNullOrEmpty(customerDetail.C_Phone) && customerDetail.C_Phone.Contains(ZalmeRex.Constants.ApplicationConstants.SHIPMENT_PHONE_NUMBER_SEPERATOR))
            {
                phoneNum = ParseShipmentInfoPhoneNumner(customerDetail.C_Phone);
            }
            else if (!string.IsNullOrEmpty(customerDetail.C_PhoneDialCode) && !string.IsNullOrEmpty(customerDetail.C_Phone))
            {
                phoneNum = customerDetail.C_PhoneDialCode + " " + customerDetail.C_Phone;
            }
            else if (!string.IsNullOrEmpty(customerDetail.C_Phone))
            {
                phoneNum = customerDetail.C_Phone;
            }
            else
            {
                phoneNum = customerDetail.C_PhoneDialCode;
            }
            return (!string.IsNullOrWhiteSpace(customerDetail.Name) ? customerDetail.Name + "\r\n" : "")
                + (!string.IsNullOrWhiteSpace(phoneNum) ? phoneNum + "\r\n" : "")
                + (!string.IsNullOrWhiteSpace(customerDetail.C_Email) ? customerDetail.C_Email : "");
        }

        public bool ShouldEnableShipmentAddressUINextButton(ShippingOrderModel shippingOrderModel)
        {
            if ((shippingOrderModel != null && shippingOrderModel.customerDetail != null
                    && !string.IsNullOrEmpty(shippingOrderModel.customerDetail.C_Address1)
                    && !string.IsNullOrEmpty(shippingOrderModel.customerDetail.Name)
                    && !string.IsNullOrEmpty(shippingOrderModel.customerDetail.CompanyName)
                    && !string.IsNullOrEmpty(shippingOrderModel.customerDetail.C_City)
                    && !string.IsNullOrEmpty(shippingOrderModel.customerDetail.Name)
                    && !string.IsNullOrEmpty(shippingOrderModel.customerDetail.C_PostalCode)
                    && !string.IsNullOrEmpty(shippingOrderModel.customerDetail.C_Phone)
                    && !string.IsNullOrEmpty(shippingOrderModel.customerDetail.C_Email)))
            {
                if (!string.IsNullOrEmpty(shippingOrderModel.customerDetail.C_Country) || !string.IsNullOrEmpty(shippingOrderModel.customerDetail.C_CountryCode))
                {
                    if (shippingOrderModel != null && shippingOrderModel.recipientDetail != null
                    && !string.IsNullOrEmpty(shippingOrderModel.recipientDetail.C_Address1)
                    && !string.IsNullOrEmpty(shippingOrderModel.recipientDetail.Name)
                    && !string.IsNullOrEmpty(shippingOrderModel.recipientDetail.CompanyName)
                    && !string.IsNullOrEmpty(shippingOrderModel.recipientDetail.C_City)
                    && !string.IsNullOrEmpty(shippingOrderModel.recipientDetail.Name)
                    && !string.IsNullOrEmpty(shippingOrderModel.recipientDetail.C_PostalCode)
                    && !string.IsNullOrEmpty(shippingOrderModel.recipientDetail.C_Phone)
                    && !string.IsNullOrEmpty(shippingOrderModel.recipientDetail.C_Email))
                    {
                        if (!string.IsNullOrEmpty(shippingOrderModel.recipientDetail.C_Country) || !string.IsNullOrEmpty(shippingOrderModel.recipientDetail.C_CountryCode))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Validates both addresses and reports every problem, collection messages first, then
        /// delivery, joined by CRLF. A missing model or either detail fails with an empty message.
        /// Each field allows 32 characters, and state and postcode are required only when a country
        /// code is set and the country needs them.
        /// </summary>
        public void ValidateShipmentAddressInputs(ShippingOrderModel shippingOrderModel, out bool validateSuccessfully, out string validationErrorMsg)
        {
            validateSuccessfully = true;
            validationErrorMsg = "";
            if (shippingOrderModel == null || (shippingOrderModel != null && shippingOrderModel.customerDetail == null)
                || (shippingOrderModel != null && shippingOrderModel.recipientDetail == null))
            {
                validateSuccessfully = false;
                validationErrorMsg = "";
                return;
            }
            #region Validating Collection address
            // Each failing rule appends a line and clears validateSuccessfully; checking goes on
            // after a failure so the user sees all problems at once.
            if (string.IsNullOrEmpty(shippingOrderModel.customerDetail.C_Address1))
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.PleaseEnterAddress1ForAddressValidationMsg, ZalmeRexStringResource.CollectionText);
                validateSuccessfully = false;
            }
            else if (shippingOrderModel.customerDetail.C_Address1.Length > 32)
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.Address1LengthShouldBeBelow32ForAddressValidationMsg, ZalmeRexStringResource.CollectionText);
                validateSuccessfully = false;
            }

            if (!string.IsNullOrEmpty(shippingOrderModel.customerDetail.C_Address2) && shippingOrderModel.customerDetail.C_Address2.Length > 32)
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.Address2LengthShouldBeBelow32ForAddressValidationMsg, ZalmeRexStringResource.CollectionText);
                validateSuccessfully = false;
            }
            if (!string.IsNullOrEmpty(shippingOrderModel.customerDetail.C_Address3) && shippingOrderModel.customerDetail.C_Address3.Length > 32)
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.Address3LengthShouldBeBelow32ForAddressValidationMsg, ZalmeRexStringResource.CollectionText);
                validateSuccessfully = false;
            }
            if (!string.IsNullOrEmpty(shippingOrderModel.customerDetail.C_CountryCode) && ShouldShowState(shippingOrderModel.customerDetail.C_CountryCode) && string.IsNullOrEmpty(shippingOrderModel.customerDetail.C_State))
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.PleaseProvideStateForAddressValidationMsg, ZalmeRexStringResource.CollectionText);
                validateSuccessfully = false;
            }
            if (string.IsNullOrEmpty(shippingOrderModel.customerDetail.C_City))
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.PleaseEnterCityForAddressValidationMsg, ZalmeRexStringResource.CollectionText);
                validateSuccessfully = false;
            }
            else if (shippingOrderModel.customerDetail.C_City.Length > 32)
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.CityLengthShouldBeBelow32ForAddressValidationMsg, ZalmeRexStringResource.CollectionText);
                validateSuccessfully = false;
            }
            if (!string.IsNullOrEmpty(shippingOrderModel.customerDetail.C_CountryCode) && ShouldShowPostcode(shippingOrderModel.customerDetail.C_CountryCode) && string.IsNullOrEmpty(shippingOrderModel.customerDetail.C_PostalCode))
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.PleaseEnterPostcodeForAddressValidationMsg, ZalmeRexStringResource.CollectionText);
                validateSuccessfully = false;
            }
            else if (!string.IsNullOrEmpty(shippingOrderModel.customerDetail.C_CountryCode) && ShouldShowPostcode(shippingOrderModel.customerDetail.C_CountryCode) && shippingOrderModel.customerDetail.C_PostalCode.Length > 32)
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.PostcodeLengthShouldBeBelow32ForAddressValidationMsg, ZalmeRexStringResource.CollectionText);
                validateSuccessfully = false;
            }
            if (string.IsNullOrEmpty(shippingOrderModel.customerDetail.C_CountryCode))
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.PleaseProvideCountryForAddressValidationMsg, ZalmeRexStringResource.CollectionText);
                validateSuccessfully = false;
            }
            if (string.IsNullOrEmpty(shippingOrderModel.customerDetail.CompanyName))
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.PleaseEnterCompanyNameForAddressValidationMsg, ZalmeRexStringResource.CollectionText);
                validateSuccessfully = false;
            }
            else if (shippingOrderModel.customerDetail.CompanyName.Length > 32)
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.CompanyNameLengthShouldBeBelow32ForAddressValidationMsg, ZalmeRexStringResource.CollectionText);
                validateSuccessfully = false;
            }
            if (string.IsNullOrEmpty(shippingOrderModel.customerDetail.Name))
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.PleaseEnterContactNameForAddressValidationMsg, ZalmeRexStringResource.CollectionText);
                validateSuccessfully = false;
            }
            else if (shippingOrderModel.customerDetail.Name.Length > 32)
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.ContactNameLengthShouldBeBelow32ForAddressValidationMsg, ZalmeRexStringResource.CollectionText);
                validateSuccessfully = false;
            }
            if (!string.IsNullOrEmpty(shippingOrderModel.customerDetail.C_PhoneDialCode) && shippingOrderModel.customerDetail.C_PhoneDialCode.Length > 32)
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.PleaseProvideValidPhoneDialCodeForAddressValidationMsg, ZalmeRexStringResource.CollectionText);
                validateSuccessfully = false;
            }
            if (string.IsNullOrEmpty(shippingOrderModel.customerDetail.C_Phone))
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.PleaseEnterPhoneNumberForAddressValidationMsg, ZalmeRexStringResource.CollectionText);
                validateSuccessfully = false;
            }
            else if (shippingOrderModel.customerDetail.C_Phone.Length > 32)
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.PleaseProvideValidPhoneNumberForAddressValidationMsg, ZalmeRexStringResource.CollectionText);
                validateSuccessfully = false;
            }
            else if (!ApplicationUtility.IsValidPhoneNumber(shippingOrderModel.customerDetail.C_Phone.Replace(" ", "")))
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.PleaseProvideValidPhoneNumberForAddressValidationMsg, ZalmeRexStringResource.CollectionText);
                validateSuccessfully = false;
            }
            if (string.IsNullOrEmpty(shippingOrderModel.customerDetail.C_Email))
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.PleaseProvideValidEmailForAddressValidationMsg, ZalmeRexStringResource.CollectionText);
                validateSuccessfully = false;
            }
            else if (shippingOrderModel.customerDetail.C_Email.Length > 32)
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.PleaseProvideValidEmailForAddressValidationMsg, ZalmeRexStringResource.CollectionText);
                validateSuccessfully = false;
            }
            else if (!ApplicationUtility.IsValidEmail(shippingOrderModel.customerDetail.C_Email))
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.PleaseProvideValidEmailForAddressValidationMsg, ZalmeRexStringResource.CollectionText);
                validateSuccessfully = false;
            }
            #endregion
            #region Validating DEelivery address
            if (string.IsNullOrEmpty(shippingOrderModel.recipientDetail.C_Address1))
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.PleaseEnterAddress1ForAddressValidationMsg, ZalmeRexStringResource.DeliveryText);
                validateSuccessfully = false;
            }
            else if (shippingOrderModel.recipientDetail.C_Address1.Length > 32)
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.Address1LengthShouldBeBelow32ForAddressValidationMsg, ZalmeRexStringResource.DeliveryText);
                validateSuccessfully = false;
            }

            if (!string.IsNullOrEmpty(shippingOrderModel.recipientDetail.C_Address2) && shippingOrderModel.recipientDetail.C_Address2.Length > 32)
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.Address2LengthShouldBeBelow32ForAddressValidationMsg, ZalmeRexStringResource.DeliveryText);
                validateSuccessfully = false;
            }
            if (!string.IsNullOrEmpty(shippingOrderModel.recipientDetail.C_Address3) && shippingOrderModel.recipientDetail.C_Address3.Length > 32)
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.Address3LengthShouldBeBelow32ForAddressValidationMsg, ZalmeRexStringResource.DeliveryText);
                validateSuccessfully = false;
            }
            if (!string.IsNullOrEmpty(shippingOrderModel.recipientDetail.C_CountryCode) && ShouldShowState(shippingOrderModel.recipientDetail.C_CountryCode) && string.IsNullOrEmpty(shippingOrderModel.recipientDetail.C_State))
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.PleaseProvideStateForAddressValidationMsg, ZalmeRexStringResource.DeliveryText);
                validateSuccessfully = false;
            }
            if (string.IsNullOrEmpty(shippingOrderModel.recipientDetail.C_City))
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.PleaseEnterCityForAddressValidationMsg, ZalmeRexStringResource.DeliveryText);
                validateSuccessfully = false;
            }
            else if (shippingOrderModel.recipientDetail.C_City.Length > 32)
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.CityLengthShouldBeBelow32ForAddressValidationMsg, ZalmeRexStringResource.DeliveryText);
                validateSuccessfully = false;
            }
            if (!string.IsNullOrEmpty(shippingOrderModel.recipientDetail.C_CountryCode) && ShouldShowPostcode(shippingOrderModel.recipientDetail.C_CountryCode) && string.IsNullOrEmpty(shippingOrderModel.recipientDetail.C_PostalCode))
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.PleaseEnterPostcodeForAddressValidationMsg, ZalmeRexStringResource.DeliveryText);
                validateSuccessfully = false;
            }
            else if (!string.IsNullOrEmpty(shippingOrderModel.recipientDetail.C_CountryCode) && ShouldShowPostcode(shippingOrderModel.recipientDetail.C_CountryCode) && shippingOrderModel.recipientDetail.C_PostalCode.Length > 32)
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.PostcodeLengthShouldBeBelow32ForAddressValidationMsg, ZalmeRexStringResource.DeliveryText);
                validateSuccessfully = false;
            }
            if (string.IsNullOrEmpty(shippingOrderModel.recipientDetail.C_CountryCode))
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.PleaseProvideCountryForAddressValidationMsg, ZalmeRexStringResource.DeliveryText);
                validateSuccessfully = false;
            }
            if (string.IsNullOrEmpty(shippingOrderModel.recipientDetail.CompanyName))
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.PleaseEnterCompanyNameForAddressValidationMsg, ZalmeRexStringResource.DeliveryText);
                validateSuccessfully = false;
            }
            else if (shippingOrderModel.recipientDetail.CompanyName.Length > 32)
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.CompanyNameLengthShouldBeBelow32ForAddressValidationMsg, ZalmeRexStringResource.DeliveryText);
                validateSuccessfully = false;
            }
            if (string.IsNullOrEmpty(shippingOrderModel.recipientDetail.Name))
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.PleaseEnterContactNameForAddressValidationMsg, ZalmeRexStringResource.DeliveryText);
                validateSuccessfully = false;
            }
            else if (shippingOrderModel.recipientDetail.Name.Length > 32)
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.ContactNameLengthShouldBeBelow32ForAddressValidationMsg, ZalmeRexStringResource.DeliveryText);
                validateSuccessfully = false;
            }
            if (!string.IsNullOrEmpty(shippingOrderModel.recipientDetail.C_PhoneDialCode) && shippingOrderModel.recipientDetail.C_PhoneDialCode.Length > 32)
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.PleaseProvideValidPhoneDialCodeForAddressValidationMsg, ZalmeRexStringResource.DeliveryText);
                validateSuccessfully = false;
            }
            if (string.IsNullOrEmpty(shippingOrderModel.recipientDetail.C_Phone))
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.PleaseEnterPhoneNumberForAddressValidationMsg, ZalmeRexStringResource.DeliveryText);
                validateSuccessfully = false;
            }
            else if (shippingOrderModel.recipientDetail.C_Phone.Length > 32)
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.PleaseProvideValidPhoneNumberForAddressValidationMsg, ZalmeRexStringResource.DeliveryText);
                validateSuccessfully = false;
            }
            else if (!ApplicationUtility.IsValidPhoneNumber(shippingOrderModel.recipientDetail.C_Phone))
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.PleaseProvideValidPhoneNumberForAddressValidationMsg, ZalmeRexStringResource.DeliveryText);
                validateSuccessfully = false;
            }
            if (string.IsNullOrEmpty(shippingOrderModel.recipientDetail.C_Email))
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.PleaseProvideValidEmailForAddressValidationMsg, ZalmeRexStringResource.DeliveryText);
                validateSuccessfully = false;
                // The delivery email checks end the method early, but they are the last checks, so
                // no other message is skipped.
                return;
            }
            if (shippingOrderModel.recipientDetail.C_Email.Length > 32)
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.PleaseProvideValidEmailForAddressValidationMsg, ZalmeRexStringResource.DeliveryText);
                validateSuccessfully = false;
                return;
            }
            if (!ApplicationUtility.IsValidEmail(shippingOrderModel.recipientDetail.C_Email))
            {
                if (!string.IsNullOrEmpty(validationErrorMsg))
                {
                    validationErrorMsg += "\r\n";
                }
                validationErrorMsg += string.Format(ZalmeRexStringResource.PleaseProvideValidEmailForAddressValidationMsg, ZalmeRexStringResource.DeliveryText);
                validateSuccessfully = false;
            }
            #endregion
        }

        /// <summary>
        /// For a DHL Parcel service the collection type is set to the CollectionTypes item whose
        /// value is ToBeCollectedToday, and that value is stored as a number in
        /// shippingDetail.CollectionType. Other services keep their setting.
        /// </summary>
        public void ManageCollectionoption(ref ShippingOrderModel shippingOrderModel)
        {
            #region
            //Collection type option is there for method only.
            if (shippingOrderModel != null && shippingOrderModel.shippingOrder != null
                && shippingOrderModel.shippingOrder.PackageShipmentDetail != null &&
                                                        shippingOrderModel.shippingOrder.PackageShipmentDetail.Service != null
                                                          && !string.IsNullOrEmpty(shippingOrderModel.shippingOrder.PackageShipmentDetail.Service.Name)
                                                          && shippingOrderModel.shippingOrder.PackageShipmentDetail.Service.Name.ToLower().Equals("dhl parcel".ToLower()))
            {
                shippingOrderModel.shippingOrder.PackageShipmentDetail.CollectionType = shippingOrderModel.shippingOrder.PackageShipmentDetail.CollectionTypes
                                                                                        .FirstOrDefault(c => c.Value.Equals(((int)GlobalTypes.CollectionType.ToBeCollectedToday).ToString()));
                if (shippingOrderModel.shippingDetail != null)
                {
                    shippingOrderModel.shippingDetail.CollectionType = ApplicationUtility.ParserStringToInt(shippingOrderModel.shippingOrder.PackageShipmentDetail.CollectionType.Value);
                }
            }
            #endregion
        }

        /// <summary>
        /// Applies the packaging screen's entries: units are normalised, addresses refreshed and
        /// the DHL Parcel collection option set, then reference, description, insurance cover,
        /// dangerous-goods flag, custom values and ATL text are written. The first three calls and
        /// the custom-value flag read shippingOrder and PackageShipmentDetail before the null
        /// checks below, so both must already exist.
        /// </summary>
        public void SetShipmentDataForPackagingScreen(ref ShippingOrderModel shippingOrderModel, string customerRef, string description, double enhancedCover, bool isEnhancedCoverSelected, decimal totalCustomValue, string atlDescriptionText, bool allowATL, bool IsDangerousGood)
        {
            #region
            ManageShipmentPackagingDetailsWeightAndDimentions(ref shippingOrderModel);
            ManageShipmentCollectionAndDeliveryAddressDetails(ref shippingOrderModel);
            ManageCollectionoption(ref shippingOrderModel);
            // fillShippingOrderCustomValue follows the current custom-value visibility, so that
            // flag must be set before this call.
            shippingOrderModel.fillShippingOrderCustomValue = shippingOrderModel.shippingOrder.PackageShipmentDetail.IsVisibleCustomValue;

            if (shippingOrderModel.shippingDetail == null)
            {
                shippingOrderModel.shippingDetail = new ShippingDetail();
            }

            shippingOrderModel.shippingDetail.CustomerReference = customerRef;
            shippingOrderModel.shippingDetail.Description = description;

            if (shippingOrderModel.shippingOrder == null)
            {
                shippingOrderModel.shippingOrder = new ShippingOrderDTO();
            }
            if (shippingOrderModel.shippingOrder.PackageShipmentDetail == null)
            {
                shippingOrderModel.shippingOrder.PackageShipmentDetail = new PackageShipmentDetailDTO();
            }
            shippingOrderModel.shippingOrder.PackageShipmentDetail.CustomerReference = customerRef;
            shippingOrderModel.shippingOrder.PackageShipmentDetail.Description = description;
            SetShipmentOrderInsuranceValue(ref shippingOrderModel, enhancedCover.ToString(), isEnhancedCoverSelected);
            shippingOrderModel.shippingOrder.PackageShipmentDetail.IsDangerousGoods = IsDangerousGood;
            // When the custom value is shown, the total is split evenly across package lines. Each
            // share is rounded to 2 decimals, or to 4 when that gives 0: 100 over 3 lines gives
            // 33.33 each, 0.01 over 3 gives 0.0033. A total of 0 or below sets every line to 0.
            // Math.Round rounds halves to even by default.
            if (ShouldShowCustomValue(shippingOrderModel) && shippingOrderModel != null && shippingOrderModel.shippingOrder != null && shippingOrderModel.shippingOrder.PackageShipmentDetail != null && shippingOrderModel.shippingOrder.PackageShipmentDetail.PackageDetail != null && shippingOrderModel.shippingOrder.PackageShipmentDetail.PackageDetail.Count > 0)
            {
                foreach (var packageDetai in shippingOrderModel.shippingOrder.PackageShipmentDetail.PackageDetail)
                {
                    decimal eachpkgCustomValue = totalCustomValue > 0 ? (totalCustomValue / shippingOrderModel.shippingOrder.PackageShipmentDetail.PackageDetail.Count) : 0;
                    decimal newCustomValue1 = eachpkgCustomValue;
                    if (eachpkgCustomValue > 0)
                    {
                        newCustomValue1 = Math.Round(eachpkgCustomValue, 2);
                        if (newCustomValue1 == 0)
                        {
                            newCustomValue1 = Math.Round(eachpkgCustomValue, 4);
                        }
                    }
                    packageDetai.CustomValue = newCustomValue1;
                }
            }
            if (shippingOrderModel != null && shippingOrderModel.shippingOrder != null && shippingOrderModel.shippingOrder.PackageShipmentDetail != null)
            {
                shippingOrderModel.shippingOrder.PackageShipmentDetail.AllowATL = allowATL;
                // With ATL allowed the special instruction becomes the ATL text; without it the
                // existing instruction is kept, not cleared.
                shippingOrderModel.shippingOrder.PackageShipmentDetail.SpecialInstruction = shippingOrderModel.shippingOrder.PackageShipmentDetail.AllowATL ? atlDescriptionText : shippingOrderModel.shippingOrder.PackageShipmentDetail.SpecialInstruction;
            }
            #endregion
        }

        /// <summary>
        /// True only for a carrier named tnt, any case, under a culture other than en-AU.
        /// </summary>
        private bool IsPhoneDialCodeRequired(string cultureCode, string carrierName)
        {
            #region

            if (!cultureCode.Equals("en-AU") && carrierName.ToLower().Equals("tnt"))
            {
                return true;
            }
            return false;

            #endregion
        }

        /// <summary>
        /// Delivery email is optional for ups and tnt, any case, and required for every other
        /// carrier; the name must not be null.
        /// </summary>
        public bool IsDeliveryEmailRequired(string carrierName)
        {
            if (carrierName.ToLower().Equals("ups") || carrierName.ToLower().Equals("tnt"))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gives the icon, name and cut-off text for the option at position, which must be a valid
        /// index. The pickup info is split into date and cut-off texts first; only the two
        /// collected options show a cut-off line, as "&lt;cut-off text&gt; - &lt;time&gt;", and
        /// only when a time came back. Unknown values give three empty strings.
        /// </summary>
        public void GetShipmenentCollectionOptionNameIconText(List<CollectionOptionItemDTO> collectionOptionItems, int position, string pickupDateTimeInfo, out string collectionOptionName, out string collectionOptionIconText, out string cutOfTimeValueText)
        {
            string dateText = "", cutOfTimeText = "";
            GetShipmentQuotePickupDateTextAndMessage(pickupDateTimeInfo, out dateText, out cutOfTimeText);
            // Put - PUP in the collection options
            if (collectionOptionItems[position].Value.Equals(((int)GlobalTypes.CollectionType.Put_Together_in_The_Next_Colections).ToString()))
            {
                collectionOptionIconText = ZalmeRexStringResource.FontIconAutoShip;
                collectionOptionName = collectionOptionItems[position].Name;
                cutOfTimeValueText = !string.IsNullOrEmpty(cutOfTimeText) ? ZalmeRexStringResource.CutOffTimeText + " - " + cutOfTimeText : "";
            }
            // Currently Collected Today (not PUP) - 500/600
            else if (collectionOptionItems[position].Value.Equals(((int)GlobalTypes.CollectionType.ToBeCollectedToday).ToString()))
            {
                collectionOptionIconText = ZalmeRexStringResource.FontIcon24Hours;
                collectionOptionName = collectionOptionItems[position].Name;
                cutOfTimeValueText = !string.IsNullOrEmpty(cutOfTimeText) ? ZalmeRexStringResource.CutOffTimeText + " - " + cutOfTimeText : "";
            }
            // 1-2 Days
            else if (collectionOptionItems[position].Value.Equals(((int)GlobalTypes.CollectionType.Drop_off_or_Collection_Point).ToString()) || collectionOptionItems[position].Value.Equals(((int)GlobalTypes.CollectionType.Warehouse).ToString()))
            {
                collectionOptionIconText = ZalmeRexStringResource.FontIconReturn;
                // The name comes from the item with the Warehouse value when there is one,
                // otherwise from the Drop_off_or_Collection_Point item, so both values of this
                // branch show the same name.
                var dropOffLocationName = collectionOptionItems.FirstOrDefault(c => c.Value.Equals(((int)GlobalTypes.CollectionType.Warehouse).ToString()));
                var warehouseName = collectionOptionItems.FirstOrDefault(c => c.Value.Equals(((int)GlobalTypes.CollectionType.Drop_off_or_Collection_Point).ToString()));
                collectionOptionName = (dropOffLocationName != null ? dropOffLocationName.Name : (" " + ZalmeRexStringResource.OrText + " " + warehouseName) != null ? warehouseName.Name : "");
                cutOfTimeValueText = "";
            }
            else if (collectionOptionItems[position].Value.Equals(((int)GlobalTypes.CollectionType.PaymentExchange).ToString()))
            {
                collectionOptionIconText = ZalmeRexStringResource.FontIconShop;
                collectionOptionName = collectionOptionItems[position].Name;
                cutOfTimeValueText = "";
            }
            else
            {
                collectionOptionIconText = "";
                collectionOptionName = "";
                cutOfTimeValueText = "";
            }
        }

        /// <summary>
        /// Splits the collection phone into number and dial code when C_Phone holds the shipment
        /// separator, otherwise keeps both fields. The model's own customerDetail is changed and
        /// returned, not a copy, and it must not be null.
        /// </summary>
        public CustomerDetail GetCollectionAddressCustomerDetailObjByShipmentMode(ShippingOrderModel shippingOrderModel)
        {
            #region

            CustomerDetail colModel = shippingOrderModel.customerDetail;
            string phoneNum = "", dialCode = "";
            if (!string.IsNullOrEmpty(colModel.C_Phone) && colModel.C_Phone.Contains(ZalmeRex.Constants.ApplicationConstants.SHIPMENT_PHONE_NUMBER_SEPERATOR))
            {
                // The combined text is split into number and dial code, which then replace both
                // fields below.
                ParseAndGetShipmentPhoneNumberInfoArray(colModel.C_Phone, out phoneNum, out dialCode);
            }
            else
            {
                phoneNum = colModel.C_Phone;
                dialCode = colModel.C_PhoneDialCode;
            }
            colModel.C_Phone = phoneNum;
            colModel.C_PhoneDialCode = dialCode;
            return colModel;

            #endregion
        }

        /// <summary>
        /// Delivery-side twin of the method above, working on recipientDetail in place.
        /// </summary>
        public CustomerDetail GetDeliveryAddressCustomerDetailObjByShipmentMode(ShippingOrderModel shippingOrderModel)
        {
            #region

            CustomerDetail delModel = shippingOrderModel.recipientDetail;
            string phoneNum = "", dialCode = "";
            if (!string.IsNullOrEmpty(delModel.C_Phone) && delModel.C_Phone.Contains(ZalmeRex.Constants.ApplicationConstants.SHIPMENT_PHONE_NUMBER_SEPERATOR))
            {
                ParseAndGetShipmentPhoneNumberInfoArray(delModel.C_Phone, out phoneNum, out dialCode);
            }
            else
            {
                phoneNum = delModel.C_Phone;
                dialCode = delModel.C_PhoneDialCode;
            }
            delModel.C_Phone = phoneNum;
            delModel.C_PhoneDialCode = dialCode;
            return delModel;

            #endregion
        }

        /// <summary>
        /// Shows the net charge without VAT, rounded to two decimals, after the stored currency
        /// symbol. While data has changed, or when the price is 0 or less, including a missing
        /// quote, "-.--" shows instead. For example TotalNetCharge 120 and VATCharge 20 show 100
        /// after the symbol, and the same quote with isDataChanged true shows "-.--".
        /// </summary>
        public string GetPriceValueToShowOnShipmentUI(QuoteDetail quoteDetail, bool isDataChanged)
        {
            decimal totalPrice = quoteDetail != null ? quoteDetail.TotalNetCharge - quoteDetail.VATCharge : 0;
            totalPrice = GetRoundedTwoDecimalDigitalValue(totalPrice);
            return isDataChanged || totalPrice <= 0 ? GetCurrencySymbolFromPreference() + "-.--" : GetCurrencySymbolFromPreference() + totalPrice;
        }

        /// <summary>
        /// Returns true when any of country, state, postcode or city differs. Nulls count as empty
        /// strings, so null and "" match, and comparison is ordinal and case-sensitive, so "ab1"
        /// against "AB1" counts as a change.
        /// </summary>
        public bool CheckShipmentAddresChange(string previousCollectionAddressCountryCode, string previousCollectionAddressStateCode, string previousCollectionAddressPostCode, string previousCollectionAddressCityName,
            string newCollectionAddressCountryCode, string newCollectionAddressStateCode, string newCollectionAddressPostCode, string newCollectionAddressCityName)
        {
            previousCollectionAddressCountryCode = previousCollectionAddressCountryCode == null ? "" : previousCollectionAddressCountryCode;
            previousCollectionAddressStateCode = previousCollectionAddressStateCode == null ? "" : previousCollectionAddressStateCode;
            previousCollectionAddressPostCode = previousCollectionAddressPostCode == null ? "" : previousCollectionAddressPostCode;
            previousCollectionAddressCityName = previousCollectionAddressCityName == null ? "" : previousCollectionAddressCityName;
            newCollectionAddressCountryCode = newCollectionAddressCountryCode == null ? "" : newCollectionAddressCountryCode;
            newCollectionAddressStateCode = newCollectionAddressStateCode == null ? "" : newCollectionAddressStateCode;
            newCollectionAddressPostCode = newCollectionAddressPostCode == null ? "" : newCollectionAddressPostCode;
            newCollectionAddressCityName = newCollectionAddressCityName == null ? "" : newCollectionAddressCityName;
            if (previousCollectionAddressCountryCode.Equals(newCollectionAddressCountryCode) && previousCollectionAddressStateCode.Equals(newCollectionAddressStateCode) && previousCollectionAddressPostCode.Equals(newCollectionAddressPostCode) && previousCollectionAddressCityName.Equals(newCollectionAddressCityName))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Calls FillCustomerDetails only when the order's collection address has a country, city
        /// and postcode and at least one of country, state, postcode or city differs from
        /// customerDetail.
        /// </summary>
        public void ManageShipmentCustomerAddressDetails(ref ShippingOrderModel shippingOrderModel)
        {
            if (shippingOrderModel != null && shippingOrderModel.customerDetail != null && shippingOrderModel.shippingOrder != null && shippingOrderModel.shippingOrder.CollectionAddress != null && !string.IsNullOrEmpty(shippingOrderModel.shippingOrder.CollectionAddress.CountryCode)
                  && !string.IsNullOrEmpty(shippingOrderModel.shippingOrder.CollectionAddress.City)
                  && !string.IsNullOrEmpty(shippingOrderModel.shippingOrder.CollectionAddress.PostalCode)
                  && CheckShipmentAddresChange(shippingOrderModel.customerDetail.C_CountryCode, shippingOrderModel.customerDetail.C_State, shippingOrderModel.customerDetail.C_PostalCode, shippingOrderModel.customerDetail.C_City, shippingOrderModel.shippingOrder.CollectionAddress.CountryCode, shippingOrderModel.shippingOrder.CollectionAddress.StateCode, shippingOrderModel.shippingOrder.CollectionAddress.PostalCode, shippingOrderModel.shippingOrder.CollectionAddress.City))
            {
                FillCustomerDetails(ref shippingOrderModel);
            }
        }

        /// <summary>
        /// For a paperless invoice makes sure a first description row exists, gives it quantity "1"
        /// when empty and, when its unit price is empty, the sum of package custom values, e.g.
        /// 25.5 and 10 give "35.5". Exceptions are swallowed, so missing parts leave the model as
        /// far as it got.
        /// </summary>
        public void HandleShipmentAdditionalPackageDescriptionForAlreadyHaveOneCase(ref ShippingOrderModel shippingOrderModel)
        {
            #region

            try
            {
                if (ApplicationUtility.ParserStringToInt(shippingOrderModel.additionalShipment.Invoice) == (int)GlobalTypes.CommercialInvoice.PaperLess)
                {
                    CommodityDescriptionDTO commodityDescriptionDTO = new CommodityDescriptionDTO();
                    if (shippingOrderModel.additionalShipment.AdditionalPackageDescription == null
                        || (shippingOrderModel.additionalShipment.AdditionalPackageDescription != null && shippingOrderModel.additionalShipment.AdditionalPackageDescription.Count == 0))
                    {
                        shippingOrderModel.additionalShipment.AdditionalPackageDescription = new List<CommodityDescriptionDTO>();
                        shippingOrderModel.additionalShipment.AdditionalPackageDescription.Add(commodityDescriptionDTO);
                    }
                    else
                    {
                        // An existing first row is edited in place; rows after it are not touched.
                        commodityDescriptionDTO = shippingOrderModel.additionalShipment.AdditionalPackageDescription[0];
                    }
                    commodityDescriptionDTO.Quantity = string.IsNullOrEmpty(commodityDescriptionDTO.Quantity) ? "1" : commodityDescriptionDTO.Quantity;
                    decimal packageDetailCustomValue = shippingOrderModel.shippingOrder.PackageShipmentDetail.PackageDetail.Sum(item => item.CustomValue);
                    commodityDescriptionDTO.UnitPrice = string.IsNullOrEmpty(commodityDescriptionDTO.UnitPrice) ? packageDetailCustomValue.ToString() : commodityDescriptionDTO.UnitPrice;
                }
            }
            catch (Exception)
            {
            }

            #endregion
        }

        public string CreateDimewntionsStr(ShippingOrderModel shippingOrderModel, ShippingQuoteDTO shippingQuoteDTO)
        {
            #region
            string dims = shippingQuoteDTO != null && !string.IsNullOrEmpty(shippingQuoteDTO.Dimension) ? shippingQuoteDTO.Dimension : "";
            if (string.IsNullOrEmpty(dims) && shippingOrderModel != null && shippingOrderModel.shippingOrder != null && shippingOrderModel.shippingOrder.PackageShipmentDetail != null && shippingOrderModel.shippingOrder.PackageShipmentDetail.PackageDetail != null)
            {
                double dimW = 0, dimL = 0, dimH = 0;
                foreach (var package in shippingOrderModel.shippingOrder.PackageShipmentDetail.PackageDetail)
                {
                    dimW += ApplicationUtility.ParserStringToDouble(package.Width);
                    dimL += ApplicationUtility.ParserStringToDouble(package.Length);
                    dimH += ApplicationUtility.ParserStringToDouble(package.Height);
                }
                // Default double formatting prints 15.5 as 15.5 and whole numbers without
                // decimals.
                dims = dimL + " x " + dimW + " x " + dimH + " " + GetDefaultDimensionUnit() + "(s)";
            }
            return dims;
            #endregion
        }

        /// <summary>
        /// A label delivery method is required only for import shipments whose service is named
        /// ups; the result is also stored in IsVisibleLabelDeliveryMethod, so calling this updates
        /// the form. Missing parts give false without touching the flag.
        /// </summary>
        public bool IsLabelDeliveryMethodRequired(ShippingOrderModel shippingOrderModel)
        {
            bool labelDelMethodRequired = false;
            if (shippingOrderModel != null && shippingOrderModel.shippingDetail != null && shippingOrderModel.shippingOrder != null && shippingOrderModel.shippingOrder.PackageShipmentDetail != null)
            {
                // The service name is compared in lower case, so "UPS" and "ups" both count; a
                // missing service or name gives false.
                labelDelMethodRequired = shippingOrderModel.shippingDetail.ShipmentMode == GlobalTypes.ShipmentMode.Import &&
                                            (shippingOrderModel.shippingOrder.PackageShipmentDetail.Service != null &&
                                                                    !string.IsNullOrEmpty(shippingOrderModel.shippingOrder.PackageShipmentDetail.Service.Name) &&
                                                                     shippingOrderModel.shippingOrder.PackageShipmentDetail.Service.Name.ToLower().Equals("ups".ToLower()));
                shippingOrderModel.shippingOrder.PackageShipmentDetail.IsVisibleLabelDeliveryMethod = labelDelMethodRequired;
            }
            else
            {
                labelDelMethodRequired = false;
            }
            return labelDelMethodRequired;
        }

        /// <summary>
        /// ATL options show for startrack, and for tnt or fastway only when both addresses share a
        /// country and the Australia culture is set. A service with an empty code hides them, and
        /// any exception, such as a missing address, also hides them.
        /// </summary>
        public void ShowHideATL(ShippingOrderModel shippingOrderModel, out bool isVisibleATL, out bool isVisibleATLDescription)
        {
            try
            {
                // Country codes are compared after ToLower, so "au" and "AU" match.
                var isAUCulture = (shippingOrderModel.shippingOrder.CollectionAddress.CountryCode.ToLower() == shippingOrderModel.shippingOrder.DeliveryAddress.CountryCode.ToLower() && IsAustraliaCultureSet());
                if (!string.IsNullOrEmpty(shippingOrderModel.shippingOrder.PackageShipmentDetail.Service.Code))
                {
                    var serviceName = shippingOrderModel.shippingOrder.PackageShipmentDetail.Service.Name.ToLower();
                    if (serviceName == "startrack")
                    {
                        isVisibleATL = true;
                        isVisibleATLDescription = true;
                    }
                    else if (serviceName == "tnt" && isAUCulture)
                    {
                        isVisibleATL = true;
                        isVisibleATLDescription = true;
                    }
                    else if (serviceName == "fastway" && isAUCulture)
                    {
                        isVisibleATL = true;
                        isVisibleATLDescription = true;
                    }
                    else
                    {
                        isVisibleATL = false;
                        isVisibleATLDescription = false;
                    }
                }
                else
                {
                    isVisibleATL = false;
                    isVisibleATLDescription = false;
                }
            }
            catch (Exception)
            {
                isVisibleATL = false;
                isVisibleATLDescription = false;
            }
        }

        /// <summary>
        /// Belgium and Netherlands cultures show the dangerous-goods option and the hazardous file
        /// upload; elsewhere only the dangerous-goods option is hidden and the upload flag keeps
        /// its value.
        /// </summary>
        public void ShowHideHazardous(ref ShippingOrderModel shippingOrderModel)
        {
            if (IsBelgiumCultureSet() || IsNetherLandsCultureSet())
            {
                shippingOrderModel.shippingOrder.PackageShipmentDetail.IsVisibleDangerousGoods = true;
                shippingOrderModel.shippingOrder.PackageShipmentDetail.IsVisibleHazadousFileUpload = true;
            }
            else
            {
                shippingOrderModel.shippingOrder.PackageShipmentDetail.IsVisibleDangerousGoods = false;
            }
        }

        /// <summary>
        /// Applies an address picked from the address book to the collection or delivery details.
        /// If a country is already chosen and the picked address has another, it stops with a
        /// message and changes nothing. Otherwise it fills the model's own detail object, reports
        /// whether country, state, postcode or city changed, resolves the selected country, asks
        /// for a states lookup when only a state code is known, and builds the RecipientDTO for
        /// saving.
        /// </summary>
        public void HandleShipmetnAddressOnAddressSelect(int id, string reference, string address1, string address2,
                string address3, string name, string company, string phoneDialCode, string phoneNumber, string email,
                StatesDTO state, string stateName, string stateCode, CountryDTO country, string countryName, string countryCode, bool isResidential, string city,
                string postCode, bool isdeliveryAddress, List<CountryDTO> countries, ref ShippingOrderModel shippingOrderModel,
                ref CountryDTO selectedCountry, ref StatesDTO selectedState, ref RecipientDTO recipientDTO,
                out bool isAddressDataChnaged, out bool shouldCallGetStatesApi, out string validationErrorMsg
                ) //Handle Shipment Address On Select
        {
            validationErrorMsg = "";
            shouldCallGetStatesApi = false;
            isAddressDataChnaged = false;
            if (selectedCountry != null)
            {
                // The picked country is the CountryDTO code, else countryCode, else empty; codes
                // are compared case-sensitively, so an address without any country is also refused
                // while a country is selected.
                if (!selectedCountry.Code.Equals(country != null ? country.Code : !string.IsNullOrEmpty(countryCode) ? countryCode : ""))
                {
                    validationErrorMsg = ZalmeRexStringResource.SelectedShipmentAddressCountryDiffFromPreAddressCountryMsg;
                    shouldCallGetStatesApi = false;
                    return;
                }
            }

            #region Set Address
            // From here a chosen country overrides whatever the picked address says.
            if (selectedCountry != null)
            {
                country = selectedCountry;
                countryName = selectedCountry.Name;
                countryCode = selectedCountry.Code;
            }
            // These helpers return the model's own customerDetail or recipientDetail after
            // splitting its phone, so writing to delvryAddr updates the model directly.
            CustomerDetail delvryAddr = isdeliveryAddress
                ? GetDeliveryAddressCustomerDetailObjByShipmentMode(shippingOrderModel)
                : GetCollectionAddressCustomerDetailObjByShipmentMode(shippingOrderModel);

            if (delvryAddr == null)
            {
                delvryAddr = new CustomerDetail();
            }
            // Codes fall back from object to code to name, e.g. no StatesDTO, an empty stateCode
            // and stateName "Ohio" store "Ohio" as C_State.
            countryCode = country != null ? country.Code : !string.IsNullOrEmpty(countryCode) ? countryCode : countryName;
            stateCode = state != null ? state.Code : !string.IsNullOrEmpty(stateCode) ? stateCode : stateName;
            // The change check runs before the fields are overwritten, comparing the old values
            // with the picked ones.
            isAddressDataChnaged = CheckShipmentAddresChange(delvryAddr.C_CountryCode, delvryAddr.C_State, delvryAddr.C_PostalCode, delvryAddr.C_City, countryCode, stateCode, postCode, city);
            delvryAddr.IsResidential = isResidential;
            delvryAddr.reference = reference;
            delvryAddr.Name = name;
            delvryAddr.C_Address1 = address1;
            delvryAddr.C_Address2 = address2;
            delvryAddr.C_Address3 = address3;
            delvryAddr.C_City = city;
            delvryAddr.C_State = stateCode;
            delvryAddr.C_Country = countryName;
            delvryAddr.C_CountryCode = countryCode;
            delvryAddr.C_PostalCode = postCode;
            delvryAddr.CompanyName = company;
            delvryAddr.C_PhoneDialCode = phoneDialCode;
            delvryAddr.C_Phone = phoneNumber;
            delvryAddr.C_Email = email;
            #endregion


            #region Set Country
            // With no CountryDTO the selection is looked up by code in countries; FirstOrDefault
            // leaves it null when no code matches.
            if (country != null)
            {
                selectedCountry = country;
            }
            else if (!string.IsNullOrEmpty(countryCode) && countries != null && countries.Count > 0)
            {
                selectedCountry = countries.FirstOrDefault(c => c.Code.Equals(countryCode));
            }
            else if (!string.IsNullOrEmpty(countryName) && countries != null && countries.Count > 0)
            {
                selectedCountry = countries.FirstOrDefault(c => c.Code.Equals(countryName));
            }
            else
            {
                selectedCountry = null;
            }
            #endregion

            #region Set State
            // Without a StatesDTO but with a state code and a country, selectedState keeps its old
            // value and the caller is told to load the states.
            if (state != null)
            {
                selectedState = state;
            }
            else if (!string.IsNullOrEmpty(stateCode) && selectedCountry != null)
            {
                //  need to call api to fetch countrystate data.
                shouldCallGetStatesApi = true;
            }
            #endregion

            #region Recipint DTO
            // The RecipientDTO uses the resolved CountryDTO, which may still be null when only a
            // code was given.
            recipientDTO = CreateAddEditRecipientApiCallReq(id, reference, isResidential, address1, address2, address3, city, country, name, company, phoneNumber, phoneDialCode, email, postCode, state);
            #endregion
        }

        /// <summary>
        /// Insurance type 1 labels the input as contents value; every other type as replacement
        /// value.
        /// </summary>
        public string GetInsuranceInputFieldLabel(ShippingOrderModel shippingOrderModel)
        {
            if (shippingOrderModel.shippingOrder.PackageShipmentDetail.InsuranceType == 1)
            {
                return ZalmeRexStringResource.ContentsValueText;
            }
            return ZalmeRexStringResource.CMN_Replacement_Value;
        }

        /// <summary>
        /// True when an insurance type other than 0 is set under a Netherlands or Belgium culture,
        /// or when ShouldShowInsuranceInputViewsForAU holds; otherwise it follows
        /// ShouldShowEnhanceCoverInputViews. For example type 2 under the Netherlands culture gives
        /// true.
        /// </summary>
        public bool ShouldShowEnhanceCoverInputValueUI(ShippingOrderModel shippingOrderModel)
        {
            if (shippingOrderModel.shippingOrder.PackageShipmentDetail.InsuranceType == 0 || (!IsNetherLandsCultureSet() && !IsBelgiumCultureSet()))
            {
                if (!ShouldShowInsuranceInputViewsForAU(shippingOrderModel))
                {
                    return ShouldShowEnhanceCoverInputViews(shippingOrderModel);
                }
            }
            return true;
        }

        /// <summary>
        /// Shows the enhanced-cover inputs when IsVisibleEnhancedCover is set and the culture is
        /// neither Belgium nor Netherlands, or when it is set under Australia for an
        /// isObleRoCustomer model.
        /// </summary>
        public bool ShouldShowEnhanceCoverInputViews(ShippingOrderModel shippingOrderModel)
        {
            return ((shippingOrderModel.shippingOrder.PackageShipmentDetail.IsVisibleEnhancedCover && !IsBelgiumCultureSet() && !IsNetherLandsCultureSet())
                            || (shippingOrderModel.shippingOrder.PackageShipmentDetail.IsVisibleEnhancedCover && IsAustraliaCultureSet() && shippingOrderModel.isObleRoCustomer));
        }

        public bool ShouldShowInsuranceInputViewsForBEAndNL()
        {
            return (IsNetherLandsCultureSet() || IsBelgiumCultureSet());
        }

        /// <summary>
        /// True under the Australia culture for a model whose isObleRoCustomer is false; a null
        /// model gives false.
        /// </summary>
        public bool ShouldShowInsuranceInputViewsForAU(ShippingOrderModel shippingOrderModel)
        {
            return (IsAustraliaCultureSet() && shippingOrderModel != null && !shippingOrderModel.isObleRoCustomer);
        }

        /// <summary>
        /// Lists the insurance choices: Belgium or Netherlands get three items with no insurance
        /// preselected, extended liability and all risk cargo; Australia for a non-ObleRo customer
        /// gets extended liability alone, preselected and with an extra message; every other case
        /// gets an empty list.
        /// </summary>
        public List<InsuranceItem> GetShipmentPackagingInsuranceItems(ShippingOrderModel shippingOrderModel)
        {
            var items = new List<InsuranceItem>();
            if (ShouldShowInsuranceInputViewsForBEAndNL())
            {
                var insuranceEntry1 = new InsuranceItem();
                insuranceEntry1.InsuranceItemLabelName = ZalmeRexStringResource.No_Insurance;
                insuranceEntry1.InsuranceItemInfoDialogTitle = ZalmeRexStringResource.Standard_Carrier_Liability;
                insuranceEntry1.InsuranceItemInfoDialogMsg = ZalmeRexStringResource.Standard_Carrier_Liability_Description;
                insuranceEntry1.IsInsuranceItemSelected = true;
                insuranceEntry1.InsuranceItemTermsText = "";
                insuranceEntry1.SelectedInsuranceType = GlobalTypes.InsuranceType.TransportInsurance;
                items.Add(insuranceEntry1);

                var insuranceEntry2 = new InsuranceItem();
                insuranceEntry2.InsuranceItemLabelName = ZalmeRexStringResource.CMN_Extended_Liability;
                insuranceEntry2.InsuranceItemInfoDialogTitle = ZalmeRexStringResource.ZalmeRex_Extended_Liability;
                insuranceEntry2.InsuranceItemInfoDialogMsg = ZalmeRexStringResource.ZalmeRex_Extended_Liability_Description;
                insuranceEntry2.IsInsuranceItemSelected = false;
                insuranceEntry2.InsuranceItemTermsText = ZalmeRexStringResource.ZalmeRex_Terms;
                insuranceEntry2.SelectedInsuranceType = GlobalTypes.InsuranceType.WorldOptionInsurance;
                items.Add(insuranceEntry2);

                var insuranceEntry3 = new InsuranceItem();
                insuranceEntry3.InsuranceItemLabelName = ZalmeRexStringResource.CMN_All_Risk_Cargo_Insurance;
                insuranceEntry3.InsuranceItemInfoDialogTitle = ZalmeRexStringResource.All_Risk_Cargo_Insurance;
                insuranceEntry3.InsuranceItemInfoDialogMsg = ZalmeRexStringResource.All_Risk_Cargo_Insurance_Description;
                insuranceEntry3.IsInsuranceItemSelected = false;
                insuranceEntry3.InsuranceItemTermsText = ZalmeRexStringResource.Mini_Policy_with_Distance_Selling;
                insuranceEntry3.SelectedInsuranceType = GlobalTypes.InsuranceType.AllRiskCargoInsurance;
                items.Add(insuranceEntry3);
            }
            else if (ShouldShowInsuranceInputViewsForAU(shippingOrderModel))
            {
                var insuranceEntry2 = new InsuranceItem();
                insuranceEntry2.InsuranceItemLabelName = ZalmeRexStringResource.CMN_Extended_Liability;
                insuranceEntry2.InsuranceItemInfoDialogTitle = ZalmeRexStringResource.ZalmeRex_Extended_Liability;
                insuranceEntry2.InsuranceItemInfoDialogMsg = ZalmeRexStringResource.ZalmeRex_Extended_Liability_Description;
                insuranceEntry2.IsInsuranceItemSelected = true;
                insuranceEntry2.InsuranceItemTermsText = ZalmeRexStringResource.ZalmeRex_Terms;
                insuranceEntry2.InsuranceItemMsgText = ZalmeRexStringResource.AU_Insurance_Message;
                insuranceEntry2.SelectedInsuranceType = GlobalTypes.InsuranceType.WorldOptionInsurance;
                items.Add(insuranceEntry2);
            }
            return items;
        }

        /// <summary>
        /// Checks the chosen cover. Type 0 and cultures other than nl-NL, nl-BE and en-AU pass.
        /// Type 2 needs a WorldOptionCover above 0, with the culture caps below, not above the
        /// custom value total when that is shown. Every other type, 1 included, is checked against
        /// AllRiskCargoCover the same way but without caps. The first failure sets the message and
        /// returns.
        /// </summary>
        public void ValidInsuranceCover(ShippingOrderModel shippingOrderModel, out bool isValidateSuccessfully, out string validationMsg)
        {
            isValidateSuccessfully = true;
            validationMsg = "";
            if (shippingOrderModel != null && shippingOrderModel.shippingOrder != null && shippingOrderModel.shippingOrder.PackageShipmentDetail != null)
            {
                if (shippingOrderModel.shippingOrder.PackageShipmentDetail.InsuranceType == 0)
                {
                    isValidateSuccessfully = true;
                    validationMsg = "";
                }
                else
                {
                    string cultureCode = GetCultureCodeFromPreference();
                    decimal packageDetailCustomValue = 0;
                    if (shippingOrderModel.shippingOrder.PackageShipmentDetail.IsVisibleCustomValue)
                    {
                        packageDetailCustomValue = shippingOrderModel.shippingOrder.PackageShipmentDetail.PackageDetail.Sum(p => p.CustomValue);
                    }
                    if (cultureCode == "nl-NL" || cultureCode == "nl-BE" || cultureCode == "en-AU")
                    {
                        decimal cover = !string.IsNullOrWhiteSpace(shippingOrderModel.shippingOrder.PackageShipmentDetail.WorldOptionCover) ? ApplicationUtility.ParserStringToDecimal(shippingOrderModel.shippingOrder.PackageShipmentDetail.WorldOptionCover) : 0 ;
                        if (shippingOrderModel.shippingOrder.PackageShipmentDetail.InsuranceType == 2)
                        {
                            if (cover == 0)
                            {
                                validationMsg = ZalmeRexStringResource.CMN_Extended_Liability_Choose_Options;
                                isValidateSuccessfully = false;
                                return;
                            }
                            // The test is >=, so 500 itself fails under nl-NL and nl-BE, while
                            // en-AU allows up to and including 1000: 1000 passes and 1000.01
                            // fails.
                            if (cover >= 500) // NL MAX 500 and AU MAX 1000
                            {
                                if (cultureCode == "nl-NL" || cultureCode == "nl-BE")
                                {
                                    validationMsg = ZalmeRexStringResource.CMN_Extended_Liability_Cover_Amount;
                                    isValidateSuccessfully = false;
                                    return;
                                }
                            }
                            if (cover > 1000 && cultureCode == "en-AU")
                            {
                                validationMsg = ZalmeRexStringResource.CMN_Extended_Liability_Cover_Amount;
                                isValidateSuccessfully = false;
                                return;
                            }
                            // For example nl-NL with cover 300 and shown custom values 100 + 150:
                            // 300 > 250, so the cover is refused. With the custom value hidden the
                            // sum stays 0 and this check is skipped.
                            if (shippingOrderModel.shippingOrder.PackageShipmentDetail.IsVisibleCustomValue && cover > packageDetailCustomValue)
                            {
                                validationMsg = ZalmeRexStringResource.CMN_Cover_Value_Can_Not_Greater_Than_Custom_Value;
                                isValidateSuccessfully = false;
                                return;
                            }
                        }
                        else
                        {
                            decimal allRiskCargoCover = !string.IsNullOrWhiteSpace(shippingOrderModel.shippingOrder.PackageShipmentDetail.AllRiskCargoCover) ? ApplicationUtility.ParserStringToDecimal(shippingOrderModel.shippingOrder.PackageShipmentDetail.AllRiskCargoCover) : 0 ;
                            if (allRiskCargoCover == 0)
                            {
                                validationMsg = ZalmeRexStringResource.CMN_All_Risk_Cargo_Choose_Options;
                                isValidateSuccessfully = false;
                                return;
                            }
                            if (shippingOrderModel.shippingOrder.PackageShipmentDetail.IsVisibleCustomValue && allRiskCargoCover > packageDetailCustomValue)
                            {
                                validationMsg = ZalmeRexStringResource.CMN_Cover_Value_Can_Not_Greater_Than_Custom_Value;
                                isValidateSuccessfully = false;
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the insurance type that SetShipmentOrderInsuranceValue and ValidInsuranceCover
        /// branch on; PackageShipmentDetail must exist.
        /// </summary>
        public void SetShipmentOrderInsuranceType(ref ShippingOrderModel shippingOrderModel, int insuranceType)
        {
            shippingOrderModel.shippingOrder.PackageShipmentDetail.InsuranceType = insuranceType;
        }

        /// <summary>
        /// Writes the entered cover into the field the insurance type selects: type 1 goes to
        /// EnhancedCover, or "0" when enhanced cover is not selected; type 2 to WorldOptionCover;
        /// any other type, 0 included, to AllRiskCargoCover. For example type 1 with "250" not
        /// selected stores "0".
        /// </summary>
        public void SetShipmentOrderInsuranceValue(ref ShippingOrderModel shippingOrderModel, string insuranceCover, bool isEnhancedCoverSelected)
        {
            if (shippingOrderModel.shippingOrder.PackageShipmentDetail.InsuranceType == 1)
            {
                shippingOrderModel.shippingOrder.PackageShipmentDetail.EnhancedCover = isEnhancedCoverSelected ? insuranceCover : "0";
            }
            else if (shippingOrderModel.shippingOrder.PackageShipmentDetail.InsuranceType == 2)
            {
                shippingOrderModel.shippingOrder.PackageShipmentDetail.WorldOptionCover = insuranceCover;
            }
            else
            {
                shippingOrderModel.shippingOrder.PackageShipmentDetail.AllRiskCargoCover = insuranceCover;
            }
        }


        /// <summary>
        /// The view-label call is skipped for carriers named hermes or dhl, compared in lower case;
        /// any other name, and a null or empty one, calls it.
        /// </summary>
        public bool ShouldCallViewLabelAPIAtShipmentPrintAndInfo(string carrierName)
        {
            if (!string.IsNullOrEmpty(carrierName))
            {
                if (carrierName.ToLower().Equals("hermes".ToLower()) || carrierName.ToLower().Equals("dhl".ToLower()))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Whether the service is one of CitySprint's (its name holds "CitySprint", spaces aside)
        /// </summary>
        public bool IsCitySprintCarrier(string serviceName)
        {
            // Only spaces are removed before the case-insensitive search, so "City Sprint Express"
            // matches while "City-Sprint" does not.
            return !string.IsNullOrEmpty(serviceName) && serviceName.Replace(" ", "").IndexOf("citysprint", StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
