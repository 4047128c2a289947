/*
 * Backs the invoice screens. It loads invoice reports, shipment reports, initial payment data and
 * invoice downloads from the API, groups invoices into month sections for a list, and decides
 * whether an invoice may be queried, selected or paid. Every API method has the same shape: check
 * connectivity, read the auth token from preferences, call the API instance from IData at
 * GetApiBaseURL, return an answer that has data, and let HandleError build the response for any
 * exception. The payment helpers chain together. CreatePaymentFormRequestForInvoice builds one
 * request from the unpaid invoices. A gateway call (Stripe form, PayPal or SagePay top-up) answers
 * it, and a Create helper merges that answer with the same request. The matching Update call or
 * GetChargeApiCall then sends the result back. That PaymentFormRequest carries the amount, return
 * code, URLs and invoice numbers through every step.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZalmeRex.Data;
using ZalmeRex.Model.DBTables;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;
using GarroLix.Invoice;
using Xamarin.Essentials;
using ZalmeRex.Model.Utility;
using System;
using static ZalmeRex.ViewModels.MyShipmentsViewModel;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Enums;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Constants;
using DortaRen;
using DortaRen.PaymentGateway;
using DortaRen.TopUpCreditSystem;
using DortaRen.TopUpCreditSystem.Response;
using GarroLix.Customer.PaymentGateway;

namespace ZalmeRex.ViewModels
{
    public class InvoiceViewModel : BaseViewModel
    {
        /// <summary>
        /// Data layer from the constructor, also handed to the base. Every API call and the stored
        /// payment mode come from it.
        /// </summary>
        IData _data;
        public InvoiceViewModel(IData data) : base(data)
        {
            _data = data;
        }

        public async Task<ResponseDTO<List<ExportedCustomerInvoice>>> BindInvoiceReportApiCall(string invoiceNumber, bool includeDate, string fromDate, string toDate, string status, CancellationToken token)
        {
            var response = new ResponseDTO<List<ExportedCustomerInvoice>>();
            try
            {
                // Offline, no request is sent, and the response is built by
                // PrepareNoInternetAvailableResponse.
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                var authToken = await GetAuthTokenFromPreference();

                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).BindInvoiceReportApiCall(invoiceNumber, includeDate, fromDate, toDate, status, authToken, token);
                // The report passes through as the server sent it. A null list is marked NoData
                // with its message. A null answer from the API is returned as null, since the else
                // branch needs a non-null response.
                if (response != null && (response.Data != null))
                {
                    return response;
                }
                else if (response != null)
                {
                    response.Status = Model.Enums.ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallBindInvoiceReportNoDataMsg;
                }
            }
            catch (Exception exp)
            {
                // Any exception is caught here, including one raised by cancelling the token, and
                // the caller gets whatever HandleError builds from it.
                response = HandleError(exp, ZalmeRexStringResource.ApiCallBindInvoiceReportErrorMsg, response);
            }

            return response;
        }

        public async Task<ResponseDTO<InvoiceLoadInitialDataResDTO>> LoadInitialDataApiCall(InvoicePaymentRequest invoicePaymentRequest, CancellationToken token)
        {
            var response = new ResponseDTO<InvoiceLoadInitialDataResDTO>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                var authToken = await GetAuthTokenFromPreference();

                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).LoadInitialDataApiCall(invoicePaymentRequest, authToken, token);
                if (response != null && (response.Data != null))
                {
                    return response;
                }
                else if (response != null)
                {
                    response.Status = Model.Enums.ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallLoadInitialDataErrorMsg;
                }
            }
            catch (Exception exp)
            {
                response = HandleError(exp, ZalmeRexStringResource.ApiCallLoadInitialDataErrorMsg, response);
            }

            return response;
        }

        public async Task<ResponseDTO<BindShipmentReportResDTO>> BindShipmentReportApiCall(string exportedInvoiceId, CancellationToken token)
        {
            var response = new ResponseDTO<BindShipmentReportResDTO>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                var authToken = await GetAuthTokenFromPreference();

                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).BindShipmentReportApiCall(exportedInvoiceId, authToken, token);
                if (response != null && (response.Data != null))
                {
                    return response;
                }
                else if (response != null)
                {
                    response.Status = Model.Enums.ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallBindShipmentReportNoDataMsg;
                }
            }
            catch (Exception exp)
            {
                response = HandleError(exp, ZalmeRexStringResource.ApiCallBindShipmentReportErrorMsg, response);
            }

            return response;
        }

        public async Task<ResponseDTO<string>> DownloadInvoiceApiCall(DateTime? date, string invoiceNumber, int invoiceFormat, CancellationToken token)
        {
            var response = new ResponseDTO<string>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                var authToken = await GetAuthTokenFromPreference();

                // The date is formatted by ApplicationUtility.GetDateTime with the dd-MM-yyyy
                // pattern. With no date, an empty string is sent in its place.
                var d = date.HasValue ? ApplicationUtility.GetDateTime(date.Value, "dd-MM-yyyy") : "";
                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).DownloadInvoiceApiCall(d, invoiceNumber, invoiceFormat, authToken, token);
                if (response != null && (response.Data != null))
                {
                    return response;
                }
                else if (response != null)
                {
                    response.Status = Model.Enums.ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallDownloadInvoiceReportNoDataMsg;
                }
            }
            catch (Exception exp)
            {
                response = HandleError(exp, ZalmeRexStringResource.ApiCallDownloadInvoiceReportErrorMsg, response);
            }

            return response;
        }

        public List<InvoiceItem> InitInvoiceItems(List<ExportedCustomerInvoice> exportedCustomerInvoices)
        {
            // Null and empty input both give an empty list, so callers never receive null.
            if (exportedCustomerInvoices == null || (exportedCustomerInvoices != null && exportedCustomerInvoices.Count == 0))
            {
                return new List<InvoiceItem>();
            }

            // Invoices without an invoice date are dropped, and the rest are grouped by month and
            // year. GroupBy keeps groups in the order each month first appears in the input, and
            // keeps input order within a group, so the server's ordering decides the list order.
            List<List<ExportedCustomerInvoice>> sortedExportedCustomerInvoice = (from u in exportedCustomerInvoices.Where(u => u.invoice_date.HasValue)
                                                                                 group u by new
                                                                                 {
                                                                                     u.invoice_date.Value.Month,
                                                                                     u.invoice_date.Value.Year
                                                                                 } into grp
                                                                                 select grp.ToList()).ToList();
            // The flat list interleaves headers and rows. Invoices in months A, B, A give header
            // A, both A invoices, header B, then the B invoice.
            var items = new List<InvoiceItem>();
            for (int i = 0; i < sortedExportedCustomerInvoice.Count(); i++)
            {
                if (sortedExportedCustomerInvoice[i].Count > 0)
                {
                    var orderGroupHeader = new InvoiceGroupItem();

                    // All invoices in a group share month and year, so the first one is enough to
                    // label the header. GetDateTime formats it as abbreviated month and year.
                    var invoiceDate = sortedExportedCustomerInvoice[i][0].invoice_date;
                    var monthStr = invoiceDate.HasValue ? ApplicationUtility.GetDateTime(invoiceDate.Value.Date, "MMM yyyy") : "N/A";
                    orderGroupHeader.ItemGroupName = monthStr;
                    items.Add(orderGroupHeader);

                    for (int j = 0; j < sortedExportedCustomerInvoice[i].Count(); j++)
                    {
                        var invoiceGeneralItem = new InvoiceGeneralItem();
                        invoiceGeneralItem.ExportedCustomerInvoice = sortedExportedCustomerInvoice[i][j];
                        items.Add(invoiceGeneralItem);
                    }
                }
            }

            return items;
        }

        public bool ShouldAllowInvoiceQuery(ExportedCustomerInvoice exportedCustomerInvoice, InvoiceTrackingDetails invoiceTrackingDetails, InvoiceLoadInitialDataResDTO invoiceLoadInitialDataResDTO, out string validationMsg)
        {
            // A missing invoice or missing tracking details deny the query with an empty message,
            // so the caller has nothing to show.
            if (exportedCustomerInvoice == null || invoiceTrackingDetails == null)
            {
                validationMsg = "";
                return false;
            }

            // Acceptable time to have the invoice tracking information: (the day of invoice date + extended query time days) + 14 days
            // Example: invoice_date (July 2) + 14 days + extended query time (0 days) 
            //          The information is available until July 16.
            if (invoiceTrackingDetails.TrackingId > 0)
            {
                // Without an invoice date the current time stands in, so the age is measured from
                // that moment and comes out near zero.
                var invoiceDateTimestamp = exportedCustomerInvoice.invoice_date.HasValue ? exportedCustomerInvoice.invoice_date.Value : ApplicationUtility.GetCurrentDateTimeOfUnspecifiedKind();
                var currentTimestamp = invoiceTrackingDetails.CurrentDate;
                var timeInMSToOneDay = (1000 * 60 * 60 * 24);
                // Dividing ticks by 10000 gives milliseconds. The integer division by one day's
                // milliseconds in the check below truncates to whole days. An invoice 13.9 days
                // old counts as 13 and passes with no extended time, while one exactly 14.0 days
                // old does not.
                var diffTimestamp = currentTimestamp.Ticks / 10000 - invoiceDateTimestamp.Ticks / 10000;
                // A missing initial-data answer or payment response gives zero extended days,
                // which leaves the limit at 14.
                var extendedQueryTimeInDays = invoiceLoadInitialDataResDTO?.InvoicePaymentResponse?.ExtendedQueryTime ?? 0;

                // A current date earlier than the invoice date gives a negative day count, which
                // passes whenever the extended time is zero or more.
                if ((diffTimestamp / timeInMSToOneDay) < (extendedQueryTimeInDays + 14))
                {
                    validationMsg = "";
                    return true;
                }
                else
                {
                    validationMsg = ZalmeRexStringResource.InvoiceQueryTimeValidationMsg;
                    return false;
                }
            }
            else
            {
                // Invoices whose tracking id is zero or negative can't be queried, and no message
                // is given.
                validationMsg = "";
                return false;
            }
        }

        public bool ShouldAllowSelectInvoiceForPayment(ExportedCustomerInvoice exportedCustomerInvoice)
        {
            // An invoice is payable only while it has no settlement date. A null invoice is never
            // selectable.
            return exportedCustomerInvoice != null ? !exportedCustomerInvoice.settlement_date.HasValue : false;
        }

        public bool ShouldShowPayBtn(List<InvoiceItem> invoiceItems)
        {
            if (invoiceItems == null)
            {
                return false;
            }

            // Only General rows count; group headers are skipped. The cast relies on every row
            // reporting the General type being an InvoiceGeneralItem. The button shows when at
            // least one such row has no settlement date, so an empty list hides it.
            var unpaidInvoiceItems = invoiceItems.Where(i => i.GetInvoiceItemType() == (int)GroupItemTypeEnum.General && !((InvoiceGeneralItem)i).ExportedCustomerInvoice.settlement_date.HasValue).ToList();
            return unpaidInvoiceItems == null || (unpaidInvoiceItems != null && unpaidInvoiceItems.Count() <= 0) ? false : true;
        }

        public bool ShouldShowPayButtonBasedOnLocalisationCurrentCountry()
        {
            // The stored culture code must match exactly and case-sensitively. Any other code,
            // null included, hides the button. The preference is read up to twice.
            if (GetCultureCodeFromPreference() == "en-GB" || GetCultureCodeFromPreference() == "en-US")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The message of a date filter whose from date is later than its to date; empty when the dates are fine
        /// </summary>
        public string ValidateDateFilterInputs(DateTime fromDate, DateTime toDate)
        {
            // Only the date parts are compared. A from date later on the same day as the to date
            // still gives an empty message.
            string errorMsg = "";

            //From > To Validation
            if (DateTime.Compare(fromDate.Date, toDate.Date) > 0)
            {
                errorMsg = ZalmeRexStringResource.FromToDateValidationMsg;
            }

            return errorMsg;
        }

        #region Payment

        // An answer without data keeps the server's own status and message when it reports a failure

        public async Task<ResponseDTO<StripeDetails>> GetStripeFormApiCall(PaymentFormRequest paymentFormRequest, CancellationToken token)
        {
            var response = new ResponseDTO<StripeDetails>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                var authToken = await GetAuthTokenFromPreference();

                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).GetStripeFormApiCall(paymentFormRequest, authToken, token);
                if (response != null && (response.Data != null))
                {
                    return response;
                }
                else if (response != null && response.Status == ResponseStatusEnum.SUCCESS)
                {
                    response.Status = ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallStripeFormNoDataMsg;
                }
            }
            catch (Exception exp)
            {
                // Any exception is caught, and the caller gets whatever HandleError builds from
                // it.
                response = HandleError(exp, ZalmeRexStringResource.ApiCallStripeFormErroMsg, response);
            }

            return response;
        }

        public async Task<ResponseDTO<TopupPayPalResDTO>> TopupPayPalApiCall(PaymentFormRequest paymentFormRequest, CancellationToken token)
        {
            var response = new ResponseDTO<TopupPayPalResDTO>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                var authToken = await GetAuthTokenFromPreference();

                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).TopupPayPalApiCall(paymentFormRequest, authToken, token);
                if (response != null && (response.Data != null))
                {
                    return response;
                }
                else if (response != null && response.Status == ResponseStatusEnum.SUCCESS)
                {
                    response.Status = ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallTopupPayPalNoDataMsg;
                }
            }
            catch (Exception exp)
            {
                response = HandleError(exp, ZalmeRexStringResource.ApiCallTopupPayPalErrorMsg, response);
            }

            return response;
        }

        public async Task<ResponseDTO<TopupSAGEPayResDTO>> TopupSAGEPayApiCall(PaymentFormRequest paymentFormRequest, CancellationToken token)
        {
            var response = new ResponseDTO<TopupSAGEPayResDTO>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                var authToken = await GetAuthTokenFromPreference();

                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).TopupSAGEPayApiCall(paymentFormRequest, authToken, token);
                if (response != null && (response.Data != null))
                {
                    return response;
                }
                else if (response != null && response.Status == ResponseStatusEnum.SUCCESS)
                {
                    response.Status = ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallTopupSagePayNoDataMsg;
                }
            }
            catch (Exception exp)
            {
                response = HandleError(exp, ZalmeRexStringResource.ApiCallTopupSagePayErrorMsg, response);
            }

            return response;
        }

        public async Task<ResponseDTO<bool?>> UpdatePayPalApiCall(PayPalDTO payPalDTO, CancellationToken token)
        {
            var response = new ResponseDTO<bool?>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                var authToken = await GetAuthTokenFromPreference();

                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).UpdatePayPalApiCall(payPalDTO, authToken, token);
                if (response != null && (response.Data != null))
                {
                    return response;
                }
                else if (response != null && response.Status == ResponseStatusEnum.SUCCESS)
                {
                    response.Status = ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallUpdatePayPalNoDataMsg;
                }
            }
            catch (Exception exp)
            {
                response = HandleError(exp, ZalmeRexStringResource.ApiCallTopupPayPalErrorMsg, response);
            }

            return response;
        }

        public async Task<ResponseDTO<bool?>> UpdateSagePayApiCall(SagePayDetails sagePayDetails, CancellationToken token)
        {
            var response = new ResponseDTO<bool?>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                var authToken = await GetAuthTokenFromPreference();

                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).UpdateSagePayApiCall(sagePayDetails, authToken, token);
                if (response != null && (response.Data != null))
                {
                    return response;
                }
                else if (response != null && response.Status == ResponseStatusEnum.SUCCESS)
                {
                    response.Status = ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallUpdateSagePayNoDataMsg;
                }
            }
            catch (Exception exp)
            {
                response = HandleError(exp, ZalmeRexStringResource.ApiCallTopupSagePayErrorMsg, response);
            }

            return response;
        }

        public async Task<ResponseDTO<bool?>> UpdateStripeApiCall(StripeDetails stripeDetails, CancellationToken token)
        {
            var response = new ResponseDTO<bool?>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                var authToken = await GetAuthTokenFromPreference();

                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).UpdateStripeApiCall(stripeDetails, authToken, token);
                if (response != null && (response.Data != null))
                {
                    return response;
                }
                else if (response != null && response.Status == ResponseStatusEnum.SUCCESS)
                {
                    response.Status = ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallUpdateStripeNoDataMsg;
                }
            }
            catch (Exception exp)
            {
                response = HandleError(exp, ZalmeRexStringResource.ApiCallStripeFormErroMsg, response);
            }

            return response;
        }

        public async Task<ResponseDTO<StripeGetChargeResDTO>> GetChargeApiCall(StripeTokenResponse stripeTokenResponse, CancellationToken token)
        {
            var response = new ResponseDTO<StripeGetChargeResDTO>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                var authToken = await GetAuthTokenFromPreference();

                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).GetChargeApiCall(stripeTokenResponse, authToken, token);
                if (response != null && (response.Data != null))
                {
                    return response;
                }
                else if (response != null && response.Status == ResponseStatusEnum.SUCCESS)
                {
                    response.Status = ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallGetChargeNoDataMsg;
                }
            }
            catch (Exception exp)
            {
                response = HandleError(exp, ZalmeRexStringResource.ApiCallGetChargeErrorMsg, response);
            }

            return response;
        }

        /// <summary>
        /// The payment form request of the selected unpaid invoices: their total with VAT, their numbers (comma separated),
        /// a new return code, the gateway and the customer's payment mode; the web payment comes back to the payment
        /// response page under the API base URL. Null when no unpaid invoice is selected.
        /// </summary>
        public PaymentFormRequest CreatePaymentFormRequestForInvoice(List<InvoiceItem> invoiceItems, GlobalTypes.PaymentGateway paymentGateway)
        {
            // Unpaid invoices are the General rows whose invoice passes
            // ShouldAllowSelectInvoiceForPayment, so headers, null invoices and settled invoices
            // are left out. A null item list gives none, and so the result is null.
            List<ExportedCustomerInvoice> unpaidInvoices = invoiceItems == null ? new List<ExportedCustomerInvoice>()
                : invoiceItems.OfType<InvoiceGeneralItem>().Select(i => i.ExportedCustomerInvoice).Where(ShouldAllowSelectInvoiceForPayment).ToList();
            if (unpaidInvoices.Count == 0)
            {
                return null;
            }

            // Trailing slashes are trimmed, so the request URL ends without one and the response
            // page path is appended to a base without one.
            string apiBaseURL = GetApiBaseURL().TrimEnd('/');
            // The total sums each invoice's amount with VAT, else its adjusted billed total, else
            // zero, then rounds through GetRoundedTwoDecimalDigitalValue. For example, 10.004 with
            // VAT plus a second invoice with only an adjusted total of 5 sums to 15.004 before
            // rounding. The return code is a new GUID in N form, 32 hex digits without hyphens.
            // Invoice numbers are joined by commas without spaces, as in "A1,A2". The stored
            // payment mode is parsed ignoring case; a value that doesn't parse leaves PaymentMode
            // null.
            return new PaymentFormRequest
            {
                TotalPayableAmont = GetRoundedTwoDecimalDigitalValue(unpaidInvoices.Sum(i => i.total_amount_with_vat ?? i.adjusted_billed_total ?? 0)),
                ReturnCode = Guid.NewGuid().ToString("N"),
                RequestUrl = apiBaseURL,
                ReturnUrl = apiBaseURL + ApplicationConstants.PAYMENT_RESPONSE_PAGE_PATH,
                InvoiceNumber = string.Join(",", unpaidInvoices.Select(i => i.document_number)),
                IsInvoicePayment = true,
                PaymentGateway = paymentGateway,
                PaymentMode = Enum.TryParse(_data.GetPaymentModeFromPreference(), true, out GlobalTypes.PaymentMode paymentMode) ? paymentMode : (GlobalTypes.PaymentMode?)null,
                ShipmentMode = null
            };
        }

        /// <summary>
        /// The Stripe details of the form the server gave, completed with the payment form request
        /// </summary>
        public StripeDetails CreateStripeDetailsFromGetStripeFormRes(StripeDetails stripeDetails, PaymentFormRequest paymentFormRequest)
        {
            // A null details object is replaced by an empty one. Otherwise the given object is
            // changed in place and returned, not copied.
            if (stripeDetails == null)
            {
                stripeDetails = new StripeDetails();
            }
            // Without a request, the details come back with nothing filled in.
            if (paymentFormRequest == null)
            {
                return stripeDetails;
            }

            // The server's values win when set: amount above zero, strings non-empty. The request
            // fills only the gaps, and the callback URL falls back to the request's return URL.
            // The invoice flag, gateway and both modes are always taken from the request.
            stripeDetails.Amount = stripeDetails.Amount > 0 ? stripeDetails.Amount : paymentFormRequest.TotalPayableAmont;
            stripeDetails.ReturnCode = !string.IsNullOrEmpty(stripeDetails.ReturnCode) ? stripeDetails.ReturnCode : paymentFormRequest.ReturnCode;
            stripeDetails.RequestUrl = !string.IsNullOrEmpty(stripeDetails.RequestUrl) ? stripeDetails.RequestUrl : paymentFormRequest.RequestUrl;
            stripeDetails.ReturnUrl = !string.IsNullOrEmpty(stripeDetails.ReturnUrl) ? stripeDetails.ReturnUrl : paymentFormRequest.ReturnUrl;
            stripeDetails.CallbackURL = !string.IsNullOrEmpty(stripeDetails.CallbackURL) ? stripeDetails.CallbackURL : paymentFormRequest.ReturnUrl;
            stripeDetails.InvoiceNumber = !string.IsNullOrEmpty(stripeDetails.InvoiceNumber) ? stripeDetails.InvoiceNumber : paymentFormRequest.InvoiceNumber;
            stripeDetails.IsInvoicePayment = paymentFormRequest.IsInvoicePayment;
            stripeDetails.PaymentGateway = paymentFormRequest.PaymentGateway;
            stripeDetails.PaymentMode = paymentFormRequest.PaymentMode;
            stripeDetails.ShipmentMode = paymentFormRequest.ShipmentMode;
            return stripeDetails;
        }

        /// <summary>
        /// The card's token for the charge of a Stripe payment: it names the payment (its transaction id, else its return
        /// code) and carries the card's last four digits, brand and expiry, never the whole number or the CVV
        /// </summary>
        public StripeTokenResponse CreateStripeTokenResponse(StripeDetails stripeDetails, string cardNumber, int expiryMonth, int expiryYear)
        {
            // Only digits are kept, so spaces and dashes in a typed number are dropped. A null
            // number gives empty digits, brand Unknown and an empty last4.
            string digits = new string((cardNumber ?? "").Where(char.IsDigit).ToArray());
            // Prefixes are checked in this order: a leading 4 gives Visa, a leading 5 or any
            // leading 2 gives MasterCard, and 34 or 37 gives American Express. For example,
            // "371..." gives American Express, while any other leading 3 gives Unknown.
            string brand = digits.StartsWith("4") ? "Visa"
                : digits.StartsWith("5") || digits.StartsWith("2") ? "MasterCard"
                : digits.StartsWith("34") || digits.StartsWith("37") ? "American Express"
                : "Unknown";

            // The id is the transaction id, else the return code, and null when the details are
            // null. Created is the current UTC time in Unix seconds. A number shorter than four
            // digits keeps all its digits as last4, so "12" stays "12". The expiry values are
            // passed through as given.
            return new StripeTokenResponse
            {
                id = stripeDetails != null ? (!string.IsNullOrEmpty(stripeDetails.TransactionId) ? stripeDetails.TransactionId : stripeDetails.ReturnCode) : null,
                objectType = "token",
                type = "card",
                created = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                livemode = false,
                used = false,
                card = new Card
                {
                    objectType = "card",
                    brand = brand,
                    funding = "credit",
                    last4 = digits.Length >= 4 ? digits.Substring(digits.Length - 4) : digits,
                    exp_month = expiryMonth,
                    exp_year = expiryYear
                }
            };
        }

        /// <summary>
        /// The PayPal details of the server's top-up answer, completed with the payment form request
        /// </summary>
        public PayPalDTO CreatePayPalDTOFromTopupPayPalRes(TopupPayPalResDTO topupPayPalResDTO, PaymentFormRequest paymentFormRequest)
        {
            // The server's PayPalDTO instance is reused and changed in place. A new one is made
            // only when the answer or its DTO is missing.
            PayPalDTO payPalDTO = topupPayPalResDTO != null && topupPayPalResDTO.PayPalDTO != null ? topupPayPalResDTO.PayPalDTO : new PayPalDTO();
            if (paymentFormRequest == null)
            {
                return payPalDTO;
            }

            // The server's payment request amount wins when it is above zero; otherwise the
            // request total is used. Unlike the Stripe helper, the URLs, invoice number, flag,
            // gateway and modes are replaced from the request unconditionally.
            payPalDTO.TransactionAmount = topupPayPalResDTO != null && topupPayPalResDTO.PaymentRequest != null && topupPayPalResDTO.PaymentRequest.Amount > 0
                ? topupPayPalResDTO.PaymentRequest.Amount : paymentFormRequest.TotalPayableAmont;
            payPalDTO.RequestUrl = paymentFormRequest.RequestUrl;
            payPalDTO.ReturnUrl = paymentFormRequest.ReturnUrl;
            payPalDTO.InvoiceNumber = paymentFormRequest.InvoiceNumber;
            payPalDTO.IsInvoicePayment = paymentFormRequest.IsInvoicePayment;
            payPalDTO.PaymentGateway = paymentFormRequest.PaymentGateway;
            payPalDTO.PaymentMode = paymentFormRequest.PaymentMode;
            payPalDTO.ShipmentMode = paymentFormRequest.ShipmentMode;
            return payPalDTO;
        }

        /// <summary>
        /// The SagePay details of the server's top-up answer, completed with the payment form request; SagePay comes
        /// back to the payment response page of the request's return URL
        /// </summary>
        public SagePayDetails CreateSagePayDetailsFromTopupSagePayRes(TopupSAGEPayResDTO topupSAGEPayResDTO, PaymentFormRequest paymentFormRequest)
        {
            // The server's answer supplies both transaction ids. Amount and return code prefer the
            // server's payment request and fall back to the form request. The amount is 0 when
            // neither has one.
            PaymentRequestDTO paymentRequest = topupSAGEPayResDTO != null ? topupSAGEPayResDTO.PaymentRequest : null;
            string paymentResponsePagePath = ApplicationConstants.PAYMENT_RESPONSE_PAGE_PATH;
            // RedirectPageName is the text after the last slash of the response page path, so
            // "x/y/page" gives "page". A path with no slash is kept whole, since LastIndexOf
            // returns -1 and the substring starts at 0.
            SagePayDetails sagePayDetails = new SagePayDetails
            {
                TransactionId = topupSAGEPayResDTO != null ? topupSAGEPayResDTO.CustomTransactionId : null,
                PaymentGatewayTransactionId = paymentRequest != null ? paymentRequest.PaymentTransactionId : null,
                Amount = paymentRequest != null && paymentRequest.Amount > 0 ? paymentRequest.Amount : (paymentFormRequest != null ? paymentFormRequest.TotalPayableAmont : 0),
                ReturnCode = paymentRequest != null && !string.IsNullOrEmpty(paymentRequest.ReturnCode) ? paymentRequest.ReturnCode : paymentFormRequest?.ReturnCode,
                RedirectPageName = paymentResponsePagePath.Substring(paymentResponsePagePath.LastIndexOf('/') + 1)
            };
            // Without a form request, only the server-derived fields are set.
            if (paymentFormRequest == null)
            {
                return sagePayDetails;
            }

            // Both the callback URL and the return URL come from the request's return URL. The
            // invoice number prefers the server's non-empty one.
            sagePayDetails.CallbackURL = paymentFormRequest.ReturnUrl;
            sagePayDetails.RequestUrl = paymentFormRequest.RequestUrl;
            sagePayDetails.ReturnUrl = paymentFormRequest.ReturnUrl;
            sagePayDetails.InvoiceNumber = paymentRequest != null && !string.IsNullOrEmpty(paymentRequest.InvoiceNumber) ? paymentRequest.InvoiceNumber : paymentFormRequest.InvoiceNumber;
            sagePayDetails.IsInvoicePayment = paymentFormRequest.IsInvoicePayment;
            sagePayDetails.PaymentGateway = paymentFormRequest.PaymentGateway;
            sagePayDetails.PaymentMode = paymentFormRequest.PaymentMode;
            sagePayDetails.ShipmentMode = paymentFormRequest.ShipmentMode;
            return sagePayDetails;
        }

        /// <summary>
        /// The PayPal Payments Standard page of the top-up: the PayPal URL with the form's fields as its query
        /// (the booking cart items when the server gave them, or else the invoice numbers as the item and the amount)
        /// </summary>
        public string CreatePayPalPaymentURL(TopupPayPalResDTO topupPayPalResDTO)
        {
            // With no DTO or no URL, the result is an empty string, not null.
            PayPalDTO payPalDTO = topupPayPalResDTO != null ? topupPayPalResDTO.PayPalDTO : null;
            if (payPalDTO == null || string.IsNullOrEmpty(payPalDTO.URL))
            {
                return "";
            }

            // Amount and invoice number prefer the server's payment request when it gives a
            // positive amount or a non-empty number, and otherwise use the PayPal details.
            decimal amount = topupPayPalResDTO.PaymentRequest != null && topupPayPalResDTO.PaymentRequest.Amount > 0 ? topupPayPalResDTO.PaymentRequest.Amount : payPalDTO.TransactionAmount;
            string invoiceNumber = topupPayPalResDTO.PaymentRequest != null && !string.IsNullOrEmpty(topupPayPalResDTO.PaymentRequest.InvoiceNumber) ? topupPayPalResDTO.PaymentRequest.InvoiceNumber : payPalDTO.InvoiceNumber;

            List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("cmd", payPalDTO.cmd),
                new KeyValuePair<string, string>("business", payPalDTO.business),
                new KeyValuePair<string, string>("currency_code", payPalDTO.currency_code),
                new KeyValuePair<string, string>("return", payPalDTO.@return),
                new KeyValuePair<string, string>("cancel_return", payPalDTO.cancel_return),
                new KeyValuePair<string, string>("notify_url", payPalDTO.notify_url),
                new KeyValuePair<string, string>("no_shipping", payPalDTO.no_shipping),
                new KeyValuePair<string, string>("rm", payPalDTO.rm),
                new KeyValuePair<string, string>("custom", payPalDTO.custom)
            };
            // Without cart items, the invoice numbers become the item name and the amount is
            // formatted with the invariant culture. 12.5 becomes "12.50", with a point in any
            // device culture.
            if (payPalDTO.bookingCartItem == null || payPalDTO.bookingCartItem.Length == 0)
            {
                fields.Add(new KeyValuePair<string, string>("item_name", invoiceNumber));
                fields.Add(new KeyValuePair<string, string>("amount", GetRoundedTwoDecimalDigitalValue(amount).ToString("0.00", CultureInfo.InvariantCulture)));
            }

            // Fields with empty values are left out, and each value is escaped with
            // Uri.EscapeDataString, so "A1,A2" is sent as "A1%2CA2".
            string query = string.Join("&", fields.Where(f => !string.IsNullOrEmpty(f.Value)).Select(f => f.Key + "=" + Uri.EscapeDataString(f.Value)));
            if (payPalDTO.bookingCartItem != null && payPalDTO.bookingCartItem.Length > 0)
            {
                // Cart item text is appended as given, without escaping, after its leading
                // ampersands are stripped so the separator isn't doubled.
                query += "&" + payPalDTO.bookingCartItem.ToString().TrimStart('&');
            }
            // The query is joined with "?", or with "&" when the PayPal URL already carries a
            // query.
            return payPalDTO.URL + (payPalDTO.URL.Contains("?") ? "&" : "?") + query;
        }

        #endregion
    }
}
