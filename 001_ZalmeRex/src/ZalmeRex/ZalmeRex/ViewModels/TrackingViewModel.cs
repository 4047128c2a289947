/*
 * Supplies a shipment tracking and booking-history screen with server calls, request builders and
 * display text. Each async API method checks connectivity, reads the auth token from preferences,
 * calls the client that _data returns for the base URL, and folds offline, empty-body and
 * exception outcomes into one ResponseDTO, so callers read Status and Message instead of catching.
 * The Create* methods build the request models those calls take, mostly from a
 * TrackingsHistoryData row. The Init* methods flatten returned rows into date-group headers, each
 * followed by its items. The remaining methods work offline, deriving status labels, colours,
 * icons, date text, charge summaries and button visibility from the returned models, and several
 * of them require nested members to be non-null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZalmeRex.Constants;
using ZalmeRex.Data;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Customer.BookingHistory;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.Customer.ShippingOrder.ShippingOrderModel;
using ZalmeRex.Model.Enums;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Model.Utility;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;

namespace ZalmeRex.ViewModels
{
    /// <summary>
    /// Defines the <see cref="TrackingViewModel" />
    /// </summary>
    public class TrackingViewModel: BaseViewModel
    {
        /// <summary>
        /// Defines the _data
        /// </summary>
        IData _data;

        /// <summary>
        /// Initializes a new instance of the <see cref="TrackingViewModel"/> class.
        /// </summary>
        /// <param name="data">The data<see cref="IData"/></param>
        public TrackingViewModel(IData data) : base(data)
        {
            // Kept alongside the base class copy because every API method asks it for the client
            // bound to GetApiBaseURL(). It is assigned only here and never replaced.
            _data = data;
        }

        /// <summary>
        /// The GetBookingHistoryApiCall
        /// </summary>
        /// <param name="bookingHistoryInputModel">The bookingHistoryInputModel<see cref="BookingHistoryInputModel"/></param>
        /// <param name="token">The token<see cref="CancellationToken"/></param>
        /// <returns>The <see cref="Task{ResponseDTO{BookingHistoryOutputModel}}"/></returns>
        public async Task<ResponseDTO<BookingHistoryOutputModel>> GetBookingHistoryApiCall(BookingHistoryInputModel bookingHistoryInputModel, CancellationToken token)
        {
            // Starts as an empty response so the catch block has an object to hand to HandleError
            // even when the failure happens before the server replies. It is then replaced by
            // whatever the client returns.
            var response = new ResponseDTO<BookingHistoryOutputModel>();
            try
            {
                // Connectivity is checked before the token read, so an offline device gets the
                // no-internet response without touching preferences or the network. Because the
                // check sits inside try, an exception from it also goes through HandleError.
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    // Returns before any token or network work. The generic argument fixes the DTO
                    // type that PrepareNoInternetAvailableResponse fills, and it receives the
                    // empty response built above.
                    return PrepareNoInternetAvailableResponse<BookingHistoryOutputModel>(response);
                }

                // The token is read from preferences on every call, so a token stored elsewhere in
                // the meantime is picked up by the next request.
                var authToken = await GetAuthTokenFromPreference();
                // The client result replaces response entirely. If the client yields null, neither
                // branch below touches it and null is what the method returns.
                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL())
                    .GetBookingHistoryApiCall(bookingHistoryInputModel, authToken, token);

                // Success means a non-null body. A response with null Data is treated as empty
                // whatever Status the server sent.
                if (response != null && response.Data != null)
                {
                    // On success the server's Status and Message pass through untouched.
                    return response;
                }
                else
                {
                    if (response != null)
                    {
                        // Overwrites the server's status with InvalidData, so the caller shows the
                        // no-data message instead of treating an empty body as success.
                        response.Status = ResponseStatusEnum.InvalidData;
                        response.Message = ZalmeRexStringResource.ApiCallGetBookingHistoryNoDataMsg;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception lands here, including an OperationCanceledException raised when
                // token is cancelled. HandleError receives the current response, which is still
                // the empty starter object if the client call threw.
                response = HandleError(ex, ZalmeRexStringResource.ApiCallGetBookingHistoryErrorMsg, response);
            }

            return response;
        }

        /// <summary>
        /// The GetStatusApiCall
        /// </summary>
        /// <param name="getStatusInputModel">The getStatusInputModel<see cref="GetStatusInputModel"/></param>
        /// <param name="token">The token<see cref="CancellationToken"/></param>
        /// <returns>The <see cref="Task{ResponseDTO{GetStatusOutputModel}}"/></returns>
        public async Task<ResponseDTO<GetStatusOutputModel>> GetStatusApiCall(GetStatusInputModel getStatusInputModel, CancellationToken token)
        {
            // Follows the same connectivity, token, call and empty-body sequence as
            // GetBookingHistoryApiCall; only the request model and messages differ.
            var response = new ResponseDTO<GetStatusOutputModel>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse<GetStatusOutputModel>(response);
                }

                var authToken = await GetAuthTokenFromPreference();


                // The client is requested with the current GetApiBaseURL() value on each call, so
                // a change of base URL takes effect on the next request.
                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL())
                    .GetStatusApiCall(getStatusInputModel, authToken, token);

                if (response != null && response.Data != null)
                {
                    return response;
                }
                else
                {
                    if (response != null)
                    {
                        response.Status = ResponseStatusEnum.InvalidData;
                        // Here the empty-body case reuses the resource string of the exception
                        // path, so the user sees one message for both outcomes.
                        response.Message = ZalmeRexStringResource.ApiCallBookingHistoryGetStatusErrorMsg;
                    }
                }
            }
            catch (Exception ex)
            {
                // The same status error text is reported whether the exception arose before or
                // after the request was sent.
                response = HandleError(ex, ZalmeRexStringResource.ApiCallBookingHistoryGetStatusErrorMsg, response);
            }

            return response;
        }

        /// <summary>
        /// The GetManualCollectionDetailsApiCall
        /// </summary>
        /// <param name="service">The service<see cref="string"/></param>
        /// <param name="token">The token<see cref="CancellationToken"/></param>
        /// <returns>The <see cref="Task{ResponseDTO{GetManualCollectionDetailOutputModel}}"/></returns>
        public async Task<ResponseDTO<GetManualCollectionDetailOutputModel>> GetManualCollectionDetailsApiCall(string service, CancellationToken token)
        {
            var response = new ResponseDTO<GetManualCollectionDetailOutputModel>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse<GetManualCollectionDetailOutputModel>(response);
                }

                var authToken = await GetAuthTokenFromPreference();


                // The service string is passed straight to the client without checks here, so a
                // null or empty value reaches the server as given.
                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL())
                    .GetManualCollectionDetailsApiCall(service, authToken, token);

                if (response != null && response.Data != null)
                {
                    return response;
                }
                else
                {
                    if (response != null)
                    {
                        response.Status = ResponseStatusEnum.InvalidData;
                        response.Message = ZalmeRexStringResource.ApiCallGetManualCollectionDetailsNoDataMsg;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception path uses the ErrorMsg resource while an empty body uses
                // NoDataMsg, so the two failures read differently to the user.
                response = HandleError(ex, ZalmeRexStringResource.ApiCallGetManualCollectionDetailsErrorMsg, response);
            }

            return response;
        }

        /// <summary>
        /// The BookCollectionApiCall
        /// </summary>
        /// <param name="bookCollectionInputModel">The bookCollectionInputModel<see cref="BookCollectionInputModel"/></param>
        /// <param name="token">The token<see cref="CancellationToken"/></param>
        /// <returns>The <see cref="Task{ResponseDTO{BookCollectionOutputModel}}"/></returns>
        public async Task<ResponseDTO<BookCollectionOutputModel>> BookCollectionApiCall(BookCollectionInputModel bookCollectionInputModel, CancellationToken token)
        {
            var response = new ResponseDTO<BookCollectionOutputModel>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse<BookCollectionOutputModel>(response);
                }

                var authToken = await GetAuthTokenFromPreference();

                // bookCollectionInputModel is sent as given; no field is checked here before the
                // server sees it.
                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL())
                    .BookCollectionApiCall(bookCollectionInputModel, authToken, token);

                if (response != null && response.Data != null)
                {
                    return response;
                }
                else
                {
                    if (response != null)
                    {
                        response.Status = ResponseStatusEnum.InvalidData;
                        // The empty-body message and the exception message are the same resource
                        // here, so a booking that returns no data reads like a failed booking.
                        response.Message = ZalmeRexStringResource.ApiCallBookCollectionErrorMsg;
                    }
                }
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallBookCollectionErrorMsg, response);
            }

            return response;
        }

        /// <summary>
        /// The HandleGetStatusApiCallResponse
        /// </summary>
        /// <param name="getStatusOutputModel">The getStatusOutputModel<see cref="GetStatusOutputModel"/></param>
        /// <param name="status">The status<see cref="string"/></param>
        /// <param name="error">The error<see cref="string"/></param>
        /// <param name="isDelivered">The isDelivered<see cref="bool"/></param>
        public void HandleGetStatusApiCallResponse(GetStatusOutputModel getStatusOutputModel, out string status, out string error, out bool isDelivered)
        {
            // Outputs are assigned up front because C# requires out parameters to be set on every
            // path. These blanks are also what the caller gets for an empty TrackingStatus.
            status = "";
            error = "";
            isDelivered = false;

            try
            {
                // Each entry overwrites the outputs, so with several entries only the last one
                // enumerated survives. A null model or null TrackingStatus throws here and lands
                // in the catch.
                foreach (KeyValuePair<string, string> kVP in getStatusOutputModel.TrackingStatus)
                {
                    // Each value must hold at least three parts joined by
                    // SHIPMENT_PHONE_NUMBER_SEPERATOR: status, then error text, then a delivered
                    // flag. For a value shaped A, separator, B, separator, true, the outputs
                    // become A, B and true.
                    status = kVP.Value.Split(new string[] { ApplicationConstants.SHIPMENT_PHONE_NUMBER_SEPERATOR }, StringSplitOptions.None)[0];
                    error = kVP.Value.Split(new string[] { ApplicationConstants.SHIPMENT_PHONE_NUMBER_SEPERATOR }, StringSplitOptions.None)[1];
                    // Only the exact lowercase text "true" counts as delivered; "True" or "1" give
                    // false. A value with fewer than three parts throws IndexOutOfRangeException
                    // at the first missing index.
                    isDelivered = kVP.Value.Split(new string[] { ApplicationConstants.SHIPMENT_PHONE_NUMBER_SEPERATOR }, StringSplitOptions.None)[2] == "true" ? true : false;
                }
            }
            catch (Exception)
            {
                // Resets all three outputs, discarding anything parsed from earlier entries or
                // from earlier parts of the failing entry. A single malformed value therefore
                // blanks the whole result.
                status = "";
                error = "";
                isDelivered = false;
            }

        }

        /// <summary>
        /// The GetTrackingDetailApiCall
        /// </summary>
        /// <param name="trackingDetailInputModel">The trackingDetailInputModel<see cref="TrackingDetailInputModel"/></param>
        /// <param name="token">The token<see cref="CancellationToken"/></param>
        /// <returns>The <see cref="Task{ResponseDTO{TrackingDetailOutputModel}}"/></returns>
        public async Task<ResponseDTO<TrackingDetailOutputModel>> GetTrackingDetailApiCall(TrackingDetailInputModel trackingDetailInputModel, CancellationToken token)
        {
            var response = new ResponseDTO<TrackingDetailOutputModel>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse<TrackingDetailOutputModel>(response);
                }

                var authToken = await GetAuthTokenFromPreference();


                // Sends trackingDetailInputModel, as built by
                // CreateGetTrackingDetailsApiCallRequest, together with the auth token and the
                // cancellation token.
                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL())
                    .GetTrackingDetailApiCall(trackingDetailInputModel, authToken, token);

                if (response != null && response.Data != null)
                {
                    return response;
                }
                else
                {
                    if (response != null)
                    {
                        response.Status = ResponseStatusEnum.InvalidData;
                        // An empty detail body is reported as InvalidData. The caller then has no
                        // TrackingDetailOutputModel for the Should* helpers, which treat a null
                        // model differently from one another.
                        response.Message = ZalmeRexStringResource.ApiCallGetTrackingDetailNoDataMsg;
                    }
                }

            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallGetTrackingDetailErrorMsg, response);
            }

            return response;
        }

        /// <summary>
        /// The IsTrackingExistApiCall
        /// </summary>
        /// <param name="trackingStatusInputModel">The trackingStatusInputModel<see cref="TrackingStatusInputModel"/></param>
        /// <param name="token">The token<see cref="CancellationToken"/></param>
        /// <returns>The <see cref="Task{ResponseDTO{ResponseDTO{string}}}"/></returns>
        public async Task<ResponseDTO<ResponseDTO<string>>> IsTrackingExistApiCall(TrackingStatusInputModel trackingStatusInputModel, CancellationToken token)
        {
            // The generic argument is itself a ResponseDTO<string>, so the outer Data carries a
            // nested response whose own status and message describe the lookup result.
            var response = new ResponseDTO<ResponseDTO<string>>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    // Even offline the return type is the nested DTO, so callers must check the
                    // outer Status before reaching into the inner one.
                    return PrepareNoInternetAvailableResponse<ResponseDTO<string>>(response);
                }

                var authToken = await GetAuthTokenFromPreference();
                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL())
                    .IsTrackingExistApiCall(trackingStatusInputModel, authToken, token);

                // Returned without the null-Data check the other calls apply. An empty or null
                // result from the client reaches the caller unchanged, and the caller must inspect
                // the nested DTO.
                return response;

            }
            catch (Exception ex)
            {
                // Exceptions are the only outcome this method converts into an error response;
                // empty results are not converted.
                response = HandleError(ex, ZalmeRexStringResource.ApiCallIsTrackingExistErrorMsg, response);
            }

            return response;
        }

        /// <summary>
        /// The GetTrackingStatusApiCall
        /// </summary>
        /// <param name="trackingStatusInputModel">The trackingStatusInputModel<see cref="TrackingStatusInputModel"/></param>
        /// <param name="cancellationToken">The cancellationToken<see cref="CancellationToken"/></param>
        /// <returns>The <see cref="Task{ResponseDTO{TrackingStatusOutputModel}}"/></returns>
        public async Task<ResponseDTO<TrackingStatusOutputModel>> GetTrackingStatusApiCall(TrackingStatusInputModel trackingStatusInputModel, CancellationToken cancellationToken)
        {
            var response = new ResponseDTO<TrackingStatusOutputModel>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse<TrackingStatusOutputModel>(response);
                }

                var authToken = await GetAuthTokenFromPreference();
                // cancellationToken is forwarded to the client so a cancelled request can stop
                // early. The resulting exception is turned into an error response below.
                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL())
                    .GetTrackingStatusApiCall(trackingStatusInputModel, authToken, cancellationToken);

                if (response != null && response.Data != null)
                {
                    return response;
                }
                else
                {
                    if (response != null)
                    {
                        // GetTrackingDeliveryDateTime and GetTrackingShipDateTime dereference
                        // nested parts of this model without null checks. Only a response that
                        // passed the check above carries a model they can read.
                        response.Status = ResponseStatusEnum.InvalidData;
                        response.Message = ZalmeRexStringResource.ApiCallGetTrackingStatusNoDataMsg;
                    }
                }
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallGetTrackingStatusErrorMsg, response);
            }

            return response;
        }


        /// <summary>
        /// The GetTrackingPODDetailsApiCall: the proof of delivery of a shipment
        /// </summary>
        /// <param name="trackingID">The trackingID<see cref="int"/></param>
        /// <param name="cancellationToken">The cancellationToken<see cref="CancellationToken"/></param>
        /// <returns>The <see cref="Task{ResponseDTO{TrackingPOD}}"/></returns>
        public async Task<ResponseDTO<DortaRen.Admin.TrackingPOD>> GetTrackingPODDetailsApiCall(int trackingID, CancellationToken cancellationToken)
        {
            var response = new ResponseDTO<DortaRen.Admin.TrackingPOD>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    // This proof-of-delivery lookup is keyed by the numeric tracking id and
                    // returns early when offline, like the other calls.
                    return PrepareNoInternetAvailableResponse<DortaRen.Admin.TrackingPOD>(response);
                }

                var authToken = await GetAuthTokenFromPreference();
                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL())
                    .GetTrackingPODDetailsApiCall(trackingID, authToken, cancellationToken);

                if (response != null && response.Data != null)
                {
                    return response;
                }
                else
                {
                    // Only a response the server marked SUCCESS is downgraded to InvalidData. A
                    // non-success status keeps its own server message instead of being replaced by
                    // the generic no-data text.
                    if (response != null && response.Status == ResponseStatusEnum.SUCCESS)
                    {
                        response.Status = ResponseStatusEnum.InvalidData;
                        response.Message = ZalmeRexStringResource.ApiCallGetTrackingPODNoDataMsg;
                    }
                }
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallGetTrackingPODErrorMsg, response);
            }

            return response;
        }

        /// <summary>
        /// Asks the server to rebook the shipment identified by trackingID. It uses the same
        /// offline, empty-body and exception handling as the other calls, and a non-null Data is
        /// its only success signal.
        /// </summary>
        public async Task<ResponseDTO<RebookShipmentResDTO>> RebookShipmentApiCall(int trackingID, CancellationToken cancellationToken)
        {
            var response = new ResponseDTO<RebookShipmentResDTO>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse<RebookShipmentResDTO>(response);
                }

                var authToken = await GetAuthTokenFromPreference();
                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL())
                    .RebookShipmentApiCall(trackingID,  authToken, cancellationToken);

                if (response != null && response.Data != null)
                {
                    return response;
                }
                else
                {
                    if (response != null)
                    {
                        response.Status = ResponseStatusEnum.InvalidData;
                        response.Message = ZalmeRexStringResource.ApiCallRebookShipmentNoDataMsg;
                    }
                }
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallRebookShipmentErrorMsg, response);
            }

            return response;
        }

        /// <summary>
        /// Requests a return for trackingID. On success Data carries a ShippingOrderModel rather
        /// than a tracking model.
        /// </summary>
        public async Task<ResponseDTO<ShippingOrderModel>> ReturnShipmentApiCall(int trackingID, CancellationToken cancellationToken)
        {
            var response = new ResponseDTO<ShippingOrderModel>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse<ShippingOrderModel>(response);
                }

                var authToken = await GetAuthTokenFromPreference();

                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL())
                    .ReturnShipmentApiCall(trackingID,  authToken, cancellationToken);

                if (response != null && response.Data != null)
                {
                    return response;
                }
                else
                {
                    if (response != null)
                    {
                        response.Status = ResponseStatusEnum.InvalidData;
                        response.Message = ZalmeRexStringResource.ApiCallReturnShipmentNoDataMsg;
                    }
                }
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallReturnShipmentErrorMsg, response);
            }

            return response;
        }

        /// <summary>
        /// Voids the shipment described by voidShipmentInputModel, as built by
        /// CreateVoidShipmentInputModel. Its payload is a nested ResponseDTO&lt;string&gt; like
        /// IsTrackingExistApiCall, but here a null outer Data is still converted to InvalidData.
        /// </summary>
        public async Task<ResponseDTO<ResponseDTO<string>>> VoidShipmentApiCall(VoidShipmentInputModel voidShipmentInputModel, CancellationToken cancellationToken)
        {
            var response = new ResponseDTO<ResponseDTO<string>>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse<ResponseDTO<string>>(response);
                }

                var authToken = await GetAuthTokenFromPreference();

                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL())
                    .VoidShipmentApiCall(voidShipmentInputModel, authToken, cancellationToken);

                if (response != null && response.Data != null)
                {
                    return response;
                }
                else
                {
                    if (response != null)
                    {
                        response.Status = ResponseStatusEnum.InvalidData;
                        response.Message = ZalmeRexStringResource.ApiCallVoidShipmentNoDataMsg;
                    }
                }
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallVoidShipmentErrorMsg, response);
            }

            return response;
        }

        /// <summary>
        /// Packs the identifiers for VoidShipmentApiCall. serviceId arrives as a long but the model
        /// stores an int, so the explicit cast keeps the value intact only when it fits the int
        /// range.
        /// </summary>
        public VoidShipmentInputModel CreateVoidShipmentInputModel(int trackingId, long serviceId, string carrier, string trackingNumber, bool isImportShipment)
        {
            return new VoidShipmentInputModel() { 
                TrackingId = trackingId, 
                ServiceId = (int)serviceId, 
                Carrier = carrier, 
                TrackingNumber = trackingNumber, 
                IsImportShipment = isImportShipment 
            };
        }

        /// <summary>
        /// The CreateGetBookingHistoryApiCallRequest
        /// </summary>
        /// <param name="pageSize">The pageSize<see cref="int"/></param>
        /// <param name="currentPage">The currentPage<see cref="int"/></param>
        /// <param name="serachValue">The serachValue<see cref="string"/></param>
        /// <param name="searchCriteria">The searchCriteria<see cref="int"/></param>
        /// <param name="fromDate">The fromDate<see cref="DateTime"/></param>
        /// <param name="toDate">The toDate<see cref="DateTime"/></param>
        /// <param name="isWatchShipment">The isWatchShipment<see cref="bool"/></param>
        /// <returns>The <see cref="BookingHistoryInputModel"/></returns>
        public BookingHistoryInputModel CreateGetBookingHistoryApiCallRequest(int pageSize, int currentPage, string serachValue, int searchCriteria, DateTime fromDate, DateTime toDate, bool isWatchShipment)
        {
            // Builds the paged history query. IsWatchShipment is sent as the string "1" or "0",
            // both date bounds become dd/MM/yyyy text, and pageSize fills both RecordsPerPage and
            // PageSize. IncludeDate, HideMail and ShowOnlyShipManagerRecords are fixed whatever
            // the arguments, and currentPage passes through unchanged.
            return new BookingHistoryInputModel()
            {
                IsWatchShipment = isWatchShipment ? "1" : "0",
                IncludeDate = true,
                SearchValue = serachValue,
                SearchCriteria = searchCriteria,
                CurrentPage = currentPage,
                RecordsPerPage = pageSize,
                HideMail = true,
                FromDate = ApplicationUtility.GetDateTime(fromDate, "dd/MM/yyyy"),
                ToDate = ApplicationUtility.GetDateTime(toDate, "dd/MM/yyyy"),
                PageSize = pageSize,
                ShowOnlyShipManagerRecords = false
            };
        }

        /// <summary>
        /// The CreateGetTrackingDetailsApiCallRequest
        /// </summary>
        /// <param name="trackingsHistoryData">The trackingsHistoryData<see cref="TrackingsHistoryData"/></param>
        /// <returns>The <see cref="TrackingDetailInputModel"/></returns>
        public TrackingDetailInputModel CreateGetTrackingDetailsApiCallRequest(TrackingsHistoryData trackingsHistoryData)
        {
            // service_id is read through .Value, so a row with a null service_id throws
            // InvalidOperationException here. A non-null importTracking_id marks the request as an
            // import shipment, and carrier is lower-cased when present and left null otherwise.
            var request = new TrackingDetailInputModel()
            {
                IsImportShipment = trackingsHistoryData.importTracking_id == null ? false : true,
                TrackingId = trackingsHistoryData.id,
                ServiceId = trackingsHistoryData.service_id.Value,
                Carrier = trackingsHistoryData.carrier != null ? trackingsHistoryData.carrier.ToLower() : trackingsHistoryData.carrier,
                TrackingNumber = trackingsHistoryData.master_tracking_no,
                Pieces = (int)trackingsHistoryData.pieces,
                DisplayCommercialInvoiceButton = trackingsHistoryData.commercial_invoice
            };

            return request;
        }

        /// <summary>
        /// The CreateGetTrackingStatusApiCallRequest
        /// </summary>
        /// <param name="trackingId">The trackingId<see cref="int"/></param>
        /// <param name="serviceId">The serviceId<see cref="long"/></param>
        /// <param name="carrier">The carrier<see cref="string"/></param>
        /// <param name="trackingNumber">The trackingNumber<see cref="string"/></param>
        /// <returns>The <see cref="TrackingStatusInputModel"/></returns>
        public TrackingStatusInputModel CreateGetTrackingStatusApiCallRequest(int trackingId, long serviceId, string carrier, string trackingNumber)
        {
            // Unlike the TrackingsHistoryData overload, this one copies carrier without
            // lower-casing, so the two overloads can send different casing for the same carrier.
            return new TrackingStatusInputModel()
            {
                TrackingId = trackingId,
                ServiceId = (int)serviceId,
                Carrier = carrier,
                TrackingNumber = trackingNumber
            };
        }

        /// <summary>
        /// The CreateGetTrackingStatusApiCallRequest
        /// </summary>
        /// <param name="trackingsHistoryData">The trackingsHistoryData<see cref="TrackingsHistoryData"/></param>
        /// <returns>The <see cref="TrackingStatusInputModel"/></returns>
        public TrackingStatusInputModel CreateGetTrackingStatusApiCallRequest(TrackingsHistoryData trackingsHistoryData)
        {
            // Like CreateGetTrackingDetailsApiCallRequest, this row-based overload reads
            // service_id.Value, which throws when null, and lower-cases carrier when present.
            return new TrackingStatusInputModel()
            {
                TrackingId = trackingsHistoryData.id,
                ServiceId = trackingsHistoryData.service_id.Value,
                Carrier = trackingsHistoryData.carrier != null ? trackingsHistoryData.carrier.ToLower() : trackingsHistoryData.carrier,
                TrackingNumber = trackingsHistoryData.master_tracking_no,
            };
        }

        /// <summary>
        /// The InitTrackingItems
        /// </summary>
        /// <param name="trackingsHistories">The trackingsHistories<see cref="List{TrackingsHistoryData}"/></param>
        /// <returns>The <see cref="List{TrackingItem}"/></returns>
        public List<TrackingItem> InitTrackingItems(List<TrackingsHistoryData> trackingsHistories)
        {
            // GroupBy keeps groups in the order each booked-in day first appears, and keeps rows
            // in their original order within a group, so the output follows the incoming order;
            // nothing is re-sorted. The time of day is dropped, so two bookings on the same
            // calendar day share one group.
            List<List<TrackingsHistoryData>> groupedList = trackingsHistories
                .GroupBy(u => u.bookedin_date.Date)
                .Select(grp => grp.ToList())
                .ToList();

            // Builds a flat list mixing header and row items. For two rows on one day and one on
            // the next, the result is header, row, row, header, row, which is five entries. An
            // empty input gives an empty list.
            List<TrackingItem> trackItems = new List<TrackingItem>();
            for (var i = 0; i < groupedList.Count(); i++)
            {
                TrackingGroupItem trackingGroupItem = new TrackingGroupItem();
                // GroupBy never yields an empty group, so index 0 always exists and its date
                // equals the group key.
                DateTime dateTimeForTracking = groupedList[i][0].bookedin_date.Date;
                // Read inside the loop, so each group is compared against the clock at the moment
                // that group is labelled.
                DateTime currentDate = ApplicationUtility.GetCurrentDateTimeOfUnspecifiedKind().Date;

                // The default title is the day formatted as dd MMM yyyy. The checks below swap in
                // a relative word only for yesterday, today and tomorrow.
                string cellTitle = groupedList[i].Count() > 0 ? ApplicationUtility.GetDateTime(groupedList[i][0].bookedin_date, "dd MMM yyyy") : "N/A";
                // Yesterday means the day is before today and one day later equals today. With
                // today as day 10, a group dated day 9 gets YesterdayText, day 11 gets
                // TomorrowText, day 10 gets TodayText, and day 8 keeps its formatted date.
                if (DateTime.Compare(dateTimeForTracking, currentDate) < 0 && DateTime.Compare(dateTimeForTracking.AddDays(1).Date, currentDate) == 0)
                {
                    cellTitle = ZalmeRexStringResource.YesterdayText;
                }
                else if (DateTime.Compare(dateTimeForTracking, currentDate) > 0 && DateTime.Compare(dateTimeForTracking, currentDate.AddDays(1).Date) == 0)
                {
                    cellTitle = ZalmeRexStringResource.TomorrowText;
                }
                else if (DateTime.Compare(dateTimeForTracking, currentDate) == 0)
                {
                    cellTitle = ZalmeRexStringResource.TodayText;
                }

                trackingGroupItem.ItemGroupName = cellTitle;
                // The header goes in before its rows, so each group's caption directly precedes
                // its items in the flat list.
                trackItems.Add(trackingGroupItem);

                for (int j = 0; j < groupedList[i].Count(); j++)
                {
                    TrackingGeneralItem trackingGeneralItem = new TrackingGeneralItem();

                    trackingGeneralItem.TrackingHistory = groupedList[i][j];

                    trackItems.Add(trackingGeneralItem);
                }
            }

            return trackItems;
        }

        /// <summary>
        /// The InitTrackingStatusItems
        /// </summary>
        /// <param name="activityDetails">The activityDetails<see cref="List{ActivityDetail}"/></param>
        /// <returns>The <see cref="List{TrackingItem}"/></returns>
        public List<TrackingItem> InitTrackingStatusItems(List<Model.Common.TrackStatusDetail.TrackStatusDetail.ActivityDetail> activityDetails)
        {
            // Activity timestamps are parsed with dd/MM/yyyy HH:mm:ss and grouped by calendar day.
            // An activity with a null or empty Dt is grouped under today's date, so it joins any
            // real activities from today.
            List<List<Model.Common.TrackStatusDetail.TrackStatusDetail.ActivityDetail>> groupedList = activityDetails
                .GroupBy(u => string.IsNullOrEmpty(u.Dt) ? ApplicationUtility.GetCurrentDateTimeOfUnspecifiedKind().Date : ApplicationUtility.GetDateTimeObjectFromDateTimeStr(u.Dt, "dd/MM/yyyy HH:mm:ss").Date)
                .Select(grp => grp.ToList())
                .ToList();

            List<TrackingItem> trackItems = new List<TrackingItem>();
            for (var i = 0; i < groupedList.Count(); i++)
            {
                TrackingGroupItem trackingGroupItem = new TrackingGroupItem();
                // The group's first activity decides the header. Its full date-time is kept and
                // compared by .Date below, and an empty Dt again falls back to the current time.
                DateTime dateTimeForTracking = !string.IsNullOrEmpty(groupedList[i][0].Dt) ? ApplicationUtility.GetDateTimeObjectFromDateTimeStr(groupedList[i][0].Dt, "dd/MM/yyyy HH:mm:ss") : ApplicationUtility.GetCurrentDateTimeOfUnspecifiedKind();
                DateTime currentDate = ApplicationUtility.GetCurrentDateTimeOfUnspecifiedKind();

                // The header text is formatted from the parsed date-time, not from the raw Dt
                // string, so it always reads dd MMM yyyy.
                string cellTitle = groupedList[i].Count() > 0 ? ApplicationUtility.GetDateTime(dateTimeForTracking, "dd MMM yyyy") : "N/A";
                // Applies the same yesterday, tomorrow and today rules as InitTrackingItems,
                // comparing date parts only so the activity's time of day does not affect the
                // label.
                if (DateTime.Compare(dateTimeForTracking.Date, currentDate.Date) < 0 && DateTime.Compare(dateTimeForTracking.AddDays(1).Date, currentDate.Date) == 0)
                {
                    cellTitle = ZalmeRexStringResource.YesterdayText;
                }
                else if (DateTime.Compare(dateTimeForTracking.Date, currentDate.Date) > 0 && DateTime.Compare(dateTimeForTracking.Date, currentDate.AddDays(1).Date) == 0)
                {
                    cellTitle = ZalmeRexStringResource.TomorrowText;
                }
                else if (DateTime.Compare(dateTimeForTracking.Date, currentDate.Date) == 0)
                {
                    cellTitle = ZalmeRexStringResource.TodayText;
                }

                trackingGroupItem.ItemGroupName = cellTitle;
                trackItems.Add(trackingGroupItem);

                for (int j = 0; j < groupedList[i].Count(); j++)
                {
                    // Activity rows use TrackingStatusGeneralItem rather than TrackingGeneralItem,
                    // so the list can tell status activities apart from booking rows by type.
                    TrackingStatusGeneralItem trackingGeneralItem = new TrackingStatusGeneralItem();

                    trackingGeneralItem.ActivityDetail = groupedList[i][j];

                    trackItems.Add(trackingGeneralItem);
                }
            }
            return trackItems;
        }

        /// <summary>
        /// The SetTrackingStatusInfo
        /// </summary>
        /// <param name="trackingsHistoryData">The trackingsHistoryData<see cref="TrackingsHistoryData"/></param>
        /// <param name="status">The status<see cref="string"/></param>
        /// <param name="statusText">The statusText<see cref="string"/></param>
        /// <param name="statusColorHexCode">The statusColorHexCode<see cref="string"/></param>
        /// <param name="statusImageTVBGColorHexCode">The statusImageTVBGColorHexCode<see cref="string"/></param>
        /// <param name="statusIconText">The statusIconText<see cref="string"/></param>
        /// <param name="isShipmentDelayed">The isShipmentDelayed<see cref="bool"/></param>
        public void SetTrackingStatusInfo(ref TrackingsHistoryData trackingsHistoryData, out string status, out string statusText, out string statusColorHexCode, out string statusImageTVBGColorHexCode, out string statusIconText, out bool isShipmentDelayed)
        {
            // A null delivered flag is set to false before any other check and written back into
            // the caller's row. This lets the (bool) casts further down run without meeting null.
            trackingsHistoryData.is_shipment_delivered = trackingsHistoryData.is_shipment_delivered == null ? false : trackingsHistoryData.is_shipment_delivered;

            // The scheduled date and time come back already reformatted as dd MMM yyyy and HH:mm.
            // That is why they are parsed below with the matching dd MMM yyyy HH:mm pattern.
            GetTrackingScheduledDateTime(trackingsHistoryData, out string scheduledDate, out string scheduledTime);

            var dateAndTime = ApplicationUtility.GetDateTimeObjectFromDateTimeStr((scheduledDate + " " + scheduledTime), "dd MMM yyyy HH:mm");

            // Without a scheduled date the shipment is never reported as delayed, whatever the
            // parse above produced.
            if (string.IsNullOrEmpty(scheduledDate))
            {
                isShipmentDelayed = false;
            }
            else
            {
                // Delayed means not delivered and a scheduled moment that is not after now. A
                // shipment scheduled an hour ago and still undelivered makes Compare return below
                // zero, so isShipmentDelayed is true; an exact match with now also counts as
                // delayed.
                isShipmentDelayed = (((bool)trackingsHistoryData.is_shipment_delivered || DateTime.Compare(dateAndTime, ApplicationUtility.GetCurrentDateTimeOfUnspecifiedKind()) > 0) ? false : true);
            }

            // Checks run in this order: voided, the delivered flag, a non-empty
            // shipment_status_error, shipment_status, then the booked-in fallback. The first match
            // decides every output, so a voided shipment shows as voided even if it is also
            // delivered.
            if (trackingsHistoryData.voided == true)
            {
                status = "VOIDED";
                statusText = ZalmeRexStringResource.ShipmentStatusVoided;
                statusColorHexCode = ZalmeRexStringResource.ShipmentStatusVoidedColorHEXCode;
                statusImageTVBGColorHexCode = ZalmeRexStringResource.ColorMidNightHEXCode;
                statusIconText = ZalmeRexStringResource.FontIconRightArrow;
            }
            else if ((bool)trackingsHistoryData.is_shipment_delivered == true)
            {
                status = "DELIVERED";
                statusText = ZalmeRexStringResource.ShipmentStatusDelivered;
                statusColorHexCode = ZalmeRexStringResource.ShipmentStatusDeliveredColorHEXCode;
                statusImageTVBGColorHexCode = ZalmeRexStringResource.ShipmentStatusDeliveredColorHEXCode;
                statusIconText = ZalmeRexStringResource.FontIconRightTick;
            }
            else if (!string.IsNullOrEmpty(trackingsHistoryData.shipment_status_error))
            {
                status = "EXCEPTION";
                // The row's error text is appended after the exception label, so the reason is
                // shown next to it.
                statusText = ZalmeRexStringResource.ShipmentStatusException + " - " + trackingsHistoryData.shipment_status_error;
                statusColorHexCode = ZalmeRexStringResource.ShipmentStatusExceptionColorHEXCode;
                statusImageTVBGColorHexCode = ZalmeRexStringResource.ShipmentStatusExceptionColorHEXCode;
                statusIconText = ZalmeRexStringResource.FontIconExclamation;
            }
            else if (!string.IsNullOrEmpty(trackingsHistoryData.shipment_status))
            {
                // status returns the raw shipment_status text, while statusText is mapped below.
                // Only the BOOKED IN test trims, so the other names must match exactly, including
                // case and spacing.
                status = trackingsHistoryData.shipment_status;
                if (trackingsHistoryData.shipment_status.Trim().Equals("BOOKED IN"))
                {
                    // The booked-in label carries the booked-in day, formatted as dd MMM yyyy,
                    // after a dash.
                    statusText = ZalmeRexStringResource.ShipmentStatusBookedIn + " - " + ApplicationUtility.GetDateTime(trackingsHistoryData.bookedin_date, "dd MMM yyyy"); ;
                    statusColorHexCode = ZalmeRexStringResource.ShipmentStatusBookedInColorHEXCode;
                    statusImageTVBGColorHexCode = ZalmeRexStringResource.ColorMidNightHEXCode;
                    statusIconText = ZalmeRexStringResource.FontIconRightArrow;
                }
                else if (status.Equals("SCHEDULED") || status.Equals("PICKED UP") || status.Equals("IN TRANSIT") || status.Equals("OUT FOR DELIVERY"))
                {
                    // The four in-progress states share one colour and show their own status name
                    // as the text.
                    statusText = status;
                    statusColorHexCode = ZalmeRexStringResource.ShipmentStatusInTransitColorHEXCode;
                    statusImageTVBGColorHexCode = ZalmeRexStringResource.ColorMidNightHEXCode;
                    statusIconText = ZalmeRexStringResource.FontIconRightArrow;
                }
                else if (status.Equals("DELIVERED"))
                {
                    statusText = ZalmeRexStringResource.ShipmentStatusDelivered;
                    statusColorHexCode = ZalmeRexStringResource.ShipmentStatusDeliveredColorHEXCode;
                    statusImageTVBGColorHexCode = ZalmeRexStringResource.ShipmentStatusDeliveredColorHEXCode;
                    statusIconText = ZalmeRexStringResource.FontIconRightTick;
                }
                else if (status.Equals("EXCEPTION"))
                {
                    statusText = ZalmeRexStringResource.ShipmentStatusException;
                    statusColorHexCode = ZalmeRexStringResource.ShipmentStatusExceptionColorHEXCode;
                    statusImageTVBGColorHexCode = ZalmeRexStringResource.ShipmentStatusExceptionColorHEXCode;
                    statusIconText = ZalmeRexStringResource.FontIconExclamation;
                }
                else if (status.Equals("VOIDED"))
                {
                    statusText = ZalmeRexStringResource.ShipmentStatusVoided;
                    statusColorHexCode = ZalmeRexStringResource.ShipmentStatusVoidedColorHEXCode;
                    // In this branch a VOIDED status uses the booked-in colour for the icon
                    // background, while the voided-flag branch at the top uses the midnight
                    // colour.
                    statusImageTVBGColorHexCode = ZalmeRexStringResource.ShipmentStatusBookedInColorHEXCode;
                    statusIconText = ZalmeRexStringResource.FontIconRightArrow;
                }
                else
                {
                    // Any unrecognised status gets booked-in text and styling, but status still
                    // holds the unrecognised value.
                    statusText = ZalmeRexStringResource.ShipmentStatusBookedIn;
                    statusColorHexCode = ZalmeRexStringResource.ShipmentStatusBookedInColorHEXCode;
                    statusImageTVBGColorHexCode = ZalmeRexStringResource.ColorMidNightHEXCode;
                    statusIconText = ZalmeRexStringResource.FontIconRightArrow;
                }
            }
            else
            {
                // A row with no status at all is shown as booked in with collection pending.
                status = "BOOKED IN";
                statusText = ZalmeRexStringResource.ShipmentStatusBookedIn + " - " + ZalmeRexStringResource.TrackingDetailCollectionPendingText;
                statusColorHexCode = ZalmeRexStringResource.ShipmentStatusBookedInColorHEXCode;
                statusImageTVBGColorHexCode = ZalmeRexStringResource.ColorMidNightHEXCode;
                statusIconText = ZalmeRexStringResource.FontIconRightArrow;
            }
        }

        /// <summary>
        /// The GetStatusInfoForTrackingStatusDialogView
        /// </summary>
        /// <param name="trackingStatusOutputModel">The trackingStatusOutputModel<see cref="TrackingStatusOutputModel"/></param>
        /// <param name="status">The status<see cref="string"/></param>
        /// <param name="statusColorHexCode">The statusColorHexCode<see cref="string"/></param>
        public void GetStatusInfoForTrackingStatusDialogView(TrackingStatusOutputModel trackingStatusOutputModel, out string status, out string statusColorHexCode)
        {
            // A non-empty ErrMsg wins over any Status value and reports EXCEPTION. A null
            // trackingStatusOutputModel is not handled and throws at this first access.
            if (trackingStatusOutputModel.TrackStatusDetail != null && !string.IsNullOrEmpty(trackingStatusOutputModel.TrackStatusDetail.ErrMsg))
            {
                status = "EXCEPTION";
                statusColorHexCode = ZalmeRexStringResource.ShipmentStatusExceptionColorHEXCode;
            }
            else if (trackingStatusOutputModel.TrackStatusDetail != null && trackingStatusOutputModel.TrackStatusDetail.TrackStatusDetail != null && !string.IsNullOrEmpty(trackingStatusOutputModel.TrackStatusDetail.TrackStatusDetail.Status))
            {
                // Uses the same name-to-colour mapping as SetTrackingStatusInfo, trimming only for
                // BOOKED IN. Any other text falls back to the booked-in colour while status keeps
                // the server value.
                status = trackingStatusOutputModel.TrackStatusDetail.TrackStatusDetail.Status;
                if (status.Trim().Equals("BOOKED IN"))
                {
                    statusColorHexCode = ZalmeRexStringResource.ShipmentStatusBookedInColorHEXCode;
                }
                else if (status.Equals("SCHEDULED") || status.Equals("PICKED UP") || status.Equals("IN TRANSIT") || status.Equals("OUT FOR DELIVERY"))
                {
                    statusColorHexCode = ZalmeRexStringResource.ShipmentStatusInTransitColorHEXCode;
                }
                else if (status.Equals("DELIVERED"))
                {
                    statusColorHexCode = ZalmeRexStringResource.ShipmentStatusDeliveredColorHEXCode;
                }
                else if (status.Equals("EXCEPTION"))
                {
                    statusColorHexCode = ZalmeRexStringResource.ShipmentStatusExceptionColorHEXCode;
                }
                else if (status.Equals("VOIDED"))
                {
                    statusColorHexCode = ZalmeRexStringResource.ShipmentStatusVoidedColorHEXCode;
                }
                else
                {
                    statusColorHexCode = ZalmeRexStringResource.ShipmentStatusBookedInColorHEXCode;
                }
            }
            else
            {
                // Missing detail objects or an empty Status fall back to BOOKED IN.
                status = "BOOKED IN";
                statusColorHexCode = ZalmeRexStringResource.ShipmentStatusBookedInColorHEXCode;
            }
        }

        /// <summary>
        /// The GetTrackingScheduledDateTime
        /// </summary>
        /// <param name="trackingsHistoryData">The trackingsHistoryData<see cref="TrackingsHistoryData"/></param>
        /// <param name="scheduledDate">The scheduledDate<see cref="string"/></param>
        /// <param name="scheduledTime">The scheduledTime<see cref="string"/></param>
        /// <param name="dateFormat">The dateFormat<see cref="string"/></param>
        /// <param name="timeFormat">The timeFormat<see cref="string"/></param>
        public void GetTrackingScheduledDateTime(TrackingsHistoryData trackingsHistoryData, out string scheduledDate, out string scheduledTime, string dateFormat = "dd MMM yyyy", string timeFormat = "HH:mm")
        {
            // scheduled holds a date and a time separated by an HTML line break. For a value
            // shaped dd/MM/yyyy<br/>HH:mm:ss, the first part becomes the date and the second the
            // time.
            string[] separators = { "<br/>" };
            string[] splitDateAndTime = !string.IsNullOrEmpty(trackingsHistoryData.scheduled) ? trackingsHistoryData.scheduled.Split(separators, StringSplitOptions.None) : null;

            // A value without the separator yields only a date and an empty time. An empty or null
            // scheduled yields two empty strings.
            scheduledDate = splitDateAndTime != null && splitDateAndTime.Length > 0 ? splitDateAndTime[0] : "";
            scheduledTime = splitDateAndTime != null && splitDateAndTime.Length > 1 ? splitDateAndTime[1] : "";

            // Both outputs come from parsing this recombined text against dd/MM/yyyy HH:mm:ss and
            // printing it in the requested format, so the date and time parts together must match
            // that pattern.
            string dateAndTime = scheduledDate + " " + scheduledTime;

            // An empty part skips formatting and stays empty. The defaults give dd MMM yyyy and
            // HH:mm, which SetTrackingStatusInfo depends on when it re-parses the result.
            scheduledDate = !string.IsNullOrEmpty(scheduledDate) ? ApplicationUtility.GetDateTime(dateAndTime, "dd/MM/yyyy HH:mm:ss", dateFormat) : ""; ;
            scheduledTime = !string.IsNullOrEmpty(scheduledTime) ? ApplicationUtility.GetDateTime(dateAndTime, "dd/MM/yyyy HH:mm:ss", timeFormat) : "";
        }

        /// <summary>
        /// The GetTrackingDeliveryDateTime
        /// </summary>
        /// <param name="trackingStatusOutputModel">The trackingStatusOutputModel<see cref="TrackingStatusOutputModel"/></param>
        /// <param name="deliveryDate">The deliveryDate<see cref="string"/></param>
        /// <param name="deliveryTime">The deliveryTime<see cref="string"/></param>
        public void GetTrackingDeliveryDateTime(TrackingStatusOutputModel trackingStatusOutputModel, out string deliveryDate, out string deliveryTime)
        {
            // Reads TrackStatusDetail.TrackStatusDetail.DeliveryDate with no null checks, so both
            // nested objects must be present. The same value is printed once as a date and once as
            // a time.
            deliveryDate = ApplicationUtility.GetDateTime(trackingStatusOutputModel.TrackStatusDetail.TrackStatusDetail.DeliveryDate, "dd MMM yyyy");
            deliveryTime = ApplicationUtility.GetDateTime(trackingStatusOutputModel.TrackStatusDetail.TrackStatusDetail.DeliveryDate, "HH:mm");
        }

        /// <summary>
        /// The GetTrackingShipDateTime
        /// </summary>
        /// <param name="trackingStatusOutputModel">The trackingStatusOutputModel<see cref="TrackingStatusOutputModel"/></param>
        /// <param name="bookingDate">The bookingDate<see cref="string"/></param>
        /// <param name="bookingTime">The bookingTime<see cref="string"/></param>
        public void GetTrackingShipDateTime(TrackingStatusOutputModel trackingStatusOutputModel, out string bookingDate, out string bookingTime)
        {
            // Follows the same pattern as the delivery overload, using ShipDate; a missing nested
            // detail throws.
            bookingDate = ApplicationUtility.GetDateTime(trackingStatusOutputModel.TrackStatusDetail.TrackStatusDetail.ShipDate, "dd MMM yyyy");
            bookingTime = ApplicationUtility.GetDateTime(trackingStatusOutputModel.TrackStatusDetail.TrackStatusDetail.ShipDate, "HH:mm");
        }

        /// <summary>
        /// The GetBookingDateTime
        /// </summary>
        /// <param name="trackingsHistoryData">The trackingsHistoryData<see cref="TrackingsHistoryData"/></param>
        /// <param name="bookingDate">The bookingDate<see cref="string"/></param>
        /// <param name="bookingTime">The bookingTime<see cref="string"/></param>
        public void GetBookingDateTime(TrackingsHistoryData trackingsHistoryData, out string bookingDate, out string bookingTime)
        {
            // Splits the booked-in moment into dd MMM yyyy and HH:mm text for separate labels.
            bookingDate = ApplicationUtility.GetDateTime(trackingsHistoryData.bookedin_date, "dd MMM yyyy");
            bookingTime = ApplicationUtility.GetDateTime(trackingsHistoryData.bookedin_date, "HH:mm");
        }

        /// <summary>
        /// The GetTrackingDeliveryDateTime
        /// </summary>
        /// <param name="trackingsHistoryData">The trackingsHistoryData<see cref="TrackingsHistoryData"/></param>
        /// <param name="deliveryDate">The deliveryDate<see cref="string"/></param>
        /// <param name="deliveryTime">The deliveryTime<see cref="string"/></param>
        public void GetTrackingDeliveryDateTime(TrackingsHistoryData trackingsHistoryData, out string deliveryDate, out string deliveryTime)
        {
            // The delivery time is read out of shipment_status only when the row is flagged
            // delivered; otherwise both outputs are empty. A null delivered flag counts as not
            // delivered here.
            if (trackingsHistoryData.is_shipment_delivered == true && !string.IsNullOrEmpty(trackingsHistoryData.shipment_status))
            {
                string[] separators = { "," };
                // Text before the first comma is taken as the delivery moment in dd/MM/yyyy
                // HH:mm:ss form. String.Split always returns at least one element, so with no
                // comma the whole status string is used.
                string[] splitShipmentStatus = trackingsHistoryData.shipment_status.Split(separators, StringSplitOptions.None);
                string dateAndTime = (splitShipmentStatus != null && splitShipmentStatus.Length > 0) ? splitShipmentStatus[0] : "";

                // Uses GetDelieveryDateTime, a different helper from the GetDateTime used for
                // collection times below.
                deliveryDate = ApplicationUtility.GetDelieveryDateTime(dateAndTime, "dd/MM/yyyy HH:mm:ss", "dd MMM yyyy");
                deliveryTime = ApplicationUtility.GetDelieveryDateTime(dateAndTime, "dd/MM/yyyy HH:mm:ss", "HH:mm");
            }
            else
            {
                deliveryDate = "";
                deliveryTime = "";
            }
        }

        /// <summary>
        /// The GetTrackingCollectionDateTime
        /// </summary>
        /// <param name="trackingsHistoryData">The trackingsHistoryData<see cref="TrackingsHistoryData"/></param>
        /// <param name="collectionyDate">The collectionyDate<see cref="string"/></param>
        /// <param name="collectionTime">The collectionTime<see cref="string"/></param>
        public void GetTrackingCollectionDateTime(TrackingsHistoryData trackingsHistoryData, out string collectionyDate, out string collectionTime)
        {
            // A collection time exists only when shipment_status contains PICKED UP, matched
            // case-sensitively anywhere in the text. The moment is then read from the text before
            // the first comma, as in the delivery overload.
            if (!string.IsNullOrEmpty(trackingsHistoryData.shipment_status) && trackingsHistoryData.shipment_status.Contains("PICKED UP"))
            {
                string[] separators = { "," };
                string[] splitCollectionDateTime = trackingsHistoryData.shipment_status.Split(separators, StringSplitOptions.None);
                string dateAndTime = (splitCollectionDateTime != null && splitCollectionDateTime.Length > 0) ? splitCollectionDateTime[0] : "";

                collectionyDate = ApplicationUtility.GetDateTime(dateAndTime, "dd/MM/yyyy HH:mm:ss", "dd MMM yyyy");
                collectionTime = ApplicationUtility.GetDateTime(dateAndTime, "dd/MM/yyyy HH:mm:ss", "HH:mm");
            }
            else
            {
                collectionyDate = "";
                collectionTime = "";
            }
        }

        /// <summary>
        /// The ScanBarcode
        /// </summary>
        /// <returns>The <see cref="Task{string}"/></returns>
        public async Task<string> ScanBarcode()
        {
            // A new scanner is created on each call.
            var scanner = new ZXing.Mobile.MobileBarcodeScanner();
            var result = await scanner.Scan();
            // Yields null when Scan returns no result, so callers must treat null as nothing
            // scanned.
            return result?.Text;
        }

        /// <summary>
        /// The ValidateDateFilterInputs
        /// </summary>
        /// <param name="fromdate">The fromdate<see cref="DateTime"/></param>
        /// <param name="toDate">The toDate<see cref="DateTime"/></param>
        /// <returns>The <see cref="string"/></returns>
        public string ValidateDateFilterInputs(DateTime fromdate, DateTime toDate)
        {
            // An empty string means the range is acceptable. Only the date parts are compared, so
            // a from and a to on the same day pass whatever their times, and no other rule, such
            // as a maximum span, is checked.
            string errorMsg = "";

            //From > To Validation
            if (DateTime.Compare(fromdate.Date, toDate.Date) > 0)
            {
                errorMsg = ZalmeRexStringResource.FromToDateValidationMsg;
            }

            return errorMsg;
        }

        /// <summary>
        /// Voiding is refused when the shipment is already voided, is manual, or is off-portal. A
        /// null trackingDetailOutputModel throws here, unlike the null-tolerant checks below.
        /// </summary>
        public bool ShouldAllowVoidShipment(TrackingDetailOutputModel trackingDetailOutputModel)
        {
            if (Convert.ToBoolean(trackingDetailOutputModel.IsVoided) || Convert.ToBoolean(trackingDetailOutputModel.IsManualShipment) || Convert.ToBoolean(trackingDetailOutputModel.IsOffPortalShipment))
            {
                return false;
            }
            return true;
        }

        public bool ShouldAllowRebookAndReturnShipment(TrackingDetailOutputModel trackingDetailOutputModel)
        {
            // Rebook and return are allowed for a missing model, a manual shipment, or any
            // shipment that is not off-portal. They are refused only when the shipment is
            // off-portal and not manual, so IsManualShipment false with IsOffPortalShipment true
            // returns false, while both true returns true.
            if (trackingDetailOutputModel == null || Convert.ToBoolean(trackingDetailOutputModel.IsManualShipment) || !trackingDetailOutputModel.IsOffPortalShipment)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Booking a collection is offered only when the detail marks a manual collection book
        /// type. The display checks that follow share this shape: a null model gives false,
        /// otherwise the single flag decides.
        /// </summary>
        public bool ShouldAllowBookCollections(TrackingDetailOutputModel trackingDetailOutputModel)
        {
            if (trackingDetailOutputModel == null || !trackingDetailOutputModel.IsManualCollectionBookType)
            {
                return false;
            }
            return true;
        }

        public bool ShouldDisplayLabelButton(TrackingDetailOutputModel trackingDetailOutputModel)
        {
            if (trackingDetailOutputModel == null || !trackingDetailOutputModel.DisplayLabelButton)
            {
                return false;
            }
            return true;
        }

        public bool ShouldDisplayManifestButton(TrackingDetailOutputModel trackingDetailOutputModel)
        {
            if (trackingDetailOutputModel == null || !trackingDetailOutputModel.DisplayManifestButton)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// This button flag comes from the detail response, separate from the commercial_invoice
        /// value copied from the history row into the detail request.
        /// </summary>
        public bool ShouldDisplayCommercialInvoiceButton(TrackingDetailOutputModel trackingDetailOutputModel)
        {
            if (trackingDetailOutputModel == null || !trackingDetailOutputModel.DisplayCommercialInvoiceButton)
            {
                return false;
            }
            return true;
        }

        public bool ShouldDisplayExtDescriptionInvoiceButton(TrackingDetailOutputModel trackingDetailOutputModel)
        {
            if (trackingDetailOutputModel == null || !trackingDetailOutputModel.EnableExtendedDescription)
            {
                return false;
            }
            return true;
        }

        public bool ShouldDisplayIndemnityBondButton(TrackingDetailOutputModel trackingDetailOutputModel)
        {
            if (trackingDetailOutputModel == null || !trackingDetailOutputModel.EnableIndemnityBond)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Turns comma-separated package entries into one line each, replacing every lowercase x
        /// with a spaced bar. For "10x20x30,5" the result is "10 | 20 | 30", a newline, then "5";
        /// an uppercase X is left unchanged.
        /// </summary>
        public string GetShipmentDetailsWeightAndDimentionInfoText(string packageDimensions)
        {
            string info = "";
            if (string.IsNullOrEmpty(packageDimensions))
            {
                return info;
            }

            // String.Split always returns an array. A trailing comma gives a final empty part, so
            // the text then ends with a newline.
            string[] parsedData = packageDimensions.Split(new string[] { "," }, StringSplitOptions.None);
            if (parsedData != null)
            {
                for (int i = 0; i < parsedData.Length; i++)
                {
                    if (parsedData[i].Contains("x"))
                    {
                        parsedData[i] = parsedData[i].Replace("x", " | ");
                        parsedData[i] = parsedData[i].Trim();
                    }

                    info += parsedData[i].Trim();
                    // A newline is added only between parts, so a single part produces no line
                    // break.
                    if (i < parsedData.Length - 1)
                    {
                        info += "\n";
                    }
                }
            }
            return info;
        }

        /// <summary>
        /// Builds a multi-line charge summary. A first pass folds itemised charges into the base
        /// and fuel lines, the fixed quoted_* fields follow in a set order, and a last pass lists
        /// the remaining itemised charges by name; lines are joined with CR LF.
        /// </summary>
        public string GetShipmentDetailsQuotedChargesInfoText(TrackingsHistoryData trackingsHistoryData)
        {
            // A null row yields an empty string, the only case without base and fuel lines.
            string info = "";
            if (trackingsHistoryData == null)
            {
                return info;
            }

            // Running totals from the itemised list. Freight and miscellaneous add to the base
            // line, and the fuel surcharge adds to the fuel line.
            double delCharge = 0;
            double fuelCharge = 0;

            if (trackingsHistoryData.trackingHistoryCharges != null && trackingsHistoryData.trackingHistoryCharges.Count() > 0)
            {
                foreach (var trackingHistoryChargeDetail in trackingsHistoryData.trackingHistoryCharges)
                {

                    // Entries with a null or empty charge_name are skipped in both passes, so
                    // their cost appears nowhere in the summary.
                    if (trackingHistoryChargeDetail != null && !string.IsNullOrEmpty(trackingHistoryChargeDetail.charge_name))
                    {
                        if (trackingHistoryChargeDetail.charge_type_master_id == 27) //Freight charge
                        {
                            // customer_cost is cast to double. Both this charge type and the
                            // miscellaneous type add into the same base total.
                            delCharge += (double)trackingHistoryChargeDetail.customer_cost;
                        }
                        else if (trackingHistoryChargeDetail.charge_type_master_id == 45) //miscellaneous
                        {
                            delCharge += (double)trackingHistoryChargeDetail.customer_cost;
                        }
                        else if (trackingHistoryChargeDetail.charge_type_master_id == 28) //Fuel Surchrage
                        {
                            fuelCharge += (double)trackingHistoryChargeDetail.customer_cost;
                        }
                    }
                }
            }

            //Base Charge
            if (trackingsHistoryData.quoted_base > 0)
            {
                // The base line is always written. With quoted_base 10, a freight cost of 2.5 and
                // a miscellaneous cost of 1, it reads the label, a dash, the currency symbol and
                // 13.50. When quoted_base is zero or below, only the itemised sum is shown, and
                // the decimal separator follows the current culture.
                info = ZalmeRexStringResource.ShipmentDetailBaseChargeText + " - " + GetCurrencySymbolFromPreference() + ((double)trackingsHistoryData.quoted_base + delCharge).ToString("0.00");
            }
            else
            {
                info = ZalmeRexStringResource.ShipmentDetailBaseChargeText + " - " + GetCurrencySymbolFromPreference() + delCharge.ToString("0.00");
            }

            //Fuel Charge
            if (trackingsHistoryData.quoted_fuel > 0)
            {
                // info already holds the base line here, so this guard always adds CR LF; the same
                // guard repeats before every later line.
                if (!string.IsNullOrEmpty(info))
                {
                    info += "\r\n";
                }
                // The fuel line is always written too: quoted_fuel plus the itemised fuel
                // surcharge, or the itemised sum alone when quoted_fuel is not positive.
                info += ZalmeRexStringResource.ShipmentDetailFuelChargeText + " - " + GetCurrencySymbolFromPreference() + ((double)trackingsHistoryData.quoted_fuel + fuelCharge).ToString("0.00"); ;
            }
            else
            {
                if (!string.IsNullOrEmpty(info))
                {
                    info += "\r\n";
                }
                info += ZalmeRexStringResource.ShipmentDetailFuelChargeText + " - " + GetCurrencySymbolFromPreference() + fuelCharge.ToString("0.00");
            }

            //Residential Charge
            if (trackingsHistoryData.quoted_residential_charge > 0)
            {
                if (!string.IsNullOrEmpty(info))
                {
                    info += "\r\n";
                }
                // From here on, each quoted charge appears only when it is greater than zero, in
                // the fixed order of these blocks.
                info += ZalmeRexStringResource.ShipmentDetailResidentialChargeText + " - " + GetCurrencySymbolFromPreference() + trackingsHistoryData.quoted_residential_charge.ToString("0.00");
            }

            //ResidentialFuelSurcharge
            if (trackingsHistoryData.quoted_residential_fuel_surcharge > 0)
            {
                if (!string.IsNullOrEmpty(info))
                {
                    info += "\r\n";
                }
                info += ZalmeRexStringResource.ShipmentDetailResidentialFuelSurlchargeText + " - " + GetCurrencySymbolFromPreference() + trackingsHistoryData.quoted_residential_fuel_surcharge.ToString("0.00");
            }

            //Insurance
            if (trackingsHistoryData.quoted_insurance > 0)
            {
                if (!string.IsNullOrEmpty(info))
                {
                    info += "\r\n";
                }
                info += ZalmeRexStringResource.ShipmentDetailInsuranceText + " - " + GetCurrencySymbolFromPreference() + trackingsHistoryData.quoted_insurance.ToString("0.00");
            }

            //AdditionalHandlingSurcharge
            if (trackingsHistoryData.quoted_additionalhandlingsurcharge > 0)
            {
                if (!string.IsNullOrEmpty(info))
                {
                    info += "\r\n";
                }
                // This charge is printed with the default ToString rather than the 0.00 pattern,
                // so it is not padded to two decimals like its neighbours.
                info += ZalmeRexStringResource.ShipmentDetailAdditionalHandlingSurchargeText + " - " + GetCurrencySymbolFromPreference() + trackingsHistoryData.quoted_additionalhandlingsurcharge.ToString();
            }

            //AdministrationCharge
            if (trackingsHistoryData.quoted_administrationcharge > 0)
            {
                if (!string.IsNullOrEmpty(info))
                {
                    info += "\r\n";
                }
                info += ZalmeRexStringResource.ShipmentDetailAdministrationChargeText + " - " + GetCurrencySymbolFromPreference() + trackingsHistoryData.quoted_administrationcharge.ToString("0.00");
            }

            //ExtAreaSurcharge
            if (trackingsHistoryData.quoted_extareasurcharge > 0)
            {
                if (!string.IsNullOrEmpty(info))
                {
                    info += "\r\n";
                }
                info += ZalmeRexStringResource.ShipmentDetailExtareaSurchargeText + " - " + GetCurrencySymbolFromPreference() + trackingsHistoryData.quoted_extareasurcharge.ToString("0.00");
            }

            //Extarea Fuel Surcharge
            if (trackingsHistoryData.quoted_extarea_fuel_surcharge > 0)
            {
                if (!string.IsNullOrEmpty(info))
                {
                    info += "\r\n";
                }
                info += ZalmeRexStringResource.ShipmentDetailExtareaFuelSurchargeText + " - " + GetCurrencySymbolFromPreference() + trackingsHistoryData.quoted_extarea_fuel_surcharge.ToString("0.00");
            }

            //LargePackageSurcharge
            if (trackingsHistoryData.quoted_largepackagesurcharge > 0)
            {
                if (!string.IsNullOrEmpty(info))
                {
                    info += "\r\n";
                }
                info += ZalmeRexStringResource.ShipmentDetailLargePackageSurchargeText + " - " + GetCurrencySymbolFromPreference() + trackingsHistoryData.quoted_largepackagesurcharge.ToString("0.00");
            }

            //LargePackage FuelSurcharge
            if (trackingsHistoryData.quoted_largepackage_fuel_surcharge > 0)
            {
                if (!string.IsNullOrEmpty(info))
                {
                    info += "\r\n";
                }
                info += ZalmeRexStringResource.ShipmentDetailLargePackageFuelSurchargeText + " - " + GetCurrencySymbolFromPreference() + trackingsHistoryData.quoted_largepackage_fuel_surcharge.ToString("0.00");
            }

            //Premium Timed Charge
            if (trackingsHistoryData.quoted_premium_timed_charge > 0)
            {
                if (!string.IsNullOrEmpty(info))
                {
                    info += "\r\n";
                }
                info += ZalmeRexStringResource.ShipmentDetailPremiumTimedChargeText + " - " + GetCurrencySymbolFromPreference() + trackingsHistoryData.quoted_premium_timed_charge.ToString("0.00");
            }

            //MiscellaneousCharge
            if (trackingsHistoryData.quoted_misc_charge > 0)
            {
                if (!string.IsNullOrEmpty(info))
                {
                    info += "\r\n";
                }
                info += ZalmeRexStringResource.ShipmentDetailMiscellaneousChargeText + " - " + GetCurrencySymbolFromPreference() + trackingsHistoryData.quoted_misc_charge.ToString("0.00");
            }

            // The second pass lists every itemised type except freight, fuel surcharge and
            // miscellaneous. Those three were already merged into the base and fuel lines, so no
            // cost is counted twice.
            if (trackingsHistoryData.trackingHistoryCharges != null && trackingsHistoryData.trackingHistoryCharges.Count() > 0)
            {
                foreach (var trackingHistoryChargeDetail in trackingsHistoryData.trackingHistoryCharges)
                {
                    if (trackingHistoryChargeDetail != null && !string.IsNullOrEmpty(trackingHistoryChargeDetail.charge_name))
                    {
                        if (trackingHistoryChargeDetail.charge_type_master_id != 27 && trackingHistoryChargeDetail.charge_type_master_id != 28 && trackingHistoryChargeDetail.charge_type_master_id != 45)
                        {
                            if (!string.IsNullOrEmpty(info))
                            {
                                info += "\r\n";
                            }
                            // Itemised lines use the row's charge_name and the default ToString,
                            // so their decimals follow the value rather than the 0.00 pattern.
                            info += trackingHistoryChargeDetail.charge_name + " - " + GetCurrencySymbolFromPreference() + trackingHistoryChargeDetail.customer_cost.ToString();
                        }
                    }
                }
            }
            return info;
        }

        /// <summary>
        /// Returns a new list on each call, headed by a Select placeholder with value -1, fourteen
        /// entries in all. The values are not contiguous (after 6 come 9, then 11 to 15), so
        /// callers must use an item's Value, not its position, as the criteria code.
        /// </summary>
        public List<ListItemDTO> GetBookingHistorySearchCriteriaList()
        {
            List<ListItemDTO> bookingHistorySearchCriteriaList = new List<ListItemDTO>();

            ListItemDTO defaultSearchCriteria = new ListItemDTO() { Name = "Select", Value = "-1" };
            bookingHistorySearchCriteriaList.Add(defaultSearchCriteria);

            ListItemDTO searchCriteria1 = new ListItemDTO() { Name = "Tracking No", Value = "0" };
            bookingHistorySearchCriteriaList.Add(searchCriteria1);

            ListItemDTO searchCriteria2 = new ListItemDTO() { Name = "Customer Reference", Value = "1" };
            bookingHistorySearchCriteriaList.Add(searchCriteria2);

            ListItemDTO searchCriteria3 = new ListItemDTO() { Name = "Carrier", Value = "2" };
            bookingHistorySearchCriteriaList.Add(searchCriteria3);

            // Only this entry takes part of its name from the string resource; the other names are
            // fixed English text.
            ListItemDTO searchCriteria4 = new ListItemDTO() { Name = "Destination " + ZalmeRexStringResource.PostCodeText, Value = "3" };
            bookingHistorySearchCriteriaList.Add(searchCriteria4);

            ListItemDTO searchCriteria5 = new ListItemDTO() { Name = "Tracking Status", Value = "4" };
            bookingHistorySearchCriteriaList.Add(searchCriteria5);

            ListItemDTO searchCriteria6 = new ListItemDTO() { Name = "Receiver Company", Value = "5" };
            bookingHistorySearchCriteriaList.Add(searchCriteria6);

            ListItemDTO searchCriteria7 = new ListItemDTO() { Name = "Shipper Company", Value = "6" };
            bookingHistorySearchCriteriaList.Add(searchCriteria7);

            ListItemDTO searchCriteria8 = new ListItemDTO() { Name = "Payment Status", Value = "9" };
            bookingHistorySearchCriteriaList.Add(searchCriteria8);

            ListItemDTO searchCriteria9 = new ListItemDTO() { Name = "Origin Country", Value = "11" };
            bookingHistorySearchCriteriaList.Add(searchCriteria9);

            ListItemDTO searchCriteria10 = new ListItemDTO() { Name = "Destination Country", Value = "12" };
            bookingHistorySearchCriteriaList.Add(searchCriteria10);

            ListItemDTO searchCriteria11 = new ListItemDTO() { Name = "Invoice Number", Value = "13" };
            bookingHistorySearchCriteriaList.Add(searchCriteria11);

            ListItemDTO searchCriteria12 = new ListItemDTO() { Name = "Plugin", Value = "14" };
            bookingHistorySearchCriteriaList.Add(searchCriteria12);

            ListItemDTO searchCriteria13 = new ListItemDTO() { Name = "Alternate Tracking No", Value = "15" };
            bookingHistorySearchCriteriaList.Add(searchCriteria13);

            return bookingHistorySearchCriteriaList;
        }

        public string GetViewLabelPDFURL(TrackingDetailOutputModel trackingDetailOutputModel)
        {
            // Returns an empty string when there is no model or no FilePath, so callers can test
            // for empty rather than null.
            if (trackingDetailOutputModel == null || (trackingDetailOutputModel != null && string.IsNullOrEmpty(trackingDetailOutputModel.FilePath)))
            {
                return "";
            }

            if (trackingDetailOutputModel.FilePath.Contains("ViewLabel"))
            { 
                // Paths containing ViewLabel get the logged-in user id appended as a customerId
                // query parameter. The result is written into the model's FilePath, so calling
                // this twice on the same model appends the parameter twice.
                trackingDetailOutputModel.FilePath += "&customerId=" + GetLoggedInUserIDFromPreference();
            }

            return trackingDetailOutputModel.FilePath;
        }

        /// <summary>
        /// Returns false only when the row has a carrier, the model has a FilePath containing .pdf
        /// or .PDF, and the carrier equals one of the two names below, ignoring case. Every other
        /// case, including null inputs, returns true.
        /// </summary>
        public bool ShouldCallViewLabelAPIAtBookingHistory(TrackingsHistoryData trackingsHistoryData, TrackingDetailOutputModel trackingDetailOutputModel)
        {
            if (trackingsHistoryData != null && !string.IsNullOrEmpty(trackingsHistoryData.carrier) && trackingDetailOutputModel != null && !string.IsNullOrEmpty(trackingDetailOutputModel.FilePath))
            {
                // The extension test checks two fixed spellings case-sensitively, so a mixed-case
                // .Pdf path does not count as a PDF here.
                if (trackingDetailOutputModel.FilePath.Contains(".pdf") || trackingDetailOutputModel.FilePath.Contains(".PDF"))
                {
                    // Both sides are lower-cased before comparing, so carrier text in any casing
                    // matches.
                    if (trackingsHistoryData.carrier.ToLower().Equals("hermes".ToLower()) || trackingsHistoryData.carrier.ToLower().Equals("dhl".ToLower()))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
