/*
 * Connects the chat screen to the ticket server and shapes the data it shows. A SignalR hub
 * connection forwards each pushed "addMessage" note to a handler the caller supplies. The ticket
 * API methods share one sequence: check connectivity, build the base URL, await the auth token,
 * build a "{user ref id}_{culture code}" string, make the call through the Refit instance from
 * IData, deserialize the JSON body, then fill a ResponseDTO with Data, Status and Message, sending
 * any exception to HandleError. Helpers validate input and build TicketNotes. Others turn flat
 * note lists into date-grouped ChatItem lists, where each header is followed by its notes, and
 * read or remove one group by index arithmetic. String methods build and take apart the HTML reply
 * layout that CreateReplyMessage produces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GiphyDotNet.Manager;
using GiphyDotNet.Model.Parameters;
using GiphyDotNet.Model.Results;
using Microsoft.AspNet.SignalR.Client;
using DortaRen;
using DortaRen.Admin;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZalmeRex.Constants;
using ZalmeRex.Data;
using ZalmeRex.Model.Enums;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Model.Utility;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;

namespace ZalmeRex.ViewModels
{
    /// <summary>
    /// Chat view model
    /// </summary>
    public class ChatViewModel : BaseViewModel
    {
        #region Private property
        /// <summary>
        /// Source of the logged-in user's preferences (ref id, user id, culture code) and the
        /// factory for the Refit API client that every server call here goes through.
        /// </summary>
        IData _data;
        #endregion

        #region Constructor
        /// <summary>
        /// The same IData is handed to the base view model, so base helpers such as
        /// GetAuthTokenFromPreference and this class read the same preferences.
        /// </summary>
        public ChatViewModel(IData data) : base(data)
        {
            // Kept so the methods below can read preferences and get the API client without going
            // through the base class.
            this._data = data;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Establish the connection with signalR
        /// After estash when some sender will send the messages , it will forward the messages downstream to all the connected client in the signalR service
        /// Any message received from said signalR service will be the messages sent by some unknown third party connected user
        /// Making sure all client will receive the chat messages correclty
        /// </summary>
        /// <returns></returns>
        public async Task<HubConnection> ConnectWithSignalRServer(EventHandler<TicketNotes> chatMessageReceivedEvent)
        {
            // Any failure while building or starting the connection ends in the catch and returns
            // null, so callers must treat null as "not connected", the same as the offline case.
            try
            {
                // When offline, no HubConnection object is created at all, so there is nothing for
                // the caller to stop.
                if (!ApplicationUtility.IsNetworkConnectivityAvailable()) return null;

                //Pass Authorization={user ref id}_{selected language} query string while connecting, will used in server to authenticate the user
                string queryString = string.Concat(this._data.GetLoggedInUserRefIdFromPreference(), "_", this._data.GetCultureCodeFromPreference());
                // The hub is addressed at the server root, while the ticket API methods use the
                // root plus "/api".
                string baseURL = GetSignalRHubBaseURL();

                // The second argument becomes the connection query string. For example, ref id
                // "U42" and culture "en" produce "Authorization=U42_en", the same user/culture
                // pair that the API calls send as their query string.
                var hubConnection = new HubConnection(baseURL, "Authorization=" + queryString);
                // Every trace level is enabled, so connection events and messages are written to
                // standard output through the TraceWriter set below.
                hubConnection.TraceLevel = TraceLevels.All;
                hubConnection.TraceWriter = Console.Out;

                //Connect with the proxy object
                IHubProxy _hub = hubConnection.CreateHubProxy("TicketHub");
                //Listen for message receive event
                _hub.On("addMessage", (TicketNotes chatModel) =>
                {
                    // Runs once for each "addMessage" the hub pushes, with the payload
                    // deserialized into TicketNotes and this view model as the sender. The handler
                    // passed in must be non-null.
                    chatMessageReceivedEvent.Invoke(this, chatModel);
                });

                // The proxy and its handler are set up before Start because the SignalR client
                // fixes its hub list when the connection starts. A handler added after Start would
                // not receive messages.
                await hubConnection.Start();

                // The caller owns the started connection and should pass it to
                // DisconnectWithSignalRServer when the chat closes.
                return hubConnection;
            }
            catch (Exception e)
            {
                // The exception is dropped, so a failed start looks the same to the caller as
                // having no network.
                return null;
            }
        }

        /// <summary>
        /// Terminate the connection with signalR
        /// </summary>
        /// <param name="hubConnection"></param>
        public void DisconnectWithSignalRServer(HubConnection hubConnection)
        {
            // Accepts null so that the result of a failed ConnectWithSignalRServer can be passed
            // straight in.
            if (hubConnection == null) return;
            // Stop is called synchronously and ends the connection, so the handler registered in
            // ConnectWithSignalRServer stops firing.
            hubConnection.Stop();
        }

        /// <summary>
        /// Get the intial chat data api call
        /// </summary>
        /// <param name="ticketType"></param>
        /// <returns></returns>
        public async Task<ResponseDTO<TicketResponseModel>> GetChatInitDataApiCall(int ticketType ,CancellationToken token)
        {
            // Created before the try so that the offline branch and the catch block can both fill
            // and return the same object.
            ResponseDTO<TicketResponseModel> response = new ResponseDTO<TicketResponseModel>();
            try
            {
                #region Live
                // Checked before any token or URL work, so no request is attempted while offline.
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    // Returns whatever the shared helper builds from the empty response. The
                    // server is not contacted.
                    return PrepareNoInternetAvailableResponse<TicketResponseModel>(response);
                }
                string ticketApiBaseURL = GetTicketApiBaseURL();
                // The token is read from preferences on every call rather than cached in this
                // class, so a refreshed token is picked up by the next request.
                var authToken = await GetAuthTokenFromPreference();
                // The same user/culture pair that the hub connection sends, in the form "{ref
                // id}_{culture}".
                string queryString = string.Concat(this._data.GetLoggedInUserRefIdFromPreference(), "_", this._data.GetCultureCodeFromPreference());
                // The Refit call takes the ticket type, the query string, the auth token and the
                // cancellation token. Cancelling the token raises an exception that ends in the
                // catch block.
                var apiResponse = await this._data.GetZalmeRexRefitAPIInstance(ticketApiBaseURL).GetChatInitDataApiCall(ticketType, queryString, authToken,token);
                // The body is read as a string and deserialized here. Because of
                // ConfigureAwait(false), the rest of the method may run off the UI thread, so
                // nothing after this point may touch UI objects.
                TicketResponseModel responseModel = JsonConvert.DeserializeObject<TicketResponseModel>(await apiResponse.ReadAsStringAsync().ConfigureAwait(false));
                // Json.NET returns null for a body of "null" or an empty body. That case is
                // reported as BAD_RESPONSE with a no-data message instead of a success with no
                // data.
                if (responseModel != null)
                {
                    response.Data = responseModel;
                    response.Status = ResponseStatusEnum.SUCCESSFULL_RESPONSE;
                }
                else
                {
                    response.Data = null;
                    response.Status = ResponseStatusEnum.BAD_RESPONSE;
                    response.Message = ZalmeRexStringResource.ApiCallGetChatInitDataNoDataMsg;
                }
                #endregion
            }
            catch (Exception ex)
            {
                // HandleError decides the status and message from the exception and the fallback
                // text, and its result replaces the response. Deserialization errors and
                // cancellation both arrive here.
                response = HandleError(ex, ZalmeRexStringResource.ApiCallGetChatInitDataErrorMsg, response);
            }
            return response;
        }

        /// <summary>
        /// Get the ticket history api call
        /// </summary>
        /// <param name="trackingId"></param>
        /// <param name="filterType"></param>
        /// <param name="filterText"></param>
        /// <returns></returns>
        public async Task<ResponseDTO<List<CustomerTicketHistory>>> GetTicketHistoryApiCall(int trackingID, int filterType, string filterText, CancellationToken token)
        {
            // Same flow as GetChatInitDataApiCall, except that the body is a list of ticket
            // history entries.
            ResponseDTO<List<CustomerTicketHistory>> response = new ResponseDTO<List<CustomerTicketHistory>>();
            try
            {
                #region Live
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse<List<CustomerTicketHistory>>(response);
                }
                string ticketApiBaseURL = GetTicketApiBaseURL();
                var authToken = await GetAuthTokenFromPreference();
                string queryString = string.Concat(this._data.GetLoggedInUserRefIdFromPreference(), "_", this._data.GetCultureCodeFromPreference());
                // Tracking id, filter type and filter text are passed to the server unchanged.
                // Filtering happens server-side, not in this method.
                var apiResponse = await this._data.GetZalmeRexRefitAPIInstance(ticketApiBaseURL).GetTicketHistoryApiCall(trackingID, filterType, filterText, queryString, authToken, token);
                List<CustomerTicketHistory> responseModel = JsonConvert.DeserializeObject<List<CustomerTicketHistory>>(await apiResponse.ReadAsStringAsync().ConfigureAwait(false));
                // An empty JSON array still counts as success with an empty list. Only a null
                // result becomes BAD_RESPONSE.
                if (responseModel != null)
                {
                    response.Data = responseModel;
                    response.Status = ResponseStatusEnum.SUCCESSFULL_RESPONSE;
                }
                else
                {
                    response.Data = null;
                    response.Status = ResponseStatusEnum.BAD_RESPONSE;
                    response.Message = ZalmeRexStringResource.ApiCallGetTicketHistoryaNoDataMsg;
                }
                #endregion
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallGetTicketHistoryErrorMsg, response);
            }
            return response;
        }

        /// <summary>
        /// Get ticket details by passing ticket Id, (For Helpdesk notification)
        /// </summary>
        /// <param name="ticketId"></param>
        /// <returns></returns>
        public async Task<ResponseDTO<TicketResponseModel>> GetTicketDetailApiCall(long ticketId, CancellationToken token)
        {
            // Same flow as the chat init call, but the ticket is looked up by its id.
            ResponseDTO<TicketResponseModel> response = new ResponseDTO<TicketResponseModel>();
            try
            {
                #region Live
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse<TicketResponseModel>(response);
                }
                string ticketApiBaseURL = GetTicketApiBaseURL();
                var authToken = await GetAuthTokenFromPreference();
                string queryString = string.Concat(this._data.GetLoggedInUserRefIdFromPreference(), "_", this._data.GetCultureCodeFromPreference());
                // The ticket id goes to the server as given. This method does not check it.
                var apiResponse = await this._data.GetZalmeRexRefitAPIInstance(ticketApiBaseURL).GetTicketDetailApiCall(ticketId ,queryString, authToken, token);
                TicketResponseModel responseModel = JsonConvert.DeserializeObject<TicketResponseModel>(await apiResponse.ReadAsStringAsync().ConfigureAwait(false));
                if (responseModel != null)
                {
                    response.Data = responseModel;
                    response.Status = ResponseStatusEnum.SUCCESSFULL_RESPONSE;
                }
                else
                {
                    response.Data = null;
                    response.Status = ResponseStatusEnum.BAD_RESPONSE;
                    response.Message = ZalmeRexStringResource.ApiCallGetTicketDetailNoDateMsg;
                }
                #endregion
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallGetTicketDetailErrorMsg, response);
            }
            return response;
        }

        /// <summary>
        /// Send the message api call
        /// </summary>
        /// <param name="chatModel"></param>
        /// <returns></returns>
        public async Task<ResponseDTO<List<TicketNotes>>> SendChatMessageApiCall(ChatModel chatModel, CancellationToken token)
        {
            // A single request can answer with either one note or several, so this method
            // normalises both shapes to a list.
            ResponseDTO<List<TicketNotes>> response = new ResponseDTO<List<TicketNotes>>();
            string responseString = "";
            try
            {
                #region Live
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse<List<TicketNotes>>(response);
                }
                string ticketApiBaseURL = GetTicketApiBaseURL();
                var authToken = await GetAuthTokenFromPreference();
                string queryString = string.Concat(this._data.GetLoggedInUserRefIdFromPreference(), "_", this._data.GetCultureCodeFromPreference());
                // The body is kept as a raw string so that its JSON shape can be inspected before
                // choosing how to deserialize it.
                var apiResponse = await this._data.GetZalmeRexRefitAPIInstance(ticketApiBaseURL).SendChatMessageApiCall(chatModel, queryString, authToken, token);
                responseString = await apiResponse.ReadAsStringAsync().ConfigureAwait(false);
                //Try to parse it as a object, that means only single value is returned
                if (JToken.Parse(responseString) is JObject)
                {
                    // A JSON object means the server returned one note. It is wrapped in a
                    // one-element list so the caller always gets a list; for example,
                    // {"Message":"hi"} becomes a list with one TicketNotes.
                    List<TicketNotes> responseList = new List<TicketNotes>();
                    TicketNotes responseModel = JsonConvert.DeserializeObject<TicketNotes>(responseString);
                    responseList.Add(responseModel);
                    response.Data = responseList;
                    response.Status = ResponseStatusEnum.SUCCESSFULL_RESPONSE;
                }
                else//else it will be a list response
                {
                    // Any non-object body is read as an array. A literal "null" body parses as a
                    // JValue, lands here, and gives null Data with a success status. An empty body
                    // makes JToken.Parse throw, which goes to HandleError.
                    List<TicketNotes> responseModel = JsonConvert.DeserializeObject<List<TicketNotes>>(responseString);
                    response.Data = responseModel;
                    response.Status = ResponseStatusEnum.SUCCESSFULL_RESPONSE;
                }
                #endregion
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallSendChatMessageErrorMsg, response);
            }
            return response;
        }

        /// <summary>
        /// Send chat message for new ticket api call
        /// </summary>
        /// <param name="chatModel"></param>
        /// <returns></returns>
        public async Task<ResponseDTO<List<TicketNotes>>> SendChatMessageForNewTicketApiCall(ChatModel chatModel, CancellationToken token)
        {
            // Uses the same Refit endpoint as SendChatMessageApiCall but expects the answer to
            // always be an array.
            ResponseDTO<List<TicketNotes>> response = new ResponseDTO<List<TicketNotes>>();
            try
            {
                #region Live
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse<List<TicketNotes>>(response);
                }
                string ticketApiBaseURL = GetTicketApiBaseURL();
                var authToken = await GetAuthTokenFromPreference();
                string queryString = string.Concat(this._data.GetLoggedInUserRefIdFromPreference(), "_", this._data.GetCultureCodeFromPreference());
                var apiResponse = await this._data.GetZalmeRexRefitAPIInstance(ticketApiBaseURL).SendChatMessageApiCall(chatModel, queryString, authToken, token);
                // A JSON object body cannot be deserialized into a List, so Json.NET throws and
                // the result comes from HandleError.
                List<TicketNotes> responseModel = JsonConvert.DeserializeObject<List<TicketNotes>>(await apiResponse.ReadAsStringAsync().ConfigureAwait(false));
                // There is no null check here: a "null" body gives a success status with null
                // Data.
                response.Data = responseModel;
                response.Status = ResponseStatusEnum.SUCCESSFULL_RESPONSE;
                #endregion
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallSendChatMessageErrorMsg, response);
            }
            return response;
        }

        /// <summary>
        /// Get invoice ticket init data api call
        /// </summary>
        /// <param name="trackingID"></param>
        /// <returns></returns>
        public async Task<ResponseDTO<InvoiceTicketDetails>> GetInvoiceTicketInitDataApiCall(int trackingId, CancellationToken token)
        {
            ResponseDTO<InvoiceTicketDetails> response = new ResponseDTO<InvoiceTicketDetails>();
            try
            {
                #region Live
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse<InvoiceTicketDetails>(response);
                }
                string ticketApiBaseURL = GetTicketApiBaseURL();
                var authToken = await GetAuthTokenFromPreference();
                string queryString = string.Concat(this._data.GetLoggedInUserRefIdFromPreference(), "_", this._data.GetCultureCodeFromPreference());
                // The body describes the invoice ticket, including the ticket types the user can
                // pick from.
                var apiResponse = await this._data.GetZalmeRexRefitAPIInstance(ticketApiBaseURL).GetInvoiceTicketInitDataApiCall(trackingId, queryString, authToken, token);
                InvoiceTicketDetails responseModel = JsonConvert.DeserializeObject<InvoiceTicketDetails>(await apiResponse.ReadAsStringAsync().ConfigureAwait(false));
                if (responseModel != null)
                {
                    // A missing list is replaced with an empty one so that the placeholder insert
                    // below always works.
                    if (responseModel.TicketTypeList == null)
                        responseModel.TicketTypeList = new List<TicketTypeDetails>();
                    // A "select a type" placeholder with Id -1 is put at index 0, so it is shown
                    // first and selected by default. ValidateSelectTicketTypeInputs rejects
                    // exactly this entry. Each call inserts into a freshly deserialized object, so
                    // the placeholder never appears twice.
                    responseModel.TicketTypeList.Insert(0, new TicketTypeDetails() 
                    { 
                        Id = -1, 
                        Name = ZalmeRexStringResource.SelectTicketTypeText 
                    });
                    response.Data = responseModel;
                    response.Status = ResponseStatusEnum.SUCCESSFULL_RESPONSE;
                }
                else
                {
                    response.Data = null;
                    response.Status = ResponseStatusEnum.BAD_RESPONSE;
                    response.Message = ZalmeRexStringResource.ApiCallGetInvoiceTicketInitDataNoDataMsg;
                }
                #endregion
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallGetInvoiceTicketInitDataErrorMsg, response);
            }
            return response;
        }

        /// <summary>
        /// Hide or show ticket api call
        /// </summary>
        /// <param name="ticketID"></param>
        /// <returns></returns>
        public async Task<ResponseDTO<long>> HideShowTicketApiCall(long ticketId, CancellationToken token)
        {
            ResponseDTO<long> response = new ResponseDTO<long>();
            try
            {
                #region Live
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse<long>(response);
                }
                string ticketApiBaseURL = GetTicketApiBaseURL();
                var authToken = await GetAuthTokenFromPreference();
                string queryString = string.Concat(this._data.GetLoggedInUserRefIdFromPreference(), "_", this._data.GetCultureCodeFromPreference());
                var apiResponse = await this._data.GetZalmeRexRefitAPIInstance(ticketApiBaseURL).HideShowTicketApiCall(ticketId, queryString, authToken, token);
                // The body is expected to be a JSON boolean. Any other body makes deserialization
                // throw, which goes to HandleError.
                bool responseModel = JsonConvert.DeserializeObject<bool>(await apiResponse.ReadAsStringAsync().ConfigureAwait(false));
                // True becomes the ticket id and false becomes -1, so the caller can tell which
                // ticket was toggled. Both outcomes carry a success status. For example, ticket 77
                // with a true answer gives Data 77.
                response.Data = responseModel ? ticketId : -1;
                response.Status = ResponseStatusEnum.SUCCESSFULL_RESPONSE;
                #endregion
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallHideShowTicketErrorMsg, response);
            }
            return response;
        }



        /// <summary>
        /// Get the ticket notifications
        /// </summary>
        /// <param name="notificationFilter"></param>
        /// <returns></returns>
        public async Task<ResponseDTO<List<TicketNotes>>> GetTicketNotificationsApiCall(NotificationFilter notificationFilter, CancellationToken token)
        {
            ResponseDTO<List<TicketNotes>> response = new ResponseDTO<List<TicketNotes>>();
            try
            {
                #region Live
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse<List<TicketNotes>>(response);
                }
                string ticketApiBaseURL = GetTicketApiBaseURL();
                var authToken = await GetAuthTokenFromPreference();
                string queryString = string.Concat(this._data.GetLoggedInUserRefIdFromPreference(), "_", this._data.GetCultureCodeFromPreference());
                // The filter object is sent as given, and the server decides which notifications
                // match it.
                var apiResponse = await this._data.GetZalmeRexRefitAPIInstance(ticketApiBaseURL).GetTicketNotificationsApiCall(notificationFilter, queryString, authToken, token);
                List<TicketNotes> responseModel = JsonConvert.DeserializeObject<List<TicketNotes>>(await apiResponse.ReadAsStringAsync().ConfigureAwait(false));
                // An empty array counts as success. Only a null result becomes BAD_RESPONSE with
                // the no-data message.
                if (responseModel != null)
                {
                    response.Data = responseModel;
                    response.Status = ResponseStatusEnum.SUCCESSFULL_RESPONSE;
                }
                else
                {
                    response.Data = null;
                    response.Status = ResponseStatusEnum.BAD_RESPONSE;
                    response.Message = ZalmeRexStringResource.ApiCallGetTicketNotificationsNoDataMsg;
                }
                #endregion
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallGetTicketNotificationsErrorMsg, response);
            }
            return response;
        }


        /// <summary>
        /// Save the ticket-notifications as viewed
        /// </summary>
        /// <param name="notification"></param>
        /// <returns></returns>
        public async Task<ResponseDTO<bool>> SaveTicketNotificationStatusApiCall(List<TicketNotes> notification, CancellationToken token)
        {
            ResponseDTO<bool> response = new ResponseDTO<bool>();
            try
            {
                #region Live
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse<bool>(response);
                }
                string ticketApiBaseURL = GetTicketApiBaseURL();
                var authToken = await GetAuthTokenFromPreference();
                string queryString = string.Concat(this._data.GetLoggedInUserRefIdFromPreference(), "_", this._data.GetCultureCodeFromPreference());
                // Sends the whole list of notes whose viewed status should be saved.
                var apiResponse = await this._data.GetZalmeRexRefitAPIInstance(ticketApiBaseURL).SaveTicketNotificationStatusApiCall(notification, queryString, authToken, token);
                bool responseModel = JsonConvert.DeserializeObject<bool>(await apiResponse.ReadAsStringAsync().ConfigureAwait(false));
                // Unlike HideShowTicketApiCall, a false answer here is treated as a failure: Data
                // is false and the status is BAD_RESPONSE.
                if (responseModel)
                {
                    response.Data = responseModel;
                    response.Status = ResponseStatusEnum.SUCCESSFULL_RESPONSE;
                }
                else
                {
                    response.Data = responseModel;
                    response.Status = ResponseStatusEnum.BAD_RESPONSE;
                    response.Message = ZalmeRexStringResource.ApiCallSaveTicketNotificationStatusNoDataMsg;
                }
                #endregion
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallSaveTicketNotificationStatusErrorMsg, response);
            }
            return response;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Get the ticket base url
        /// </summary>
        /// <returns></returns>
        private string GetTicketApiBaseURL()
        {
            // Joins the strings directly, so ServerUrl must not end with a slash or the result
            // would contain "//api".
            return ApplicationConstants.ServerUrl + "/api";
        }

        /// <summary>
        /// Get the signalR hub base url 
        /// </summary>
        /// <returns></returns>
        private string GetSignalRHubBaseURL()
        {
            // The SignalR client adds its own path to this root when it connects.
            return ApplicationConstants.ServerUrl;
        }
        #endregion


        #region Validation Methods
        /// <summary>
        /// Validate the start chat inputs
        /// </summary>
        /// <returns></returns>
        public string ValidateStartChatInputs(string subject)
        {
            // An empty string means the input is valid; callers test for emptiness, not null.
            string validateMsg = "";
            // Only null or "" is rejected. A whitespace-only subject such as "  " passes.
            if (string.IsNullOrEmpty(subject)) //Empty subject
                validateMsg = ZalmeRexStringResource.ChatEmptySubjectValidationMsg;
            return validateMsg;
        }

        /// <summary>
        /// Validate the ticket type input
        /// </summary>
        /// <param name="ticketTypeDetails"></param>
        /// <returns></returns>
        public string ValidateSelectTicketTypeInputs(TicketTypeDetails ticketTypeDetails)
        {
            string validateMsg = "";
            // Rejects null and the placeholder that GetInvoiceTicketInitDataApiCall inserts,
            // matching on both the localized name and Id -1. For example, {Id = -1, Name =
            // SelectTicketTypeText} gives the message, while {Id = 3} gives "". A non-null item
            // must have a non-null Name.
            if (ticketTypeDetails == null || (ticketTypeDetails != null && ticketTypeDetails.Name.Equals(ZalmeRexStringResource.SelectTicketTypeText) && ticketTypeDetails.Id == -1))
                validateMsg = ZalmeRexStringResource.ChatSelectTicketTypeValidationMsg;
            return validateMsg;
        }

        /// <summary>
        /// Create the ticket note
        /// </summary>
        /// <param name="chatMessage"></param>
        /// <param name="fileName"></param>
        /// <param name="chatType"></param>
        /// <param name="trackingId"></param>
        /// <param name="subject"></param>
        /// <param name="ticketId"></param>
        /// <returns></returns>
        public TicketNotes CreateTicketNote(string chatMessage, ChatType chatType, string fileName, int trackingId, string subject, long ticketId, string subType)
        {
            // Builds the note that is sent to the server. Identity fields are read from
            // preferences at call time, not taken from the arguments.
            TicketNotes ticketNote = new TicketNotes();
            ticketNote.Message = chatMessage;
            ticketNote.ChatType = chatType;
            ticketNote.FileName = fileName;
            ticketNote.Subject = subject;
            // The subType argument is stored as the note's TicketType.
            ticketNote.TicketType = subType;
            ticketNote.TrackingId = trackingId;
            ticketNote.TicketId = ticketId;
            // The customer id and the chat ref id both come from the logged-in user's preferences.
            ticketNote.CustomerId = this._data.GetLoggedInUserIdFromPreference();
            ticketNote.ChatUserRefId = this._data.GetLoggedInUserRefIdFromPreference();
            // Every note built here is marked as visible to the customer.
            ticketNote.ShowToCustomer = true;
            return ticketNote;
        }

        /// <summary>
        /// Get the ticket filter types
        /// </summary>
        /// <returns></returns>
        public List<string> GetTicketFilterTypes()
        {
            // Enum.GetValues returns the members in ascending order of their underlying values, so
            // the returned names follow that order.
            List<TicketFilter> ticketTypes = Enum.GetValues(typeof(TicketFilter)).Cast<TicketFilter>().ToList();
            List<string> ticketTypeNames = new List<string>();
            foreach (TicketFilter ticketFilter in ticketTypes)
            {
                // Preclose is shown as "Pre-Close". Every other member uses its enum name
                // unchanged, so the list has exactly one entry per enum member.
                if(ticketFilter.ToString() == TicketFilter.Preclose.ToString())
                    ticketTypeNames.Add("Pre-Close");
                else
                    ticketTypeNames.Add(ticketFilter.ToString());
            }

            return ticketTypeNames;
        }

        /// <summary>
        /// Fetch the Giphy Data Api Call
        /// </summary>
        /// <returns></returns>
        public async Task<GiphySearchResult> FetchGiphyDataApiCall(int limit, int offset, string query)
        {
            try
            {
                // A new Giphy client is created for each search. No client is kept between calls.
                Giphy giphy = new Giphy("YOUR_GIPHY_API_KEY");

                // Limit and offset page through the results. For example, limit 25 with offset 50
                // asks for results 51 to 75 of the query.
                var parameter = new SearchParameter()
                {
                    Query = query,
                    Limit = limit,
                    Offset = offset
                };

                var giphyResults = await giphy.GifSearch(parameter);
                return giphyResults;
            }
            catch (Exception e)
            {
                // Any failure, including a network error, gives null, so callers must check for
                // null before reading results.
                return null;
            }
        }

        /// <summary>
        /// Validate the attached file
        /// </summary>
        /// <returns></returns>
        public string ValidateAttachedFile(string filePath, string mimeType)
        {
            // Checks run in order (path, existence, type, size) and the first failure's message is
            // returned. Unlike the other validators, null here means valid.
            if (string.IsNullOrEmpty(filePath))
                return ZalmeRexStringResource.FileNotExistValidationMsg;
            // A path that does not point to an existing file gets the same message as an empty
            // path.
            if (!System.IO.File.Exists(filePath))
                return ZalmeRexStringResource.FileNotExistValidationMsg;
            // The MIME type is lowercased and accepted if any supported entry occurs inside it as
            // a substring, so "IMAGE/PNG" is compared as "image/png". mimeType must not be null.
            if (!ApplicationConstants.ATTACHMENT_SUPPORTED_FILE_TYPES.Any(mimeType.ToLower().Contains))
                return ZalmeRexStringResource.FileTypeNotAllowedValidationMsg;
            // The file length in bytes is compared with the configured maximum. A file exactly at
            // the limit passes.
            if (new System.IO.FileInfo(filePath).Length > ApplicationConstants.ATTACHMENT_MAX_FILE_SIZE_ALLOWED)
                return ZalmeRexStringResource.FileSizeMaxLimitValidationMsg;
            return null;
        }

        /// <summary>
        /// Get the chat Type by mime type received from the media picker file
        /// </summary>
        /// <param name="mimeType"></param>
        /// <returns></returns>
        public ChatType GetChatTypeByMimeType(string mimeType)
        {
            // Uses the same lowercase substring test as ValidateAttachedFile. Any MIME type that
            // matches no image entry is sent as a generic file.
            if (ApplicationConstants.ATTACHMENT_SUPPORTED_IMAGE_MIME_TYPES.Any(mimeType.ToLower().Contains))
                return ChatType.ImageFileWithText;
            else
                return ChatType.FileWithText;
        }
        #endregion


        #region Chat Utilities Methods
        /// <summary>
        /// Init Chat item list with date grouping
        /// </summary>
        /// <param name="ticketNotes"></param>
        /// <returns></returns>
        public List<ChatItem> InitChatItems(List<TicketNotes> ticketNotes)
        {
            // Null and empty input both give a new empty list, so callers can bind the result
            // directly.
            if (ticketNotes == null || (ticketNotes != null && ticketNotes.Count == 0))
                return new List<ChatItem>();

            // GroupBy keeps keys in the order they first appear and keeps the order of notes
            // within each key. Nothing is sorted, so groups follow the input order. For example,
            // notes dated 3rd, 3rd, 4th, 3rd become [3rd ×3], [4th].
            List<List<TicketNotes>> chatGroupList = ticketNotes
                .GroupBy(u => u.dateValue.Date)
                .Select(grp => grp.ToList())
                .ToList();
            List<ChatItem> finalTicketNotesIDateGroups = new List<ChatItem>();

            for (int i = 0; i < chatGroupList.Count(); i++)
            {
                if (chatGroupList[i].Count != 0)
                {
                    ChatGroupItem chatGroupItem = new ChatGroupItem();
                    // All notes in a group share this date, so the first note stands for the whole
                    // group.
                    DateTime dateToday = chatGroupList[i][0].dateValue.Date;
                    // Only the date part is compared, so the time of day does not affect the
                    // labels.
                    DateTime dateCurrent = ApplicationUtility.GetCurrentDateTimeOfUnspecifiedKind().Date;
                    // The default label is the day and short month, such as "05 Mar". The relative
                    // checks below replace it for nearby dates.
                    string itemGroupName = chatGroupList[i].Count > 0 ? ApplicationUtility.GetDateTime(chatGroupList[i][0].dateValue, "dd MMM") : "N/A";
                    // If today is the 10th, a group on the 9th becomes Yesterday, the 11th becomes
                    // Tomorrow, the 10th becomes Today, and the 1st keeps "01 Mar".
                    if (DateTime.Compare(dateToday, dateCurrent) < 0 && DateTime.Compare(dateToday.AddDays(1).Date, dateCurrent) == 0)
                        itemGroupName = ZalmeRexStringResource.YesterdayText;
                    else if (DateTime.Compare(dateToday, dateCurrent) > 0 && DateTime.Compare(dateToday, dateCurrent.AddDays(1).Date) == 0)
                        itemGroupName = ZalmeRexStringResource.TomorrowText;
                    else if (DateTime.Compare(dateToday, dateCurrent) == 0)
                        itemGroupName = ZalmeRexStringResource.TodayText;

                    chatGroupItem.ItemGroupName = itemGroupName;
                    // The header is added before its notes, so each header is followed directly by
                    // that day's messages.
                    finalTicketNotesIDateGroups.Add(chatGroupItem);
                    for (int j = 0; j < chatGroupList[i].Count(); j++)
                    {
                        // Notes whose SenderName matches the logged-in user name exactly
                        // (case-sensitive) become ChatReceiverItem. Notes with a null or empty
                        // sender, or any other sender, become ChatSenderItem.
                        if (!string.IsNullOrEmpty(chatGroupList[i][j].SenderName) && chatGroupList[i][j].SenderName.Equals(this.GetLoggedInUserNameFromPreference()))
                        {
                            ChatReceiverItem chatReceiverItem = new ChatReceiverItem();
                            chatReceiverItem.TicketNote = chatGroupList[i][j];
                            finalTicketNotesIDateGroups.Add(chatReceiverItem);
                        }
                        else
                        {
                            ChatSenderItem chatSenderItem = new ChatSenderItem();
                            chatSenderItem.TicketNote = chatGroupList[i][j];
                            finalTicketNotesIDateGroups.Add(chatSenderItem);
                        }
                    }
                }
            }
            return finalTicketNotesIDateGroups;
        }

        /// <summary>
        /// Init Ticket Notifications item list with date grouping
        /// </summary>
        /// <param name="ticketNotes"></param>
        /// <returns></returns>
        public List<ChatItem> InitTicketNotificationsItems(List<TicketNotes> ticketNotes)
        {
            if (ticketNotes == null || (ticketNotes != null && ticketNotes.Count == 0))
                return new List<ChatItem>();


            // Sorted newest first, so both the day groups and the notes inside each day come out
            // in descending time order.
            ticketNotes = ticketNotes.OrderByDescending(t => t.dateValue).ToList();
            List<List<TicketNotes>> ticketNotificationGroupsList = ticketNotes
                .GroupBy(u => u.dateValue.Date)
                .Select(grp => grp.ToList())
                .ToList();
            List<ChatItem> finalTicketNotificationsItems = new List<ChatItem>();


            #region LastWeek date grouping calculation
            // Date only, so every comparison below works on whole days.
            DateTime dateCurrent = ApplicationUtility.GetCurrentDateTimeOfUnspecifiedKind().Date;
            // DayOfWeek counts from Sunday as 0, so this steps back to the Sunday of the current
            // week. On a Wednesday (3) it goes back three days, and on a Sunday it stays on today.
            DateTime firstDayOfCurrentWeek = dateCurrent.AddDays(-(int)dateCurrent.DayOfWeek);
            // Reused across iterations to find the single "Last week" header that several days may
            // share.
            ChatItem chatItemLastWeek = null;
            int lastWeekIndex = -1;
            #endregion

            
            //Now add the grouped data into original list with Time ago(Yesterday, Last week, etc) as a group indicator
            for (int i = 0; i < ticketNotificationGroupsList.Count; i++)
            {
                if (ticketNotificationGroupsList[i].Count != 0)
                {
                    ChatGroupItem chatGroupItem = new ChatGroupItem();
                    DateTime dateToday = ticketNotificationGroupsList[i][0].dateValue.Date;
                    // The default label includes the year, such as "05 Mar 2024"-style text,
                    // because notifications can span more than one year.
                    string itemGroupName = ticketNotificationGroupsList[i].Count > 0 ? ApplicationUtility.GetDateTime(ticketNotificationGroupsList[i][0].dateValue, "dd MMM yyyy") : "N/A";
                    // Yesterday is checked first, so on a Sunday the previous Saturday is labelled
                    // Yesterday rather than Last week. The Last week branch covers days strictly
                    // between the Sunday seven days before this week's Sunday and this week's
                    // Sunday, meaning last Monday to Saturday. The earlier Sunday itself keeps its
                    // dated label.
                    if (DateTime.Compare(dateToday, dateCurrent) < 0 && DateTime.Compare(dateToday.AddDays(1).Date, dateCurrent) == 0)
                        itemGroupName = ZalmeRexStringResource.YesterdayText;
                    #region Lastweek calc
                    else if (DateTime.Compare(dateToday, dateCurrent) < 0 && DateTime.Compare(dateToday, firstDayOfCurrentWeek) < 0 && DateTime.Compare(dateToday, firstDayOfCurrentWeek.AddDays(-7)) > 0)
                        itemGroupName = ZalmeRexStringResource.LastWeekText;
                    #endregion
                    else if (DateTime.Compare(dateToday, dateCurrent) > 0 && DateTime.Compare(dateToday, dateCurrent.AddDays(1).Date) == 0)
                        itemGroupName = ZalmeRexStringResource.TomorrowText;
                    else if (DateTime.Compare(dateToday, dateCurrent) == 0)
                        itemGroupName = ZalmeRexStringResource.TodayText;

                    #region Lastweek logic
                    // Several dates can map to "Last week". Only the first of them creates a
                    // header; each later one finds that header here and merges its notes under it.
                    chatItemLastWeek = itemGroupName.Equals(ZalmeRexStringResource.LastWeekText) && finalTicketNotificationsItems != null && finalTicketNotificationsItems.Count > 0 ? finalTicketNotificationsItems.FirstOrDefault(c => c.GetChatItemType() == ChatItem.ItemType.GroupItemView && ((ChatGroupItem)c).ItemGroupName.Equals(ZalmeRexStringResource.LastWeekText)) : null;

                    if (chatItemLastWeek != null)
                    {
                        lastWeekIndex = finalTicketNotificationsItems.IndexOf(chatItemLastWeek);

                        // Searches forward from the Last week header for the next header with a
                        // different name. FindIndex returns -1 when there is none.
                        int nextGroupIndex = finalTicketNotificationsItems.FindIndex(lastWeekIndex, c => c.GetChatItemType() == ChatItem.ItemType.GroupItemView && !((ChatGroupItem)c).ItemGroupName.Equals(ZalmeRexStringResource.LastWeekText));
                        // A result of -1 (or 0) falls back to the last index. Because groups
                        // arrive newest first, the Last week days are consecutive and no later
                        // header exists yet, so this fallback is the usual case.
                        nextGroupIndex = nextGroupIndex > 0 ? nextGroupIndex : (finalTicketNotificationsItems.Count() - 1);

                        for (int j = 0; j < ticketNotificationGroupsList[i].Count(); j++)
                        {
                            ChatSenderItem chatSenderItem = new ChatSenderItem();
                            chatSenderItem.TicketNote = ticketNotificationGroupsList[i][j];
                            // When the item at nextGroupIndex is a header, the note goes just
                            // before it. When it is a note, the new note goes right after it; with
                            // the usual fallback this is the end of the list, so the merged notes
                            // join the Last week section.
                            int positionToAdd = finalTicketNotificationsItems[nextGroupIndex].GetChatItemType() == ChatItem.ItemType.GroupItemView ? nextGroupIndex -1 : nextGroupIndex + 1;
                            finalTicketNotificationsItems.Insert(positionToAdd, chatSenderItem);
                        }
                    }                    
                    else
                    #endregion
                    {
                        chatGroupItem.ItemGroupName = itemGroupName;
                        // Notification entries are always ChatSenderItem. There is no sender-name
                        // split here, unlike InitChatItems.
                        finalTicketNotificationsItems.Add(chatGroupItem);
                        for (int j = 0; j < ticketNotificationGroupsList[i].Count(); j++)
                        {
                            ChatSenderItem chatSenderItem = new ChatSenderItem();
                            chatSenderItem.TicketNote = ticketNotificationGroupsList[i][j];
                            finalTicketNotificationsItems.Add(chatSenderItem);
                        }
                    }
                }
            }
            return finalTicketNotificationsItems;
        }

        /// <summary>
        /// Clear the all ticket notification in a group associated with selected group header position
        /// </summary>
        /// <param name="chatItems"></param>
        /// <param name="ticketNotifications"></param>
        /// <param name="selectedGroupPosition"></param>
        public void ClearSelectedTicketNotificationGroupItem(ref List<ChatItem> chatItems, ref List<TicketNotes> ticketNotifications, int selectedGroupPosition)
        {
            // Exceptions are swallowed, so a bad position or a mismatched list leaves both lists
            // as they were when the error happened, and nothing is reported.
            try
            {
                // Acts only when the position is in range and points to a header. Otherwise
                // neither list changes.
                if (chatItems != null && chatItems.Count > selectedGroupPosition && chatItems[selectedGroupPosition].GetChatItemType() == ChatItem.ItemType.GroupItemView)
                {
                    ChatGroupItem chatGroupItem = (ChatGroupItem)chatItems[selectedGroupPosition];

                    // The item after the header is the group's first note. It is later used to
                    // find where that group starts in ticketNotifications.
                    ChatSenderItem chatSenderItemNext = chatItems.Count > selectedGroupPosition + 1 ? (ChatSenderItem)chatItems[selectedGroupPosition + 1] : null;

                    // The search starts at the selected header and looks for the next header with
                    // a different name. This is the first index that belongs to another group.
                    int nextGroupIndex = chatItems.FindIndex(selectedGroupPosition, c => c.GetChatItemType() == ChatItem.ItemType.GroupItemView && !((ChatGroupItem)c).ItemGroupName.Equals(chatGroupItem.ItemGroupName));
                    // With no later group, the last index stands in for the end of the list.
                    nextGroupIndex = nextGroupIndex > 0 ? nextGroupIndex : (chatItems.Count() - 1);

                    int removeCount = 0;
                    // With [H1, a, b, H2, c] and position 0: next is 3, so 3 items are removed,
                    // leaving [H2, c]. With position 3: there is no later group, so next becomes
                    // 4, which is Count-1, and Count-3 = 2 items are removed, leaving [H1, a, b].
                    if (nextGroupIndex > selectedGroupPosition)
                    {
                        int selectedGroupItemPostion = selectedGroupPosition;
                        if (nextGroupIndex == chatItems.Count() - 1)
                        {
                            removeCount = chatItems.Count() - selectedGroupPosition;
                            chatItems.RemoveRange(selectedGroupItemPostion, removeCount);
                        }
                        else
                        {
                            removeCount = nextGroupIndex - selectedGroupPosition;
                            chatItems.RemoveRange(selectedGroupItemPostion, removeCount);
                        }

                    }
                    else
                    {
                        // Reached only when the header is the last item and has no notes, so just
                        // the header is removed.
                        chatItems.RemoveAt(selectedGroupPosition);
                    }

                    if (chatSenderItemNext != null)
                    {
                        // The matching notes are assumed to sit together in ticketNotifications in
                        // the same order as on screen, starting at the group's first note.
                        // removeCount-1 leaves out the header; for example, removeCount 3 removes
                        // 2 notes.
                        int nextGroupStartTicketNoteIndex = ticketNotifications.IndexOf(chatSenderItemNext.TicketNote);
                        ticketNotifications.RemoveRange(nextGroupStartTicketNoteIndex, removeCount - 1);
                    }
                }
            }
            catch (Exception e)
            {
                
            }
        }

        /// <summary>
        /// Gets the ticket note of selected position only if it is viewed as chatSenderItem
        /// </summary>
        /// <param name="chatItems"></param>
        /// <param name="selectedPosition"></param>
        /// <returns></returns>
        public TicketNotes GetSelctedTicketNotificationTicketNotes(List<ChatItem> chatItems, int selectedPosition)
        {
            // Returns null for out-of-range positions and for header rows. Only note rows carry a
            // TicketNotes.
            ChatSenderItem chatSenderItem = chatItems != null && chatItems.Count > selectedPosition && chatItems[selectedPosition].GetChatItemType() == ChatItem.ItemType.SenderItemView ? (ChatSenderItem)chatItems[selectedPosition] : null;

            if (chatSenderItem == null)
                return null;

            return chatSenderItem.TicketNote;
        }

        /// <summary>
        /// Get the ticket notes associated with selected date grouping header
        /// </summary>
        /// <param name="chatItems"></param>
        /// <param name="ticketNotifications"></param>
        /// <param name="selectedGroupPosition"></param>
        /// <returns></returns>
        public List<TicketNotes> GetSeletedTicketNotificationGroupItemTicketNotes(List<ChatItem> chatItems, ref List<TicketNotes> ticketNotifications, int selectedGroupPosition)
        {
            try
            {
                // Uses the same group-boundary arithmetic as
                // ClearSelectedTicketNotificationGroupItem but only reads; neither list is
                // changed.
                if (chatItems != null && chatItems.Count > selectedGroupPosition && chatItems[selectedGroupPosition].GetChatItemType() == ChatItem.ItemType.GroupItemView)
                {
                    ChatGroupItem chatGroupItem = (ChatGroupItem)chatItems[selectedGroupPosition];

                    ChatSenderItem chatSenderItemNext = chatItems.Count > selectedGroupPosition + 1 ? (ChatSenderItem)chatItems[selectedGroupPosition + 1] : null;

                    int nextGroupIndex = chatItems.FindIndex(selectedGroupPosition, c => c.GetChatItemType() == ChatItem.ItemType.GroupItemView && !((ChatGroupItem)c).ItemGroupName.Equals(chatGroupItem.ItemGroupName));
                    // When no different header follows, the last index marks the end of the group.
                    nextGroupIndex = nextGroupIndex > 0 ? nextGroupIndex : (chatItems.Count() - 1);

                    int removeCount = 0;
                    if (nextGroupIndex > selectedGroupPosition)
                    {
                        if (nextGroupIndex == chatItems.Count() - 1)
                            removeCount = chatItems.Count() - selectedGroupPosition;
                        else
                            removeCount = nextGroupIndex - selectedGroupPosition;

                    }

                    if (chatSenderItemNext != null)
                    {
                        int nextGroupStartTicketNoteIndex = ticketNotifications.IndexOf(chatSenderItemNext.TicketNote);
                        // GetRange returns a new list holding the same note objects, so status
                        // changes made through it are visible in ticketNotifications. For a group
                        // with header plus 2 notes, removeCount is 3 and 2 notes are returned.
                        List<TicketNotes> ticketNotesToViewInDateGrouping = ticketNotifications.GetRange(nextGroupStartTicketNoteIndex, removeCount - 1);
                        return ticketNotesToViewInDateGrouping;
                    }
                }
                // Also reached when the header is the last row with no notes after it.
                return null;
            }
            catch (Exception e)
            {
                // Any exception gives null, for example when the row after the header is not a
                // ChatSenderItem or the range runs past the end of ticketNotifications.
                return null;
            }
        }

        /// <summary>
        /// Set the given ticket notification status for all
        /// </summary>
        /// <param name="ticketNotifications"></param>
        /// <param name="notificationStatus"></param>
        public void SetTicketNotificationStatus(ref List<TicketNotes> ticketNotifications, NotificationStatus notificationStatus)
        {
            if(ticketNotifications != null && ticketNotifications.Count() > 0)
            {
                // Each note is changed in place. ResetTicketNotificationStatus can restore them
                // from a caller-captured list of prior statuses in the same order.
                ticketNotifications.ForEach(t => t.NotificationStatus = notificationStatus);
            }
        }

        /// <summary>
        /// Reset back the ticket notification status to its previous statuses
        /// </summary>
        /// <param name="ticketNotifications"></param>
        /// <param name="previousNotificationStatuses"></param>
        public void ResetTicketNotificationStatus(ref List<TicketNotes> ticketNotifications, List<NotificationStatus> previousNotificationStatuses)
        {
            // Restores statuses only when both lists are non-empty and have the same length.
            // Otherwise nothing changes.
            if(ticketNotifications != null && ticketNotifications.Count() > 0 && previousNotificationStatuses != null && previousNotificationStatuses.Count() > 0 && ticketNotifications.Count() == previousNotificationStatuses.Count())
            {
                foreach (var ticketNotification in ticketNotifications)
                {
                    // Statuses are matched by position through IndexOf. If the same note object
                    // appears twice, both places get the status stored at its first index.
                    ticketNotification.NotificationStatus = previousNotificationStatuses[ticketNotifications.IndexOf(ticketNotification)];
                }
            }
        }

        #region TimedatePicker
        public string ConstructTicketNotificationDayTimeText(DateTime dateTime)
        {
            var nowDateTimeInLocalZone = ApplicationUtility.GetCurrentDateTimeOfUnspecifiedKind();
            // The span runs from the given time to now, so a past time gives positive parts and a
            // future time gives negative parts.
            TimeSpan ts = nowDateTimeInLocalZone - dateTime;
            // Hours and Minutes are the components of the span (0 to 23 and 0 to 59), not totals.
            // The largest non-zero unit is chosen below.
            int hoursAgo = ts.Hours;
            int minutesAgo = ts.Minutes;
            int daysAgo = ts.Days;
            string timeAgoText = "";
            // 1 day 5 hours gives "1 " plus the singular day text; 2 hours 30 minutes gives "2 "
            // plus the plural hours text; 45 seconds, or any future time, gives "".
            if (daysAgo > 0)
                timeAgoText = daysAgo + " " + (daysAgo > 1 ? ZalmeRexStringResource.DaysAgoText : ZalmeRexStringResource.DayAgoText);
            else if (hoursAgo > 0)
                timeAgoText = hoursAgo + " " + (hoursAgo > 1 ? ZalmeRexStringResource.HoursAgoText : ZalmeRexStringResource.HourAgoText);
            else if (minutesAgo > 0)
                timeAgoText = minutesAgo + " " + (minutesAgo > 1 ? ZalmeRexStringResource.MinutesAgoText : ZalmeRexStringResource.MinuteAgoText);
            return timeAgoText;
        }
        #endregion

        /// <summary>
        /// Filter ticket types details list by ticket type
        /// </summary>
        /// <param name="ticketTypeDetails"></param>
        /// <param name="selectedTicketType"></param>
        /// <returns></returns>
        public List<TicketTypeDetails> FilterTicketTypesDetailsByTicketTypes(List<TicketTypeDetails> ticketTypeDetails, TicketTypes selectedTicketType)
        {
            if (ticketTypeDetails == null)
                return new List<TicketTypeDetails>();
            // FindAll returns a new list, and the input is not changed. The Id -1 placeholder has
            // the enum's default TicketType, so it is kept only when that default is the one
            // selected.
            return ticketTypeDetails.FindAll(t => t.TicketType == selectedTicketType);
        }

        /// <summary>
        /// Create the message text for edit mode before send , we need to create similar structure of old message with new message text, if old message was a reply type.
        /// If not a reply type just pass the new a message text as it is
        /// </summary>
        /// <param name="newMessage"></param>
        /// <param name="previousMessage"></param>
        /// <returns></returns>
        public string CreateMessageForSendInEditMode(string newMessage, string previousMessage)
        {
            //Indicates that it is not a reply type message
            if (newMessage.StartsWith("<p>") && newMessage.EndsWith("</p>"))
            {
                // Removes the leading "<p>" (3 chars) and trailing "</p>" (4 chars), hence
                // Length-7. For example, "<p>hi</p>" (9 chars) gives Substring(3, 2) = "hi". This
                // branch returns before previousMessage is examined.
                return newMessage.Substring(3, newMessage.Length - 7);
            }
            //Indicates that it is a reply type message
            if (previousMessage.Contains("chat-reply-wrapper"))
            {
                // In the CreateReplyMessage layout, this marker is the close of the footer and
                // wrapper divs followed by the reply paragraph. The earlier "</div></div>" is
                // followed by "<div", so the first match is the right one.
                string uniqueStringToRemove = "</div></div><p>";
                int strLen = uniqueStringToRemove.Length;
                int startIndex = previousMessage.IndexOf(uniqueStringToRemove) + strLen;
                // The length stops 4 characters before the end, leaving out the closing "</p>" of
                // the reply paragraph.
                int lenForSubString = previousMessage.Length - (startIndex + 4);
                // The marker plus the old reply text, which is the part that gets swapped.
                string firstStringToRemove = uniqueStringToRemove + previousMessage.Substring(startIndex, lenForSubString);
                string uniqueStringToAppend = "</div></div><p>";
                // The quoted block and the trailing "</p>" stay as they were. For example,
                // "...</div></div><p>old</p>" with new text "new" becomes
                // "...</div></div><p>new</p>".
                return previousMessage.Replace(firstStringToRemove, uniqueStringToAppend + newMessage);
            }
            //Else return newMessage
            return newMessage;
        }

        /// <summary>
        /// Parse the html message text for edit and quote
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string ParseHtmlMessageForEditAndQuote(string message)
        {
            // Null, empty and whitespace-only input all give "".
            if (string.IsNullOrWhiteSpace(message))
                return "";

            //Indicates that it is not a reply type message
            if (message.StartsWith("<p>") && message.EndsWith("</p>"))
            {
                // Same 3/4-character strip as in CreateMessageForSendInEditMode; "<p>hi</p>"
                // becomes "hi" before trimming.
                message = message.Substring(3, message.Length - 7);
                return GetHtmlTrimmedMessage(message);
            }

            //Indicates that it is a reply type message
            if (message.Contains("chat-reply-wrapper"))
            {
                //Get the text only from the reply message type coming from html
                string uniqueStringToRemove = "</div></div><p>";
                int strLen = uniqueStringToRemove.Length;
                // Points just after "</div></div><p>", where the reply text begins in the
                // CreateReplyMessage layout.
                int startIndex = message.IndexOf(uniqueStringToRemove) + strLen;
                int lenForSubString = message.Length - (startIndex + 4);
                // Takes only the reply text and drops the quoted block and the final "</p>". For
                // example, a reply ending "</div></div><p>ok</p>" gives "ok".
                message = message.Substring(startIndex, lenForSubString);
                message = GetHtmlTrimmedMessage(message);
            }

            //Else return the messaage
            return message;
        }

        /// <summary>
        /// Create the final reply message text
        /// </summary>
        /// <param name="lastMessage"></param>
        /// <param name="senderAndDate"></param>
        /// <param name="replyMessage"></param>
        /// <returns></returns>
        public string CreateReplyMessage(string lastMessage, string senderAndDate, string replyMessage)
        {
            //Final code to send like this:
            //  <div  class="chat-reply-wrapper">
            //      <div class="chat-reply-to-message_container">
            //          <div class="chat-reply-to-message_commentBody chat-para">
            //              <p>Hello How are you</p>
            //          </div>
            //      </div>
            //      <div class="chat-reply-to-message_commentFooter">
            //           06/25/2020 01:12:51
            //      </div>
            //  </div>
            //  <p>reply message</p>
            return  "<div  class=\"chat-reply-wrapper\">" +
                        "<div class=\"chat-reply-to-message_container\">" +
                            "<div class=\"chat-reply-to-message_commentBody chat-para\">" +
                                $"<p>{lastMessage}</p>" +
                            "</div>" +
                        "</div>" +
                        "<div class=\"chat-reply-to-message_commentFooter\">" +
                            $"{senderAndDate}" +
                        "</div>" +
                    "</div>" +
                    $"<p>{replyMessage}</p>";
        }

        /// <summary>
        /// Check if message contains reply code or not
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool IsReplyMessage(string message)
        {
            // Reply messages are recognised by the wrapper class name that CreateReplyMessage
            // writes. The message must not be null.
            if (message.Contains("chat-reply-wrapper"))
                return true;
            return false;
        }

        /// <summary>
        /// Get main texts from the HTML message string 
        /// </summary>
        /// <param name="completeMessage"></param>
        /// <param name="quotedMessage"></param>
        /// <param name="senderName"></param>
        /// <param name="replyMessage"></param>
        public void GetMainTextsFromMessage(string completeMessage, out string quotedMessage, out string senderName, out string replyMessage)
        {
            // The quoted text starts just after the comment-body opening tag and ends where that
            // div and its container close, just before the footer div.
            string uniqueStringToStartRemove = "chat-reply-to-message_commentBody chat-para\">";
            int strLen = uniqueStringToStartRemove.Length;
            string uniqueStringToEndRemove = "</div></div><div";
            int startIndex = completeMessage.IndexOf(uniqueStringToStartRemove) + strLen;
            int endIndex = completeMessage.IndexOf(uniqueStringToEndRemove);
            // Both indices are written to standard output. They do not affect the result.
            Console.WriteLine(startIndex);
            Console.WriteLine(endIndex);
            // For the CreateReplyMessage output this gives "<p>lastMessage</p>". If a marker is
            // missing, IndexOf returns -1 and Substring can throw ArgumentOutOfRangeException.
            quotedMessage = completeMessage.Substring(startIndex, endIndex - startIndex);
            if (quotedMessage.StartsWith("<p>") && quotedMessage.EndsWith("</p>"))
            {
                // Removes the quote's own paragraph tags (3 + 4 characters).
                quotedMessage = quotedMessage.Substring(3, quotedMessage.Length - 7);
            }
            quotedMessage = GetHtmlTrimmedMessage(quotedMessage);


            // The footer text ends where the footer and wrapper divs close and the reply paragraph
            // starts. That "<p" ending separates it from the earlier "</div></div><div".
            uniqueStringToStartRemove = "class=\"chat-reply-to-message_commentFooter\">";
            strLen = uniqueStringToStartRemove.Length;
            uniqueStringToEndRemove = "</div></div><p";
            startIndex = completeMessage.IndexOf(uniqueStringToStartRemove) + strLen;
            endIndex = completeMessage.IndexOf(uniqueStringToEndRemove);
            Console.WriteLine(startIndex);
            Console.WriteLine(endIndex);
            // This returns the whole footer text, which is the senderAndDate value given to
            // CreateReplyMessage, not just a name.
            senderName = completeMessage.Substring(startIndex, endIndex - startIndex);

            uniqueStringToStartRemove = "</div></div><p>";
            strLen = uniqueStringToStartRemove.Length;
            // Same marker as in ParseHtmlMessageForEditAndQuote. The reply text starts right after
            // it.
            startIndex = completeMessage.IndexOf(uniqueStringToStartRemove) + strLen;
            // Leaves out the trailing "</p>". Together with the two parts above, this returns the
            // three values that CreateReplyMessage combined.
            replyMessage = completeMessage.Substring(startIndex, completeMessage.Length - (startIndex + 4));
            replyMessage = GetHtmlTrimmedMessage(replyMessage);
        }

        /// <summary>
        /// Get trimmed message
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        private string GetHtmlTrimmedMessage(string message)
        {
            // "<p>" is the only split token. Closing tags and "<br>" are handled for each piece
            // inside the loop.
            var splits = new[] { "<p>" };
            var item = message;
            // Text with neither "<p>" nor "<br>" is returned unchanged, even if it contains
            // "</p>".
            if (item.Contains("<p>") || item.Contains("<br>"))
            {
                // Empty pieces are dropped, so a leading "<p>" does not add an empty first entry.
                string[] values = item.Split(splits, StringSplitOptions.RemoveEmptyEntries);
                string newValues = "";
                foreach (var value in values)
                {
                    var valueNew = value;
                    if (valueNew.Contains("<br>"))
                        valueNew = valueNew.Replace("<br>", "");
                    if (valueNew.Contains("</p>"))
                        valueNew = valueNew.Replace("</p>", "\n");
                    newValues += valueNew;
                }
                // The pieces are joined in their original order with nothing between them. The
                // newlines come only from the replaced "</p>" tags.
                return item = newValues;
            }
            else
                return item;
        }
        #endregion
    }
}
