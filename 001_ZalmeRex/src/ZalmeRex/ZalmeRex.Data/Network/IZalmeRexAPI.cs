/*
 * Declares, as a Refit interface, the HTTP contract the client uses to reach the shipping back
 * end. Each method's attribute binds it to a verb and a path relative to the client's base
 * address, and Refit supplies the implementation that turns arguments into a request and the reply
 * into the declared type. Most calls return a ResponseDTO envelope around a typed payload, while
 * document-style endpoints return raw HttpContent. Authenticated calls take the session token as
 * an X-Authorization header argument. Every call accepts a CancellationToken so a pending request
 * can be abandoned.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Refit;
using System.Net.Http;
using DortaRen.Admin;
using DortaRen;
using DortaRen.PaymentGateway;
using ZalmeRex.Model;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Common.Address;
using ZalmeRex.Model.Common.CommodityProduct;
using ZalmeRex.Model.Customer;
using ZalmeRex.Model.Customer.BookingHistory;
using ZalmeRex.Model.Customer.Deposit;
using ZalmeRex.Model.Customer.ForgotPassword;
using ZalmeRex.Model.Customer.Preference;
using ZalmeRex.Model.Customer.Quote;
using ZalmeRex.Model.Customer.Recipient;
using ZalmeRex.Model.Customer.ShippingOrder.ShippingOrderModel;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.Customer.TransactionHistory;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Model.Customer.ShippingOrder;
using DortaRen.TopUpCreditSystem;
using ZalmeRex.Model.ModelQuote;
using ZalmeRex.Model.FakeCollection;
using DortaRen.TopUpCreditSystem.Response;
using ZalmeRex.Constants;
using static ZalmeRex.Model.Common.CommonGlobal;
using ZalmeRex.Model.PaymentGateway.Request;
using GarroLix.Customer.Preference;
using ZalmeRex.Model.DBTables;
using GarroLix.Invoice;
using GarroLix.Customer.PaymentGateway;
using ZalmeRex.Model.Customer.Quote.BookQuote;
using GarroLix.Admin.UpdateRateCard;

namespace ZalmeRex.Data.Network
{
    /// <summary>
    /// The interface holds no state, and the token is passed on each call rather than stored. A
    /// caller that obtains a new token must therefore pass the new value into every later call.
    /// Export and import shipping orders use parallel endpoint pairs that accept the same
    /// ShippingOrderModel.
    /// </summary>
    public interface IZalmeRexAPI
    {
        #region Shipping Order

        #region Post

        /// <summary>
        /// Posts the whole ShippingOrderModel and receives a ShippingOrderModel back inside the
        /// envelope. Refit treats the single unattributed complex parameter of a POST as the JSON
        /// body, so the model is serialized rather than split into query values.
        /// </summary>
        [Post("/shippingOrder/loadCustomerShippingOrder")]
        Task<ResponseDTO<ShippingOrderModel>> LoadCustomerShippingOrder(ShippingOrderModel shippingOrderModel, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// Import counterpart of LoadCustomerShippingOrder, with the same request and reply types
        /// and a different path. Nothing in the model selects the variant; the caller does so by
        /// choosing which method to call.
        /// </summary>
        [Post("/shippingOrder/loadImportShippingOrder")]
        Task<ResponseDTO<ShippingOrderModel>> LoadImportShippingOrder(ShippingOrderModel shippingOrderModel, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);



        /// <summary>
        /// The export and import OnContinue calls return different reply types,
        /// ShipmentOnContinueResDTO and ShipmentImportOnContinueResDTO. Their results cannot be
        /// handled by one code path without mapping.
        /// </summary>
        [Post("/shippingOrder/onContinue")]
        Task<ResponseDTO<ShipmentOnContinueResDTO>> OnContinue(ShippingOrderModel shippingOrderModel, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// Uses the same request model as the export call, but the import reply type can carry
        /// different fields, so read it through its own DTO.
        /// </summary>
        [Post("/shippingOrder/onContinueImportShippingOrder")]
        Task<ResponseDTO<ShipmentImportOnContinueResDTO>> OnContinueImportShippingOrder(ShippingOrderModel shippingOrderModel, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);



        /// <summary>
        /// Service types are fetched by posting the current order model. Both variants share
        /// FillServiceTypesResDTO, so the path is the only thing that distinguishes export from
        /// import.
        /// </summary>
        [Post("/shippingOrder/fillServiceType")]
        Task<ResponseDTO<FillServiceTypesResDTO>> FillServiceType(ShippingOrderModel shippingOrderModel, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        [Post("/shippingOrder/fillServiceTypeImportShippingOrder")]
        Task<ResponseDTO<FillServiceTypesResDTO>> FillServiceTypeImportShippingOrder(ShippingOrderModel shippingOrderModel, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);



        /// <summary>
        /// Package types follow the same pattern as service types, with one reply type shared by
        /// the export and import paths.
        /// </summary>
        [Post("/shippingOrder/fillPackageType")]
        Task<ResponseDTO<FillPackageTypesResDTO>> FillPackageType(ShippingOrderModel shippingOrderModel, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        [Post("/shippingOrder/fillPackageTypeImportShippingOrder")]
        Task<ResponseDTO<FillPackageTypesResDTO>> FillPackageTypeImportShippingOrder(ShippingOrderModel shippingOrderModel, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);



        /// <summary>
        /// Both billing variants return BillingDetailsResDTO, so a change to that type affects
        /// export and import callers alike.
        /// </summary>
        [Post("/shippingOrder/getBillingDetail")]
        Task<ResponseDTO<BillingDetailsResDTO>> GetBillingDetail(ShippingOrderModel shippingOrderModel, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        [Post("/shippingOrder/getBillingDetailImportShippingOrder")]
        Task<ResponseDTO<BillingDetailsResDTO>> GetBillingDetailImportShippingOrder(ShippingOrderModel shippingOrderModel, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);



        /// <summary>
        /// Account shipment sends the full order model, unlike DoShipment below, which has
        /// dedicated input and output models.
        /// </summary>
        [Post("/shippingOrder/doAccountShipment")]
        Task<ResponseDTO<DoAccountShipmentResDTO>> DoAccountShipment(ShippingOrderModel shippingOrderModel, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// Import variant of account shipment, sharing DoAccountShipmentResDTO with the export
        /// path.
        /// </summary>
        [Post("/shippingOrder/doAccountShipmentImportShippingOrder")]
        Task<ResponseDTO<DoAccountShipmentResDTO>> DoAccountShipmentImportShippingOrder(ShippingOrderModel shippingOrderModel, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);



        /// <summary>
        /// This is the only shipping-order call whose request is not ShippingOrderModel. It sends a
        /// DoShipmentInputModel body and gets DoShipmentOutputModel in the envelope.
        /// </summary>
        [Post("/shippingOrder/doShipment")]
        Task<ResponseDTO<DoShipmentOutputModel>> DoShipment(DoShipmentInputModel doShipmentInputModel, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);



        /// <summary>
        /// The export path returns AdditionalShipmentDetailsResDTO, while the import path below
        /// returns AdditionalShipmentDetailsImportResDTO.
        /// </summary>
        [Post("/shippingOrder/getAdditionalShipmentDetail")]
        Task<ResponseDTO<AdditionalShipmentDetailsResDTO>> GetAdditionalShipmentDetail(ShippingOrderModel shippingOrderModel, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        [Post("/shippingOrder/getAdditionalShipmentDetailImportShippingOrder")]
        Task<ResponseDTO<AdditionalShipmentDetailsImportResDTO>> GetAdditionalShipmentDetailImportShippingOrder(ShippingOrderModel shippingOrderModel, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);



        /// <summary>
        /// Returns raw HttpContent instead of an envelope, so the caller must read and parse the
        /// body itself. The content is disposable and should be disposed once read.
        /// </summary>
        [Post("/shippingOrder/nextFromAddlShipmentDetail")]
        Task<HttpContent> NextFromAddlShipmentDetail(ShippingOrderModel shippingOrderModel, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// Import counterpart that also returns unparsed HttpContent.
        /// </summary>
        [Post("/shippingOrder/nextFromAddlShipmentDetailImportShippingOrder")]
        Task<HttpContent> NextFromAddlShipmentDetailImportShippingOrder(ShippingOrderModel shippingOrderModel, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        #endregion


        #region Get

        /// <summary>
        /// Simple parameters without attributes become query-string values named after the
        /// parameter, so id is sent as an id query key on this GET.
        /// </summary>
        [Get("/shippingOrder/recipientDetails")]
        Task<ResponseDTO<RecipientDetailsGetResDTO>> GetRecipientDetailsApiCAll(int id, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);



        /// <summary>
        /// Sends AddressBookData as the POST body and receives the same type back, so request and
        /// reply share one shape.
        /// </summary>
        [Post("/shippingOrder/getAddresses")]
        Task<ResponseDTO<AddressBookData>> GetAddresses(AddressBookData addressBookData, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// countryCodeValue is sent as a query key under that exact name. Renaming the C# parameter
        /// therefore changes the request the server receives.
        /// </summary>
        [Get("/shippingOrder/stateByCountry")]
        Task<ResponseDTO<List<StatesDTO>>> GetStatesByCountry(string countryCodeValue, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// Every argument except the header and token becomes its own query key named after its
        /// parameter. For the server, the names matter and the argument order does not.
        /// </summary>
        [Get("/shippingOrder/bindGrid")]
        Task<ResponseDTO<SearchAddressResDTO>> BindGrid(short? skipCount, short? pageSizeValue, string sortValue, short? searchByValue, string searchTextValue, int shippingOrderTypeValue, bool isDeliveryAddressValue, bool isFillFromValue, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);


        /// <summary>
        /// The explicit [Body] sends RecipientDTO as JSON, and one endpoint serves both adding and
        /// editing a recipient.
        /// </summary>
        [Post("/recipient/addEdit")]
        Task<ResponseDTO<AddEditRecipientResDTO>> AddEditRecipientApiCall([Body] RecipientDTO recipient, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);


        /// <summary>
        /// Takes only the token and returns the country list wrapped in CountriedGetResDTO.
        /// </summary>
        [Get("/allCountries")]
        Task<ResponseDTO<CountriedGetResDTO>> GetAllCountriesCountryApiCall([Header("X-Authorization")] string authToken, CancellationToken cancellationToken);


        /// <summary>
        /// Posts the search request as the body and gets back a list of AddressByPostCodeDTO
        /// matches, which may be empty.
        /// </summary>
        [Post("/addressSearch/getByPostCode")]
        Task<ResponseDTO<List<AddressByPostCodeDTO>>> AddressSearchByPostCodeApiCall([Body] AddressSearchByPostCodeReqDTO recipient, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);


        /// <summary>
        /// Sends idValue and selectedCountryCodeValue as query values and returns a single Address.
        /// </summary>
        [Get("/addressSearch/getAddressDetailsByPostCode")]
        Task<ResponseDTO<Address>> AddressDetailsByPostCodeApiCall(string idValue, string selectedCountryCodeValue, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);


        #endregion


        #endregion


        #region Quick Quote

        /// <summary>
        /// Takes no arguments besides the token and returns the QuickQuoteInitialize payload.
        /// </summary>
        [Get("/quickQuotes/quotations")]
        Task<ResponseDTO<QuickQuoteInitialize>> GetQuickQuotesApiCall([Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// Fetches states for a country code under the quick-quote path. It returns the same
        /// List&lt;StatesDTO&gt; shape as GetStatesByCountry, but from a separate endpoint.
        /// </summary>
        [Get("/quickQuotes/getStates")]
        Task<ResponseDTO<List<StatesDTO>>> GetStatesApiCall(string countryCodeValue, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// Pricing and saving both post a QuotationDTO. Pricing returns QuickQuotePrice, while
        /// saving returns only a string payload.
        /// </summary>
        [Post("/quickQuotes/getPrice")]
        Task<ResponseDTO<QuickQuotePrice>> GetPriceApiCall(QuotationDTO quotation, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        [Post("/quickQuotes/saveQuotation")]
        Task<ResponseDTO<String>> SaveQuotationApiCall(QuotationDTO quotation, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// Returns a ShippingOrderModel, the same type the shipping-order calls accept, so the
        /// result is usable as input to those calls.
        /// </summary>
        [Post("/quickQuotes/bookNow")]
        Task<ResponseDTO<ShippingOrderModel>> BookNowApiCall(BookQuoteRequest bookQuoteRequest, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// Returns quote references as generic ListItemDTO entries.
        /// </summary>
        [Get("/quickQuotes/quoteReferenceList")]
        Task<ResponseDTO<List<ListItemDTO>>> GetQuoteReferenceListApiCall([Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// quotationIdValue is sent as a query value.
        /// </summary>
        [Get("/quickQuotes/savedQuote")]
        Task<ResponseDTO<SavedQuoteDetailsResDTO>> GetSavedQuoteDetailApiCall(int quotationIdValue, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        #endregion


        #region Booking History



        /// <summary>
        /// A GET carries no body here, so Refit flattens the public properties of
        /// BookingHistoryInputModel into query parameters. Adding a property to that model adds a
        /// query key.
        /// </summary>
        [Get("/bookingHistory/getBookingHistory")]
        Task<ResponseDTO<BookingHistoryOutputModel>> GetBookingHistoryApiCall(BookingHistoryInputModel bookingHistoryInput, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);



        /// <summary>
        /// The status request model is likewise flattened into the query string.
        /// </summary>
        [Get("/common/getStatus")]
        Task<ResponseDTO<GetStatusOutputModel>> GetStatusApiCall(GetStatusInputModel getStatusInputModel, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);



        /// <summary>
        /// The service name travels as a query value.
        /// </summary>
        [Get("/common/getManualCollectionDetails")]
        Task<ResponseDTO<GetManualCollectionDetailOutputModel>> GetManualCollectionDetailsApiCall(string service, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);



        /// <summary>
        /// BookCollectionInputModel is posted as the JSON body.
        /// </summary>
        [Post("/collection/bookCollection")]
        Task<ResponseDTO<BookCollectionOutputModel>> BookCollectionApiCall(BookCollectionInputModel bookCollectionInputModel, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);



        /// <summary>
        /// Tracking detail and tracking status both post their input model as the body.
        /// </summary>
        [Post("/tracking/getTrackingDetail")]
        Task<ResponseDTO<TrackingDetailOutputModel>> GetTrackingDetailApiCall(TrackingDetailInputModel trackingDetailInputModel, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);



        [Post("/tracking/getTrackingStatus")]
        Task<ResponseDTO<TrackingStatusOutputModel>> GetTrackingStatusApiCall(TrackingStatusInputModel TrackingStatusInputModel, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);



        /// <summary>
        /// The reply nests one ResponseDTO inside another, so the caller unwraps two envelopes to
        /// reach the string.
        /// </summary>
        [Post("/tracking/updateWatchStatus")]
        Task<ResponseDTO<ResponseDTO<string>>> UpdateWatchStatusApiCall(UpdateWatchStatusInputModel updateWatchStatusInputModel, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);



        /// <summary>
        /// Posts the same TrackingStatusInputModel as GetTrackingStatusApiCall and returns the
        /// doubly wrapped string reply.
        /// </summary>
        [Post("/tracking/isTrackingExist")]
        Task<ResponseDTO<ResponseDTO<string>>> IsTrackingExistApiCall(TrackingStatusInputModel trackingStatusInputModel, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);



        /// <summary>
        /// Has no X-Authorization parameter. id and customerId go as query values, and the label
        /// comes back as raw content.
        /// </summary>
        [Get("/tracking/viewLabel")]
        Task<HttpContent> ViewLabelApiCall(int id, int customerId, CancellationToken cancellationToken);



        /// <summary>
        /// Unlike ViewLabelApiCall, this takes the token and returns a typed
        /// PrintViewLabelOutputModel.
        /// </summary>
        [Get("/tracking/printViewLabel")]
        Task<ResponseDTO<PrintViewLabelOutputModel>> PrintViewLabelApiCall(int trackingId, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);


        #endregion


        #region Common


        #region Post
        /// <summary>
        /// Returns the invoice as raw content with no token argument, and isAttachment is sent as a
        /// query flag.
        /// </summary>
        [Get("/common/commercialInvoice")]
        Task<HttpContent> CommercialInvoiceApiCall(int id, bool isAttachment, CancellationToken cancellationToken);

        /// <summary>
        /// All five arguments are sent as query values, with no token.
        /// </summary>
        [Get("/common/generateReceipt")]
        Task<HttpContent> GenerateReceiptApiCall(int id, int customerId, bool hidePrice, bool isAttachment, bool isWarrantyEnabled, CancellationToken cancellationToken);

        /// <summary>
        /// The date and completion filters are plain strings, so the caller decides their format.
        /// </summary>
        [Get("/customerBookingHistory/eodManifestReport")]
        Task<HttpContent> EODManifestReportApiCall(int customerId, string serviceName, string serviceDate, string trackingId, string shipmentCompleted, CancellationToken cancellationToken);



        /// <summary>
        /// Returns raw content but, unlike the document calls above, does send the X-Authorization
        /// header.
        /// </summary>
        [Get("/common/getExtendedDescription")]
        Task<HttpContent> GetExtendedDescriptionApiCall(string trackingId, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);



        /// <summary>
        /// Returns a doubly wrapped string reply like the tracking and void calls.
        /// </summary>
        [Post("/mawbanifest/printIndemnityBond")]
        Task<ResponseDTO<ResponseDTO<string>>> PrintIndemnityBondApiCall(string trackingId, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);
        #endregion

        #region Get
        /// <summary>
        /// The {trackingId} placeholder is filled from the parameter of the same name, so the int
        /// is written into the URL path rather than the query.
        /// </summary>
        [Get("/reBook/{trackingId}")]
        Task<ResponseDTO<RebookShipmentResDTO>> RebookShipmentApiCall(int trackingId, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);



        /// <summary>
        /// Uses the same path binding as rebook and returns a ShippingOrderModel for the return
        /// shipment.
        /// </summary>
        [Get("/return/{trackingId}")]
        Task<ResponseDTO<ShippingOrderModel>> ReturnShipmentApiCall(int trackingId, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);



        /// <summary>
        /// The void request model is posted as the body, and the reply is the nested string
        /// envelope.
        /// </summary>
        [Post("/void/voidShipment")]
        Task<ResponseDTO<ResponseDTO<string>>> VoidShipmentApiCall(VoidShipmentInputModel voidShipmentInputModel, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);
        #endregion

        #endregion


        #region Login


        #region Post

        /// <summary>
        /// Login sends no X-Authorization header. The UserModel is the explicit body, and
        /// LoginResDTO is returned.
        /// </summary>
        [Post("/userLogin/globalLogin")]
        Task<ResponseDTO<LoginResDTO>> GlobalLoginAndFetchCustomerDetailsApiCall([Body] UserModel request, CancellationToken cancellationToken);



        /// <summary>
        /// Also unauthenticated, posting the UserModel and getting a string payload.
        /// </summary>
        [Post("/login/forgotPassword")]
        Task<ResponseDTO<string>> ForgotPasswordApiCall([Body] UserModel request, CancellationToken cancellationToken);

        #endregion

        #endregion

        #region Forgot Password

        /// <summary>
        /// The payload is a Dictionary&lt;string, object&gt;, so values arrive untyped and the
        /// caller must convert them.
        /// </summary>
        [Post("/shippingOrder/sendUserDetails")]
        Task<ResponseDTO<Dictionary<string, object>>> SendUserDetailsApiCall(ForgotPasswordDTO forgotPasswordDTO, CancellationToken cancellationToken);

        /// <summary>
        /// Sends ChangePasswordDTO without a token, in contrast to ChangePasswordApiCall, which
        /// sends the same DTO with one.
        /// </summary>
        [Post("/shippingOrder/resetPassword")]
        Task<ResponseDTO<string>> ResetPasswordApiCall(ChangePasswordDTO changePasswordDTO, CancellationToken cancellationToken);
        #endregion

        #region Admin

        /// <summary>
        /// The admin ticket calls send two headers, secure_token and X-Authorization, each from its
        /// own argument. On this GET, NotificationFilter is flattened into query parameters.
        /// </summary>
        [Get("/admin/getNotification")]
        Task<HttpContent> GetTicketNotificationsApiCall(NotificationFilter notificationFilter,[Header("secure_token")] string queryStringAuthToken ,[Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// A PUT whose body is the list of TicketNotes.
        /// </summary>
        [Put("/admin/putnotifications")]
        Task<HttpContent> SaveTicketNotificationStatusApiCall([Body] List<TicketNotes> notification, [Header("secure_token")] string queryStringAuthToken, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// ticketID is a long sent as a query value.
        /// </summary>
        [Get("/admin/getSingleTicketInfo")]
        Task<HttpContent> GetTicketDetailApiCall(long ticketID, [Header("secure_token")] string queryStringAuthToken, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// ChatModel is posted as the body.
        /// </summary>
        [Post("/admin/addChat")]
        Task<HttpContent> SendChatMessageApiCall([Body] ChatModel chatModel, [Header("secure_token")] string queryStringAuthToken, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// trackingID is sent as a query value.
        /// </summary>
        [Get("/admin/initDataForInvoiceQueryTicket")]
        Task<HttpContent> GetInvoiceTicketInitDataApiCall(int trackingID, [Header("secure_token")] string queryStringAuthToken, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// trackingID, filterType and filterText are sent as separate query keys.
        /// </summary>
        [Get("/admin/ticketHistory")]
        Task<HttpContent> GetTicketHistoryApiCall(int trackingID, int filterType, string filterText, [Header("secure_token")] string queryStringAuthToken, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// ticketType is sent as a query value.
        /// </summary>
        [Get("/admin/initDataForTicketChat")]
        Task<HttpContent> GetChatInitDataApiCall(int ticketType, [Header("secure_token")] string queryStringAuthToken, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// ticketId fills the path segment, and the PUT has no body.
        /// </summary>
        [Put("/admin/updateHideInBubble/{ticketId}")]
        Task<HttpContent> HideShowTicketApiCall(long ticketId, [Header("secure_token")] string queryStringAuthToken, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        #endregion

        #region Dashboard

        /// <summary>
        /// Returns the dashboard graph payload for the token's session.
        /// </summary>
        [Get("/graph/GetGraphData")]
        Task<ResponseDTO<DashboardGraphs>> GetGraphDataApiCall([Header("X-Authorization")] string authToken, CancellationToken cancellationToken);


        /// <summary>
        /// A PUT whose TrackingHistoryStatus becomes the implicit body, answered with a bool.
        /// </summary>
        [Put("/tracking/updateTrackingHistoryStatus")]
        Task<ResponseDTO<bool>> UpdateTrackingHistoryStatusApiCall(TrackingHistoryStatus trackingHistoryStatus, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);


        /// <summary>
        /// trackingID is a long query value.
        /// </summary>
        [Get("/tracking/getTrackingPODDetails")]
        Task<ResponseDTO<TrackingPOD>> GetTrackingPODDetailsApiCall(long trackingID, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        #endregion

        #region Invoice

        /// <summary>
        /// Dates and status are strings. includeDate is a separate flag, so the date strings are
        /// sent whatever its value.
        /// </summary>
        [Get("/invoice/BindInvoiceReport")]
        Task<ResponseDTO<List<ExportedCustomerInvoice>>> BindInvoiceReportApiCall(string invoiceNumber, bool includeDate, string fromDate, string toDate, string status, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// InvoicePaymentRequest is posted as the body.
        /// </summary>
        [Post("/Invoice/LoadInitialData")]
        Task<ResponseDTO<InvoiceLoadInitialDataResDTO>> LoadInitialDataApiCall(InvoicePaymentRequest invoicePaymentRequest, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// The exported invoice id is sent as a string query value.
        /// </summary>
        [Get("/invoice/BindShipmentReport")]
        Task<ResponseDTO<BindShipmentReportResDTO>> BindShipmentReportApiCall(string exportedInvoiceId, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// A POST with only simple parameters, so no body is built and all three values go in the
        /// query string.
        /// </summary>
        [Post("/invoice/DownloadInvoice")]
        Task<ResponseDTO<string>> DownloadInvoiceApiCall(string date, string invoiceNumber, int invoiceFormat, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);
        #endregion

        #region CommodityProduct

        /// <summary>
        /// Returns the product list wrapped in ProductListResDTO.
        /// </summary>
        [Get("/product/productList")]
        Task<ResponseDTO<ProductListResDTO>> GetProductListApiCall([Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// The list of ids is posted as the body, and the reply is a list of CommodityProduct.
        /// </summary>
        [Post("/product/deleteProducts")]
        Task<ResponseDTO<List<CommodityProduct>>> DeleteProductsApiCall(List<int> itemsToDelete, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// Added and edited products are posted together as one list body.
        /// </summary>
        [Post("/product/saveProducts")]
        Task<ResponseDTO<List<CommodityProduct>>> SaveProductsApiCall(List<CommodityProduct> itemsToUpdateAdded, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);


        /// <summary>
        /// Returns Country entries under the product path, separate from the all-countries call.
        /// </summary>
        [Get("/product/countries")]
        Task<ResponseDTO<List<Country>>> GetCountriesApiCall([Header("X-Authorization")] string authToken, CancellationToken cancellationToken);
        #endregion

        #region TopUp

        /// <summary>
        /// The top-up request object is flattened into query parameters on this GET.
        /// </summary>
        [Get("/topUp/getTopUpCreditInfo")]
        Task<ResponseDTO<TopUpCreditSystemResponse>> GetTopUpCreditInfoApiCall(TopUpCreditSystemRequest topUpCreditSystemRequest, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// Returns the credit balance for the token's session.
        /// </summary>
        [Get("/creditBalance")]        
        Task<ResponseDTO<CreditBalanceResponse>> GetCreditBalanceApiCall([Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// TopUpHistoryRequest is flattened into the query string.
        /// </summary>
        [Get("/getTopUpCreditHistory")]
        Task<ResponseDTO<TopHistoryResDTO>> GetTopUpHistoryApiCall(TopUpHistoryRequest topUpHistoryRequest, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// A POST with no body that returns the preference data.
        /// </summary>
        [Post("/userProfile/preferenceData")]
        Task<ResponseDTO<PreferenceDataResDTO>> GetPreferenceDataApiCall([Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// Multipart upload in which the StreamPart is sent as a file part. The call returns the
        /// whole HttpResponseMessage, so the caller inspects its status and content.
        /// </summary>
        [Multipart]
        [Post("/userProfile/uploadProfilePic")]
        Task<HttpResponseMessage> UploadProfilePicApiCall(StreamPart stream, bool isSavingRequired, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// Same multipart pattern as the profile picture, with no extra flag.
        /// </summary>
        [Multipart]
        [Post("/userProfile/uploadSignature")]        
        Task<HttpResponseMessage> UploadSignatureApiCall(StreamPart stream, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);


        /// <summary>
        /// isLogoResetStatus goes in the query string, while PreferenceDTO is the explicit body.
        /// </summary>
        [Post("/userProfile/updatePreference")]
        Task<ResponseDTO<UpdatePreferenceApiCallResDTO>> UpdatePreferenceApiCall(bool isLogoResetStatus, [Body] PreferenceDTO preference, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// Authenticated password change returning a Boolean payload.
        /// </summary>
        [Post("/userProfile/changePassword")]
        Task<ResponseDTO<Boolean>> ChangePasswordApiCall([Body]ChangePasswordDTO changePasswordDTO, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// PaymentFormRequest is shared by the Stripe, PayPal and SagePay top-up calls, and each
        /// returns its own reply type.
        /// </summary>
        [Post("/payment/getStripeForm")]
        Task<ResponseDTO<StripeDetails>> GetStripeFormApiCall(PaymentFormRequest paymentFormRequest, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// Posts the Stripe token response as the body to obtain the charge result.
        /// </summary>
        [Post("/stripe/getCharge")]
        Task<ResponseDTO<StripeGetChargeResDTO>> GetChargeApiCall(StripeTokenResponse stripeTokenResponse, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// PayPal top-up using the same PaymentFormRequest body.
        /// </summary>
        [Post("/payment/topup-using-paypal")]
        Task<ResponseDTO<TopupPayPalResDTO>> TopupPayPalApiCall(PaymentFormRequest paymentFormRequest, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        /// <summary>
        /// SagePay form request using the same PaymentFormRequest body.
        /// </summary>
        [Post("/sagePay/getForm")]
        Task<ResponseDTO<TopupSAGEPayResDTO>> TopupSAGEPayApiCall(PaymentFormRequest paymentFormRequest, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);


        // Get PaymentGateway Details
        [Get("/paymentGateway/getPaymentGatewayInfo")]
        Task<ResponseDTO<PaymentGatewayRequestResponse>> GetPaymentInfo(string transactionId, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        // Update PayPal
        [Post("/paymentGateway/updatePayPal")]
        Task<ResponseDTO<bool?>> UpdatePayPalApiCall([Body] PayPalDTO payPalDTO, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        // Update SagePay
        [Post("/paymentGateway/updateSage")]
        Task<ResponseDTO<bool?>> UpdateSagePayApiCall([Body] SagePayDetails sagePayDetails, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        // Update Stripe
        [Post("/paymentGateway/updateStripe")]
        Task<ResponseDTO<bool?>> UpdateStripeApiCall([Body] StripeDetails stripeDetails, [Header("X-Authorization")] string authToken, CancellationToken cancellationToken);

        //Terms url

        [Get("/termsUrl")]
        Task<ResponseDTO<string>> GetTermsUrlApiCall(string serviceName, CancellationToken cancellationToken);
        #endregion
    }
}
