/*
 * Declares the client-side contract for the service's HTTP API, which Refit turns into a working
 * implementation, with one request per method covering shipping orders, address book, quotes,
 * booking history, tickets, invoices, products, top-up credit, preferences and payment gateways.
 * Most methods receive an authentication token per call and send it as the Authorization header,
 * so the interface itself holds no session state. Typed results arrive as ResponseDTO wrappers
 * deserialized from the body. Label, invoice, receipt, manifest and ticket calls return raw
 * HttpContent, and the two upload calls return the whole HttpResponseMessage.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Refit;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Common.Address;
using ZalmeRex.Model.Common.CommodityProduct;
using ZalmeRex.Model.Customer;
using ZalmeRex.Model.Customer.BookingHistory;
using ZalmeRex.Model.Customer.ForgotPassword;
using ZalmeRex.Model.Customer.Preference;
using ZalmeRex.Model.Customer.Quote;
using ZalmeRex.Model.Customer.Recipient;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.Customer.ShippingOrder;
using ZalmeRex.Model.Customer.ShippingOrder.ShippingOrderModel;
using DortaRen.Admin;
using DortaRen.PaymentGateway;
using DortaRen.TopUpCreditSystem;
using GarroLix.Customer.PaymentGateway;
using GarroLix.Invoice;
using ZalmeRex.Model.DBTables;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Model.PaymentGateway.Request;
using System.Collections.Generic;

namespace ZalmeRex.Data.Network
{
    /// <summary>
    /// Refit builds each request from these attributes: the verb and route come from Post or Get,
    /// relative to the client's base address. A brace placeholder is filled by the parameter whose
    /// name matches it, so renaming a parameter without changing its template breaks that binding.
    /// Each CancellationToken is passed to the outgoing request so the caller can abandon it.
    /// </summary>
    public interface IZalmeRexAPI
    {
        /// <summary>
        /// Shipping order calls come in pairs, one under /ShippingOrder and one under
        /// /ImportShippingOrder. Both post the same ShippingOrderModel as the body, so one model
        /// instance can be sent to either controller.
        /// </summary>
        [Post("/ShippingOrder/LoadShippingOrder")]
        Task<ResponseDTO<ShippingOrderModel>> LoadCustomerShippingOrder(ShippingOrderModel shippingOrderModel, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Post("/ImportShippingOrder/LoadShippingOrder")]
        Task<ResponseDTO<ShippingOrderModel>> LoadImportShippingOrder(ShippingOrderModel shippingOrderModel, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// Unlike most pairs, the export and import OnContinue calls deserialize into different
        /// response types, ShipmentOnContinueResDTO and ShipmentImportOnContinueResDTO, so their
        /// results are not interchangeable at the call site.
        /// </summary>
        [Post("/ShippingOrder/OnContinue")]
        Task<ResponseDTO<ShipmentOnContinueResDTO>> OnContinue(ShippingOrderModel shippingOrderModel, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Post("/ImportShippingOrder/OnContinue")]
        Task<ResponseDTO<ShipmentImportOnContinueResDTO>> OnContinueImportShippingOrder(ShippingOrderModel shippingOrderModel, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Post("/ShippingOrder/FillServiceType")]
        Task<ResponseDTO<FillServiceTypesResDTO>> FillServiceType(ShippingOrderModel shippingOrderModel, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Post("/ImportShippingOrder/FillServiceType")]
        Task<ResponseDTO<FillServiceTypesResDTO>> FillServiceTypeImportShippingOrder(ShippingOrderModel shippingOrderModel, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Post("/ShippingOrder/FillPackageType")]
        Task<ResponseDTO<FillPackageTypesResDTO>> FillPackageType(ShippingOrderModel shippingOrderModel, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Post("/ImportShippingOrder/FillPackageType")]
        Task<ResponseDTO<FillPackageTypesResDTO>> FillPackageTypeImportShippingOrder(ShippingOrderModel shippingOrderModel, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Post("/ShippingOrder/GetBillingDetail")]
        Task<ResponseDTO<BillingDetailsResDTO>> GetBillingDetail(ShippingOrderModel shippingOrderModel, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Post("/ImportShippingOrder/GetBillingDetail")]
        Task<ResponseDTO<BillingDetailsResDTO>> GetBillingDetailImportShippingOrder(ShippingOrderModel shippingOrderModel, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Post("/ShippingOrder/DoAccountShipment")]
        Task<ResponseDTO<DoAccountShipmentResDTO>> DoAccountShipment(ShippingOrderModel shippingOrderModel, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Post("/ImportShippingOrder/DoAccountShipment")]
        Task<ResponseDTO<DoAccountShipmentResDTO>> DoAccountShipmentImportShippingOrder(ShippingOrderModel shippingOrderModel, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// This call posts to the PalletShippingCompleted controller, not the shipping order ones,
        /// and takes a DoShipmentInputModel rather than the whole ShippingOrderModel.
        /// </summary>
        [Post("/PalletShippingCompleted/DoShipment")]
        Task<ResponseDTO<DoShipmentOutputModel>> DoShipment(DoShipmentInputModel doShipmentInputModel, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Post("/ShippingOrder/GetAdditionalShipmentDetail")]
        Task<ResponseDTO<AdditionalShipmentDetailsResDTO>> GetAdditionalShipmentDetail(ShippingOrderModel shippingOrderModel, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// The import variant has its own response type, AdditionalShipmentDetailsImportResDTO,
        /// while the export variant above uses AdditionalShipmentDetailsResDTO.
        /// </summary>
        [Post("/ImportShippingOrder/GetAdditionalShipmentDetail")]
        Task<ResponseDTO<AdditionalShipmentDetailsImportResDTO>> GetAdditionalShipmentDetailImportShippingOrder(ShippingOrderModel shippingOrderModel, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// This call and its import twin return raw HttpContent rather than a deserialized
        /// ResponseDTO, so the caller must read and parse the body itself.
        /// </summary>
        [Post("/ShippingOrder/NextFromAddlShipmentDetail")]
        Task<HttpContent> NextFromAddlShipmentDetail(ShippingOrderModel shippingOrderModel, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Post("/ImportShippingOrder/NextFromAddlShipmentDetail")]
        Task<HttpContent> NextFromAddlShipmentDetailImportShippingOrder(ShippingOrderModel shippingOrderModel, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// The integer id is substituted into the query string, so a value of 42 yields
        /// /AddressBook/GetRecipientDetails?id=42.
        /// </summary>
        [Get("/AddressBook/GetRecipientDetails?id={id}")]
        Task<ResponseDTO<RecipientDetailsGetResDTO>> GetRecipientDetailsApiCAll(int id, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Post("/AddressBook/GetAddresses")]
        Task<ResponseDTO<AddressBookData>> GetAddresses(AddressBookData addressBookData, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Get("/AddressBook/GetStatesByCountry?countryCode={countryCodeValue}")]
        Task<ResponseDTO<List<StatesDTO>>> GetStatesByCountry(string countryCodeValue, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// Each query key is filled from a differently named parameter, for example skip from
        /// skipCount and pageSize from pageSizeValue. A call with skipCount 20 and pageSizeValue 10
        /// therefore requests ?skip=20&amp;pageSize=10 followed by the remaining keys. The text
        /// values are escaped when they are placed into the URL.
        /// </summary>
        [Get("/AddressBook/BindGrid?skip={skipCount}&pageSize={pageSizeValue}&sort={sortValue}&searchBy={searchByValue}&searchText={searchTextValue}&shippingOrderType={shippingOrderTypeValue}&isDeliveryAddress={isDeliveryAddressValue}&isFillFrom={isFillFromValue}")]
        Task<ResponseDTO<SearchAddressResDTO>> BindGrid(short? skipCount, short? pageSizeValue, string sortValue, short? searchByValue, string searchTextValue, int shippingOrderTypeValue, bool isDeliveryAddressValue, bool isFillFromValue, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Post("/AddressBook/AddEditRecipient")]
        Task<ResponseDTO<AddEditRecipientResDTO>> AddEditRecipientApiCall(RecipientDTO recipient, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// Countries come back here as a single CountriedGetResDTO, whereas the product endpoint
        /// further down returns a plain List of Country from a different route.
        /// </summary>
        [Get("/AddressBook/GetAllCountries")]
        Task<ResponseDTO<CountriedGetResDTO>> GetAllCountriesCountryApiCall([Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// The request type is named AddressSearchByPostCodeReqDTO even though the parameter is
        /// called recipient. It is posted as the body, and the response is a list of
        /// AddressByPostCodeDTO.
        /// </summary>
        [Post("/PostCodeAnywhere/GetAddresses")]
        Task<ResponseDTO<List<AddressByPostCodeDTO>>> AddressSearchByPostCodeApiCall(AddressSearchByPostCodeReqDTO recipient, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// Both the id string and the selected country code go into the query, and a single Address
        /// comes back rather than a list.
        /// </summary>
        [Get("/PostCodeAnywhere/GetAddressDetail?id={idValue}&selectedCountryCode={selectedCountryCodeValue}")]
        Task<ResponseDTO<Address>> AddressDetailsByPostCodeApiCall(string idValue, string selectedCountryCodeValue, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Get("/QuickQuote/Get")]
        Task<ResponseDTO<QuickQuoteInitialize>> GetQuickQuotesApiCall([Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// This mirrors GetStatesByCountry above, with the same parameter and result types, but is
        /// served by the QuickQuote controller instead of AddressBook.
        /// </summary>
        [Get("/QuickQuote/GetStates?countryCode={countryCodeValue}")]
        Task<ResponseDTO<List<StatesDTO>>> GetStatesApiCall(string countryCodeValue, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// Pricing and saving post the same QuotationDTO body. Pricing returns a QuickQuotePrice,
        /// while saving returns only a string payload inside the wrapper.
        /// </summary>
        [Post("/QuickQuote/GetPrice")]
        Task<ResponseDTO<QuickQuotePrice>> GetPriceApiCall(QuotationDTO quotation, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Post("/QuickQuote/SaveQuotation")]
        Task<ResponseDTO<string>> SaveQuotationApiCall(QuotationDTO quotation, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// The result is a ShippingOrderModel, the same type the shipping order calls above take as
        /// their body.
        /// </summary>
        [Post("/QuickQuote/BookNow")]
        Task<ResponseDTO<ShippingOrderModel>> BookNowApiCall(BookQuoteRequest bookQuoteRequest, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Get("/QuickQuote/GetQuoteReferenceList")]
        Task<ResponseDTO<List<ListItemDTO>>> GetQuoteReferenceListApiCall([Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// Only the quotation id is sent, as an integer in the query. The full saved quote comes
        /// back as SavedQuoteDetailsResDTO.
        /// </summary>
        [Get("/QuickQuote/GetSavedQuoteDetail?quotationId={quotationIdValue}")]
        Task<ResponseDTO<SavedQuoteDetailsResDTO>> GetSavedQuoteDetailApiCall(int quotationIdValue, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Post("/BookingHistory/Get")]
        Task<ResponseDTO<BookingHistoryOutputModel>> GetBookingHistoryApiCall(BookingHistoryInputModel bookingHistoryInput, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Post("/BookingHistory/GetStatus")]
        Task<ResponseDTO<GetStatusOutputModel>> GetStatusApiCall(GetStatusInputModel getStatusInputModel, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Get("/BookingHistory/GetManualCollectionDetails?service={service}")]
        Task<ResponseDTO<GetManualCollectionDetailOutputModel>> GetManualCollectionDetailsApiCall(string service, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Post("/BookingHistory/BookCollection")]
        Task<ResponseDTO<BookCollectionOutputModel>> BookCollectionApiCall(BookCollectionInputModel bookCollectionInputModel, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// Tracking detail and tracking status are separate posts, each with its own input model
        /// and output model.
        /// </summary>
        [Post("/BookingHistory/TrackingDetail")]
        Task<ResponseDTO<TrackingDetailOutputModel>> GetTrackingDetailApiCall(TrackingDetailInputModel trackingDetailInputModel, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Post("/BookingHistory/TrackingStatus")]
        Task<ResponseDTO<TrackingStatusOutputModel>> GetTrackingStatusApiCall(TrackingStatusInputModel TrackingStatusInputModel, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// The result is a ResponseDTO whose payload is itself a ResponseDTO of string, so callers
        /// unwrap twice to reach the text. IsTrackingExist, PrintIndemnityBond and VoidShipment use
        /// the same nested shape.
        /// </summary>
        [Post("/BookingHistory/UpdateWatchStatus")]
        Task<ResponseDTO<ResponseDTO<string>>> UpdateWatchStatusApiCall(UpdateWatchStatusInputModel updateWatchStatusInputModel, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// This call posts the same TrackingStatusInputModel type used by GetTrackingStatusApiCall,
        /// but returns the nested string wrapper instead of a TrackingStatusOutputModel.
        /// </summary>
        [Post("/BookingHistory/IsTrackingExist")]
        Task<ResponseDTO<ResponseDTO<string>>> IsTrackingExistApiCall(TrackingStatusInputModel trackingStatusInputModel, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// This method has no token parameter, so it sets no Authorization header of its own, and
        /// the customer id travels explicitly in the query. The same holds for CommercialInvoice,
        /// GenerateReceipt and EODManifestReport below, which all return raw HttpContent.
        /// </summary>
        [Get("/BookingHistoryMVC/ViewLabel?id={id}&customerId={customerId}")]
        Task<HttpContent> ViewLabelApiCall(int id, int customerId, CancellationToken cancellationToken);
        /// <summary>
        /// Unlike ViewLabel, printing a label goes through PalletShippingCompleted with a token
        /// header and returns a typed PrintViewLabelOutputModel.
        /// </summary>
        [Get("/PalletShippingCompleted/PrintViewLabel?trackingId={trackingId}")]
        Task<ResponseDTO<PrintViewLabelOutputModel>> PrintViewLabelApiCall(int trackingId, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Get("/BookingHistoryMVC/CommercialInvoice?id={id}&isAttachment={isAttachment}")]
        Task<HttpContent> CommercialInvoiceApiCall(int id, bool isAttachment, CancellationToken cancellationToken);
        /// <summary>
        /// All five arguments become query values, and the three booleans are written out as text.
        /// The caller chooses, per call, whether prices are hidden, whether the receipt is an
        /// attachment and whether warranty is shown.
        /// </summary>
        [Get("/BookingHistoryMVC/GenerateReceipt?id={id}&customerId={customerId}&hidePrice={hidePrice}&isAttachment={isAttachment}&isWarrantyEnabled={isWarrantyEnabled}")]
        Task<HttpContent> GenerateReceiptApiCall(int id, int customerId, bool hidePrice, bool isAttachment, bool isWarrantyEnabled, CancellationToken cancellationToken);
        /// <summary>
        /// Every filter except customerId is passed as a string with no formatting applied here.
        /// The caller decides how serviceDate and the other values are written into the URL.
        /// </summary>
        [Get("/EODManifest/EODManifestReport?customerId={customerId}&serviceName={serviceName}&serviceDate={serviceDate}&trackingId={trackingId}&shipmentCompleted={shipmentCompleted}")]
        Task<HttpContent> EODManifestReportApiCall(int customerId, string serviceName, string serviceDate, string trackingId, string shipmentCompleted, CancellationToken cancellationToken);
        /// <summary>
        /// The tracking id is a string here and in PrintIndemnityBond, and this call returns raw
        /// content instead of a ResponseDTO.
        /// </summary>
        [Get("/BookingHistory/GetExtendedDescription?trackingId={trackingId}")]
        Task<HttpContent> GetExtendedDescriptionApiCall(string trackingId, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Get("/BookingHistory/PrintIndemnityBond?trackingId={trackingId}")]
        Task<ResponseDTO<ResponseDTO<string>>> PrintIndemnityBondApiCall(string trackingId, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// Rebook and Return take an integer tracking id. Return yields a ShippingOrderModel, the
        /// same shape the shipping order calls post.
        /// </summary>
        [Get("/BookingHistory/RebookShipment?trackingId={trackingId}")]
        Task<ResponseDTO<RebookShipmentResDTO>> RebookShipmentApiCall(int trackingId, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Get("/BookingHistory/ReturnShipment?trackingId={trackingId}")]
        Task<ResponseDTO<ShippingOrderModel>> ReturnShipmentApiCall(int trackingId, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Post("/BookingHistory/VoidShipment")]
        Task<ResponseDTO<ResponseDTO<string>>> VoidShipmentApiCall(VoidShipmentInputModel voidShipmentInputModel, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// The account calls take no token parameter, and login and forgot-password both post a
        /// UserModel as the body.
        /// </summary>
        [Post("/Account/Login")]
        Task<ResponseDTO<LoginResDTO>> GlobalLoginAndFetchCustomerDetailsApiCall(UserModel request, CancellationToken cancellationToken);
        [Post("/Account/ForgotPassword")]
        Task<ResponseDTO<string>> ForgotPasswordApiCall(UserModel request, CancellationToken cancellationToken);
        /// <summary>
        /// The payload is a dictionary of untyped values, so callers must cast each entry to the
        /// type they expect.
        /// </summary>
        [Post("/Account/SendUserDetails")]
        Task<ResponseDTO<Dictionary<string, object>>> SendUserDetailsApiCall(ForgotPasswordDTO forgotPasswordDTO, CancellationToken cancellationToken);
        [Post("/Account/ResetPassword")]
        Task<ResponseDTO<string>> ResetPasswordApiCall(ChangePasswordDTO changePasswordDTO, CancellationToken cancellationToken);
        /// <summary>
        /// Ticket calls carry the token twice: once as an Authorization query value from
        /// queryStringAuthToken, and once as the Authorization header. Both arguments must be
        /// supplied, and each call returns raw HttpContent.
        /// </summary>
        [Post("/TicketNotification/GetTicketNotifications?Authorization={queryStringAuthToken}")]
        Task<HttpContent> GetTicketNotificationsApiCall(NotificationFilter notificationFilter, string queryStringAuthToken, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Post("/TicketNotification/SaveTicketNotificationStatus?Authorization={queryStringAuthToken}")]
        Task<HttpContent> SaveTicketNotificationStatusApiCall(List<TicketNotes> notification, string queryStringAuthToken, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Get("/CustomerTicket/GetTicketDetail?ticketId={ticketID}&Authorization={queryStringAuthToken}")]
        Task<HttpContent> GetTicketDetailApiCall(long ticketID, string queryStringAuthToken, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// The chat body is a DortaRen.ChatModel, fully qualified here.
        /// </summary>
        [Post("/CustomerTicket/SendChatMessage?Authorization={queryStringAuthToken}")]
        Task<HttpContent> SendChatMessageApiCall(DortaRen.ChatModel chatModel, string queryStringAuthToken, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Get("/InvoiceTicket/GetInvoiceTicketInitData?trackingId={trackingID}&Authorization={queryStringAuthToken}")]
        Task<HttpContent> GetInvoiceTicketInitDataApiCall(int trackingID, string queryStringAuthToken, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// Tracking id, filter type, filter text and the query token all go into the URL. The
        /// filter text is escaped when it is substituted.
        /// </summary>
        [Get("/CustomerTicket/GetTicketHistory?trackingId={trackingID}&filter={filterType}&textFilter={filterText}&Authorization={queryStringAuthToken}")]
        Task<HttpContent> GetTicketHistoryApiCall(int trackingID, int filterType, string filterText, string queryStringAuthToken, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Get("/CustomerTicket/GetChatInitData?ticketTypes={ticketType}&Authorization={queryStringAuthToken}")]
        Task<HttpContent> GetChatInitDataApiCall(int ticketType, string queryStringAuthToken, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Post("/CustomerTicket/HideShowTicket?Authorization={queryStringAuthToken}")]
        Task<HttpContent> HideShowTicketApiCall(long ticketId, string queryStringAuthToken, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Get("/Dashboard/GetGraphData")]
        Task<ResponseDTO<DashboardGraphs>> GetGraphDataApiCall([Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// Posts a TrackingHistoryStatus body and returns only a boolean payload.
        /// </summary>
        [Post("/Dashboard/UpdateTrackingHistoryStatus")]
        Task<ResponseDTO<bool>> UpdateTrackingHistoryStatusApiCall(TrackingHistoryStatus trackingHistoryStatus, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// The tracking id is a long here, while most other tracking calls in this interface use
        /// int or string.
        /// </summary>
        [Get("/Common/GetTrackingPODDetails?trackingId={trackingID}")]
        Task<ResponseDTO<TrackingPOD>> GetTrackingPODDetailsApiCall(long trackingID, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// The from and to dates, status and invoice number are strings placed in the query as
        /// given, and includeDate is a separate flag. The result is a list of
        /// ExportedCustomerInvoice.
        /// </summary>
        [Get("/Invoice/BindInvoiceReport?invoiceNumber={invoiceNumber}&includeDate={includeDate}&fromDate={fromDate}&toDate={toDate}&status={status}")]
        Task<ResponseDTO<List<ExportedCustomerInvoice>>> BindInvoiceReportApiCall(string invoiceNumber, bool includeDate, string fromDate, string toDate, string status, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Post("/Invoice/LoadInitialData")]
        Task<ResponseDTO<InvoiceLoadInitialDataResDTO>> LoadInitialDataApiCall(InvoicePaymentRequest invoicePaymentRequest, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Get("/Invoice/BindShipmentReport?exportedInvoiceId={exportedInvoiceId}")]
        Task<ResponseDTO<BindShipmentReportResDTO>> BindShipmentReportApiCall(string exportedInvoiceId, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// The invoice format is an integer code chosen by the caller, and the download comes back
        /// as a string payload, not as raw content.
        /// </summary>
        [Get("/Invoice/DownloadInvoice?date={date}&invoiceNumber={invoiceNumber}&invoiceFormat={invoiceFormat}")]
        Task<ResponseDTO<string>> DownloadInvoiceApiCall(string date, string invoiceNumber, int invoiceFormat, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Get("/Product/GetProductList")]
        Task<ResponseDTO<ProductListResDTO>> GetProductListApiCall([Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// The ids to delete are posted as a list in the body, and the response carries a list of
        /// CommodityProduct.
        /// </summary>
        [Post("/Product/DeleteProducts")]
        Task<ResponseDTO<List<CommodityProduct>>> DeleteProductsApiCall(List<int> itemsToDelete, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// Saving posts the added and updated products together in one list and receives a product
        /// list back.
        /// </summary>
        [Post("/Product/SaveProducts")]
        Task<ResponseDTO<List<CommodityProduct>>> SaveProductsApiCall(List<CommodityProduct> itemsToUpdateAdded, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Get("/Product/Countries")]
        Task<ResponseDTO<List<Country>>> GetCountriesApiCall([Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// Credit info and history are posts with request models, while the balance is a plain GET
        /// needing only the token.
        /// </summary>
        [Post("/TopUpCreditSystem/GetTopUpCreditInfo")]
        Task<ResponseDTO<TopUpCreditSystemResponse>> GetTopUpCreditInfoApiCall(TopUpCreditSystemRequest topUpCreditSystemRequest, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Get("/TopUpCreditSystem/GetCreditBalance")]
        Task<ResponseDTO<CreditBalanceResponse>> GetCreditBalanceApiCall([Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Post("/TopUpCreditSystem/GetTopUpHistory")]
        Task<ResponseDTO<TopHistoryResDTO>> GetTopUpHistoryApiCall(TopUpHistoryRequest topUpHistoryRequest, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Get("/Preference/GetPreferenceData")]
        Task<ResponseDTO<PreferenceDataResDTO>> GetPreferenceDataApiCall([Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// Multipart sends the StreamPart as a form part named file, and isSavingRequired goes into
        /// the query. The whole HttpResponseMessage is returned, so the caller checks the status
        /// and reads the body itself.
        /// </summary>
        [Multipart]
        [Post("/Preference/UploadProfilePic?isSavingRequired={isSavingRequired}")]
        Task<HttpResponseMessage> UploadProfilePicApiCall([AliasAs("file")] StreamPart stream, bool isSavingRequired, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// The signature upload uses the same file part name as the profile picture upload, but has
        /// no query flag.
        /// </summary>
        [Multipart]
        [Post("/Preference/UploadSignature")]
        Task<HttpResponseMessage> UploadSignatureApiCall([AliasAs("file")] StreamPart stream, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// The logo-reset flag goes into the query and the PreferenceDTO becomes the body, with the
        /// type fully qualified to GarroLix.Customer.Preference.
        /// </summary>
        [Post("/Preference/UpdatePreference?isLogoReset={isLogoResetStatus}")]
        Task<ResponseDTO<UpdatePreferenceApiCallResDTO>> UpdatePreferenceApiCall(bool isLogoResetStatus, GarroLix.Customer.Preference.PreferenceDTO preference, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// Changing the password while logged in posts the same ChangePasswordDTO type that
        /// ResetPasswordApiCall posts without a token. This call returns a boolean instead of a
        /// string.
        /// </summary>
        [Post("/Preference/ChangePassword")]
        Task<ResponseDTO<bool>> ChangePasswordApiCall(ChangePasswordDTO changePasswordDTO, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// The Stripe form call returns DortaRen.StripeDetails, the same type UpdateStripeApiCall
        /// posts as its body.
        /// </summary>
        [Post("/PaymentGateway/GetStripeForm")]
        Task<ResponseDTO<DortaRen.StripeDetails>> GetStripeFormApiCall(PaymentFormRequest paymentFormRequest, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// The charge request body is a DortaRen.TopUpCreditSystem.Response.StripeTokenResponse,
        /// fully qualified here.
        /// </summary>
        [Post("/PaymentGateway/GetCharge")]
        Task<ResponseDTO<StripeGetChargeResDTO>> GetChargeApiCall(DortaRen.TopUpCreditSystem.Response.StripeTokenResponse stripeTokenResponse, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// The PayPal and SAGEPay top-ups post the same PaymentFormRequest type as the Stripe form
        /// call, but each returns its own response type.
        /// </summary>
        [Post("/PaymentGateway/TopupPayPal")]
        Task<ResponseDTO<TopupPayPalResDTO>> TopupPayPalApiCall(PaymentFormRequest paymentFormRequest, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Post("/PaymentGateway/TopupSAGEPay")]
        Task<ResponseDTO<TopupSAGEPayResDTO>> TopupSAGEPayApiCall(PaymentFormRequest paymentFormRequest, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// The transaction id is sent under the query key trxId.
        /// </summary>
        [Get("/PaymentGateway/GetPaymentInfo?trxId={transactionId}")]
        Task<ResponseDTO<PaymentGatewayRequestResponse>> GetPaymentInfo(string transactionId, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// The update calls return a nullable boolean, so an absent payload stays distinct from
        /// false.
        /// </summary>
        [Post("/PaymentGateway/UpdatePayPal")]
        Task<ResponseDTO<bool?>> UpdatePayPalApiCall(PayPalDTO payPalDTO, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Post("/PaymentGateway/UpdateSagePay")]
        Task<ResponseDTO<bool?>> UpdateSagePayApiCall(SagePayDetails sagePayDetails, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        [Post("/PaymentGateway/UpdateStripe")]
        Task<ResponseDTO<bool?>> UpdateStripeApiCall(DortaRen.StripeDetails stripeDetails, [Header("Authorization")] string authToken, CancellationToken cancellationToken);
        /// <summary>
        /// The terms URL lookup takes only a service name and carries no Authorization header.
        /// </summary>
        [Get("/CommonTerms/GetTermsUrl?serviceName={serviceName}")]
        Task<ResponseDTO<string>> GetTermsUrlApiCall(string serviceName, CancellationToken cancellationToken);

	}
}
