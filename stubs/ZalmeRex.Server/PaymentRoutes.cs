// The ZalmeRex server stand-in: the payment gateway routes (Stripe form and charge, PayPal and SagePay top-ups, their
// updates, the payment info) and the gateway pages the app's web views open. Billing is a stand-in: every payment stays
// unpaid. The PayPal page redirects to the app's cancel_return address, the SagePay and card pages to the app's return
// page (/PaymentGateway/PaymentResponse) with Status=NOTAUTHED, and a card charge is declined. Only a test's own call
// makes a payment pay: Store.MarkPaid(transactionId) or Store.ApproveNextPayment(); a paid invoice payment settles its
// invoices (they show Paid), a paid top-up credits the wallet.
using System.Globalization;
using System.Net;
using DortaRen;
using DortaRen.PaymentGateway;
using DortaRen.TopUpCreditSystem;
using DortaRen.TopUpCreditSystem.Response;
using GarroLix.Customer.PaymentGateway;
using Newtonsoft.Json;
using ZalmeRex.Model.Common.GlobalTypes;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.Enums;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Model.PaymentGateway.Request;
using static ZalmeRex.Server.Api;
using PaymentGatewayType = ZalmeRex.Model.Common.GlobalTypes.PaymentGateway;

namespace ZalmeRex.Server
{
    /// <summary>One payment the app started: an invoice payment or a wallet top-up through one gateway.</summary>
    public class Payment
    {
        public int Id { get; set; }
        public string TransactionId { get; set; }
        public string GatewayTransactionId { get; set; }
        public int CustomerId { get; set; }
        public PaymentGatewayType Gateway { get; set; }
        public decimal Amount { get; set; }
        public string ReturnCode { get; set; }
        public string RequestUrl { get; set; }
        /// <summary>Where the SagePay and card pages come back to (the app's payment response page).</summary>
        public string ReturnUrl { get; set; }
        public string PayPalReturn { get; set; }
        public string PayPalCancel { get; set; }
        /// <summary>The invoices paid, comma separated (invoice payments).</summary>
        public string InvoiceNumber { get; set; }
        public bool IsInvoicePayment { get; set; }
        public PaymentMode? PaymentMode { get; set; }
        /// <summary>Pending, Cancelled, Declined or Completed.</summary>
        public string Status { get; set; } = "Pending";
        public bool Paid { get; set; }
        public string ErrorMessage { get; set; }
        public DateTime Created { get; set; }
        public DateTime? Answered { get; set; }

        internal PaymentRequestDTO ToRequestDTO() => new PaymentRequestDTO
        {
            PaymentTransactionId = GatewayTransactionId,
            Amount = Amount,
            Message = Paid ? "Payment completed." : ErrorMessage ?? "Payment " + Status.ToLowerInvariant() + ".",
            ReturnCode = ReturnCode,
            PaymentType = IsInvoicePayment ? SagePaymentType.Invoice : SagePaymentType.Others,
            InvoiceNumber = InvoiceNumber ?? ""
        };
    }

    public partial class Store
    {
        private readonly List<Payment> _payments = new List<Payment>();
        private bool _approveNextPayment;

        /// <summary>Every payment started so far (copies), oldest first.</summary>
        public IReadOnlyList<Payment> Payments
        {
            get
            {
                Api.Gate.Wait();
                try { return _payments.Select(p => JsonConvert.DeserializeObject<Payment>(JsonConvert.SerializeObject(p))).ToList(); }
                finally { Api.Gate.Release(); }
            }
        }

        /// <summary>
        /// Test-only: the payment with this transaction id is paid. Its invoices are settled (Paid) or, for a top-up, the
        /// wallet is credited; the gateway pages, GetPaymentInfo and GetCharge then answer paid. False for an unknown id.
        /// </summary>
        public bool MarkPaid(string transactionId)
        {
            Api.Gate.Wait();
            try
            {
                Payment payment = _payments.FirstOrDefault(p => string.Equals(p.TransactionId, transactionId, StringComparison.OrdinalIgnoreCase));
                if (payment == null)
                    return false;
                CompletePayment(payment);
                return true;
            }
            finally
            {
                Api.Gate.Release();
            }
        }

        /// <summary>Test-only: the next payment the app starts is paid as soon as it is created.</summary>
        public void ApproveNextPayment()
        {
            Api.Gate.Wait();
            try { _approveNextPayment = true; }
            finally { Api.Gate.Release(); }
        }

        internal Payment PaymentByTransaction(int customerId, string transactionId) =>
            _payments.FirstOrDefault(p => p.CustomerId == customerId && string.Equals(p.TransactionId, transactionId?.Trim(), StringComparison.OrdinalIgnoreCase));

        internal Payment PaymentByReturnCode(int customerId, string returnCode) =>
            _payments.LastOrDefault(p => p.CustomerId == customerId && string.Equals(p.ReturnCode, returnCode?.Trim(), StringComparison.Ordinal));

        /// <summary>Any payment by its transaction id (the gateway pages, which carry no session).</summary>
        internal Payment PaymentByTransaction(string transactionId) =>
            _payments.FirstOrDefault(p => string.Equals(p.TransactionId, transactionId?.Trim(), StringComparison.OrdinalIgnoreCase));

        internal Payment LastPendingPayment(int customerId, PaymentGatewayType gateway) =>
            _payments.LastOrDefault(p => p.CustomerId == customerId && p.Gateway == gateway && !p.Paid && p.Status == "Pending");

        internal Payment NewPayment(Payment payment)
        {
            payment.Id = _payments.Count + 1;
            payment.TransactionId = "TRX" + (100000 + payment.Id).ToString(CultureInfo.InvariantCulture);
            payment.Created = DateTime.Now;
            _payments.Add(payment);
            if (_approveNextPayment)
            {
                _approveNextPayment = false;
                CompletePayment(payment);
            }
            return payment;
        }

        /// <summary>Marks the payment paid and applies it once: its invoices are settled, or the wallet is topped up.</summary>
        internal void CompletePayment(Payment payment)
        {
            if (payment.Paid)
                return;
            payment.Paid = true;
            payment.Status = "Completed";
            payment.ErrorMessage = null;
            payment.Answered = DateTime.Now;
            Account account = Data.Accounts.FirstOrDefault(a => a.Id == payment.CustomerId);
            if (payment.IsInvoicePayment)
            {
                foreach (string number in (payment.InvoiceNumber ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                {
                    Invoice invoice = Data.Invoices.FirstOrDefault(i => i.customer_id == payment.CustomerId && string.Equals(i.document_number, number, StringComparison.OrdinalIgnoreCase));
                    if (invoice != null && !invoice.settlement_date.HasValue)
                        invoice.settlement_date = payment.Answered;
                }
            }
            else if (account != null)
            {
                AddWalletEntry(account, payment.Amount, credit: true, "TOPUP", "Top up", payment.Gateway.ToString(), PaymentRoutes.GatewayName(payment.Gateway));
            }
        }

        /// <summary>A payment the gateway did not take: it stays unpaid with the reason.</summary>
        internal static void RefusePayment(Payment payment, string status, string reason)
        {
            if (payment.Paid)
                return;
            payment.Status = status;
            payment.ErrorMessage = reason;
            payment.Answered = DateTime.Now;
        }
    }

    public static class PaymentRoutes
    {
        private const string ResponsePage = "/PaymentGateway/PaymentResponse";
        private const decimal MaxTopUp = 10000m;
        private const string StripePublishKey = "pk_test_zalmerex_standin";
        private const string PayPalBusiness = "payments@zalmerex.example";

        public static void Map(WebApplication app, Store store)
        {
            // GetStripeFormApiCall: body PaymentFormRequest; starts a card payment.
            Api.Map(app, store, "POST", "/PaymentGateway/GetStripeForm", async c =>
            {
                Payment payment = Start(c, await c.Body<PaymentFormRequest>(), PaymentGatewayType.STRIPE, out string problem);
                if (payment == null)
                    return Fail<StripeDetails>(ResponseStatusEnum.ERROR, problem);
                return Ok(StripeDetailsOf(c, payment));
            });

            // UpdateStripeApiCall: body StripeDetails; the app's details of the card payment (its return address) are kept.
            Api.Map(app, store, "POST", "/PaymentGateway/UpdateStripe", async c =>
            {
                var details = await c.Body<StripeDetails>();
                Payment payment = details == null ? null : c.Store.PaymentByTransaction(c.Account.Id, details.TransactionId)
                    ?? c.Store.PaymentByReturnCode(c.Account.Id, details.ReturnCode);
                if (payment == null || payment.Gateway != PaymentGatewayType.STRIPE)
                    return Fail<bool?>(ResponseStatusEnum.NO_RECORD_FOUND, "No card payment matches these details.", false);
                if (details.Amount > 0 && details.Amount != payment.Amount)
                    return Fail<bool?>(ResponseStatusEnum.ERROR, "The amount differs from the payment's " + Money(c, payment.Amount) + ".", false);
                payment.ReturnUrl = ReturnAddress(c, details.ReturnUrl ?? details.CallbackURL, payment.ReturnUrl);
                return Ok<bool?>(true);
            });

            // GetChargeApiCall: body StripeTokenResponse (the card's token). The token's id names the payment (its transaction id
            // or return code); otherwise the account's last pending card payment. The charge is declined unless the payment was paid.
            Api.Map(app, store, "POST", "/PaymentGateway/GetCharge", async c =>
            {
                var token = await c.Body<StripeTokenResponse>();
                if (token == null || token.card == null || string.IsNullOrWhiteSpace(token.card.last4))
                    return Fail<StripeGetChargeResDTO>(ResponseStatusEnum.ERROR, "No card was sent.");
                Payment payment = c.Store.PaymentByTransaction(c.Account.Id, token.id) ?? c.Store.PaymentByReturnCode(c.Account.Id, token.id)
                    ?? c.Store.LastPendingPayment(c.Account.Id, PaymentGatewayType.STRIPE);
                if (payment == null)
                    return Fail<StripeGetChargeResDTO>(ResponseStatusEnum.NO_RECORD_FOUND, "There is no card payment to charge.");
                DateTime now = DateTime.Now;
                string problem = token.card.exp_year < now.Year || (token.card.exp_year == now.Year && token.card.exp_month < now.Month) || token.card.exp_month is < 1 or > 12
                    ? "Your card has expired." : null;
                if (!payment.Paid)
                    Store.RefusePayment(payment, "Declined", problem ?? "Your card was declined.");
                var charge = new GetChargeResponse
                {
                    ReturnCode = payment.ReturnCode,
                    ErrorMessage = payment.Paid ? null : payment.ErrorMessage,
                    PaymentInformation = payment.Paid ? $"{Money(c, payment.Amount)} paid by card ending {token.card.last4} ({payment.TransactionId})" : null,
                    RedirectPageUrl = Back(payment, payment.Paid)
                };
                var answer = new StripeGetChargeResDTO { ChargeResponse = charge };
                return payment.Paid ? Ok(answer, "Payment completed.") : Fail(ResponseStatusEnum.ERROR, charge.ErrorMessage, answer);
            });

            // TopupPayPalApiCall: body PaymentFormRequest; starts a PayPal payment: the PayPal page's address and its fields.
            Api.Map(app, store, "POST", "/PaymentGateway/TopupPayPal", async c =>
            {
                Payment payment = Start(c, await c.Body<PaymentFormRequest>(), PaymentGatewayType.PAYPAL, out string problem);
                if (payment == null)
                    return Fail<TopupPayPalResDTO>(ResponseStatusEnum.ERROR, problem);
                return Ok(new TopupPayPalResDTO
                {
                    PaymentMethodUsed = "PayPal",
                    PaymentRequest = payment.ToRequestDTO(),
                    PayPalDTO = new PayPalDTO
                    {
                        URL = c.BaseUrl + "/PaymentGateway/PayPal",
                        @return = payment.PayPalReturn,
                        cancel_return = payment.PayPalCancel,
                        notify_url = c.BaseUrl + "/PaymentGateway/PayPalNotify",
                        currency_code = CurrencyCode(c.Account),
                        business = PayPalBusiness,
                        cmd = "_xclick",
                        no_shipping = "1",
                        rm = "2",
                        custom = payment.TransactionId + "|" + payment.ReturnCode,
                        TransactionAmount = payment.Amount,
                        RequestUrl = payment.RequestUrl,
                        ReturnUrl = payment.ReturnUrl,
                        InvoiceNumber = payment.InvoiceNumber,
                        IsInvoicePayment = payment.IsInvoicePayment,
                        PaymentGateway = PaymentGatewayType.PAYPAL,
                        PaymentMode = payment.PaymentMode
                    }
                });
            });

            // UpdatePayPalApiCall: body PayPalDTO; custom ("transaction id|return code") names the payment.
            Api.Map(app, store, "POST", "/PaymentGateway/UpdatePayPal", async c =>
            {
                var details = await c.Body<PayPalDTO>();
                string transactionId = details?.custom?.Split('|')[0];
                Payment payment = c.Store.PaymentByTransaction(c.Account.Id, transactionId);
                if (payment == null || payment.Gateway != PaymentGatewayType.PAYPAL)
                    return Fail<bool?>(ResponseStatusEnum.NO_RECORD_FOUND, "No PayPal payment matches these details.", false);
                if (details.TransactionAmount > 0 && details.TransactionAmount != payment.Amount)
                    return Fail<bool?>(ResponseStatusEnum.ERROR, "The amount differs from the payment's " + Money(c, payment.Amount) + ".", false);
                payment.ReturnUrl = ReturnAddress(c, details.ReturnUrl, payment.ReturnUrl);
                return Ok<bool?>(true);
            });

            // TopupSAGEPayApiCall: body PaymentFormRequest; starts a SagePay payment: NextUrl is its payment page.
            Api.Map(app, store, "POST", "/PaymentGateway/TopupSAGEPay", async c =>
            {
                Payment payment = Start(c, await c.Body<PaymentFormRequest>(), PaymentGatewayType.SAGEPAY, out string problem);
                if (payment == null)
                    return Fail<TopupSAGEPayResDTO>(ResponseStatusEnum.ERROR, problem);
                return Ok(new TopupSAGEPayResDTO
                {
                    PaymentMethodUsed = "SagePay",
                    CustomTransactionId = payment.TransactionId,
                    PaymentRequest = payment.ToRequestDTO(),
                    NextUrl = $"{c.BaseUrl}/PaymentGateway/SagePay?trxId={payment.TransactionId}&code={payment.ReturnCode}",
                    StrStatus = "OK"
                });
            });

            // UpdateSagePayApiCall: body SagePayDetails; TransactionId names the payment; its return address is kept.
            Api.Map(app, store, "POST", "/PaymentGateway/UpdateSagePay", async c =>
            {
                var details = await c.Body<SagePayDetails>();
                Payment payment = details == null ? null : c.Store.PaymentByTransaction(c.Account.Id, details.TransactionId);
                if (payment == null || payment.Gateway != PaymentGatewayType.SAGEPAY)
                    return Fail<bool?>(ResponseStatusEnum.NO_RECORD_FOUND, "No SagePay payment matches these details.", false);
                if (details.Amount > 0 && details.Amount != payment.Amount)
                    return Fail<bool?>(ResponseStatusEnum.ERROR, "The amount differs from the payment's " + Money(c, payment.Amount) + ".", false);
                payment.ReturnUrl = ReturnAddress(c, details.ReturnUrl ?? details.CallbackURL, payment.ReturnUrl);
                return Ok<bool?>(true);
            });

            // GetPaymentInfo: ?trxId=; the payment as the gateway sees it (PaymentStatus Pending, Cancelled, Declined or Completed).
            Api.Map(app, store, "GET", "/PaymentGateway/GetPaymentInfo", c =>
            {
                Payment p = c.Store.PaymentByTransaction(c.Account.Id, c.Query("trxId"));
                if (p == null)
                    return Fail<PaymentGatewayRequestResponse>(ResponseStatusEnum.NO_RECORD_FOUND, "No payment " + c.Query("trxId") + " was found for this account.");
                return Ok(new PaymentGatewayRequestResponse
                {
                    Id = p.Id,
                    GatewayId = (int)p.Gateway,
                    GatewayTypeId = p.IsInvoicePayment ? 2 : 1,
                    CustomerId = p.CustomerId,
                    CustomTransactionId = p.TransactionId,
                    TransactionAmount = p.Amount,
                    RequestUrl = p.RequestUrl,
                    Request = $"{GatewayName(p.Gateway)} {Money(c, p.Amount)} for {(p.IsInvoicePayment ? "invoices " + p.InvoiceNumber : "a wallet top-up")}",
                    RequestDatetime = p.Created,
                    PaymentModeId = (int?)p.PaymentMode,
                    PaymentGatewayTransactionId = p.GatewayTransactionId,
                    PaymentStatus = p.Status,
                    Response = p.Paid ? "Payment completed." : p.ErrorMessage,
                    ResponseDatetime = p.Answered,
                    ReturnUrl = p.ReturnUrl,
                    InvoiceNumber = p.InvoiceNumber,
                    IsInvoicePayment = p.IsInvoicePayment,
                    IsSuccess = p.Paid,
                    ErrorMessage = p.Paid ? null : p.ErrorMessage
                });
            });

            // ---- The gateway pages (the app's web views; no session token) ----

            // The PayPal page: ?custom=transaction id|return code plus the form's fields. Paid: back to `return`; else the
            // payment is cancelled and the page goes to `cancel_return` (PayPalPaymentFragment watches both).
            Api.Map(app, store, "GET", "/PaymentGateway/PayPal", c =>
            {
                string[] custom = c.Query("custom").Split('|');
                Payment payment = c.Store.PaymentByTransaction(custom[0]);
                if (payment == null || payment.Gateway != PaymentGatewayType.PAYPAL || custom.Length < 2 || custom[1] != payment.ReturnCode)
                    return Page(HttpStatusCode.NotFound, "PayPal", "This payment request is not known.");
                if (!payment.Paid)
                    Store.RefusePayment(payment, "Cancelled", "The PayPal payment was not completed.");
                // The form's rm value of 2 asks PayPal to POST the payment variables to the return
                // address. This page instead sends a plain GET redirect that carries only the
                // trxId already in the address.
                return Results.Redirect(payment.Paid ? payment.PayPalReturn : payment.PayPalCancel);
            }, auth: false);

            Api.Map(app, store, "GET", "/PaymentGateway/PayPalReturn", c => Outcome(c.Store.PaymentByTransaction(c.Query("trxId"))), auth: false);
            Api.Map(app, store, "GET", "/PaymentGateway/PayPalCancel", c => Outcome(c.Store.PaymentByTransaction(c.Query("trxId"))), auth: false);
            // PayPal's instant payment notification address: nothing is ever notified by the stand-in; it answers like PayPal's listener.
            Api.Map(app, store, "POST", "/PaymentGateway/PayPalNotify", c => Results.Ok(), auth: false);

            // The SagePay page: ?trxId= &code=; back to the app's return page with Status=OK when paid, else NOTAUTHED.
            Api.Map(app, store, "GET", "/PaymentGateway/SagePay", c => Gateway(c, PaymentGatewayType.SAGEPAY, "The payment was not authorised by your bank."), auth: false);

            // The card page (StripeDetails.RequestUrl): ?trxId= &code=; the same as SagePay's: declined unless paid.
            Api.Map(app, store, "GET", "/PaymentGateway/Card", c => Gateway(c, PaymentGatewayType.STRIPE, "Your card was declined."), auth: false);

            // The app's return page (ApplicationConstants.PAYMENT_RESPONSE_PAGE_PATH): shows the Status and StatusDetail it is given.
            Api.Map(app, store, "GET", ResponsePage, c =>
            {
                string status = c.Query("Status");
                Payment payment = c.Store.PaymentByTransaction(c.Query("trxId"));
                string detail = c.Query("StatusDetail");
                return Page(HttpStatusCode.OK, "Payment " + (status.Length > 0 ? status : "response"),
                    (detail.Length > 0 ? detail : "No payment status was given.") + (payment != null ? " (" + payment.TransactionId + ")" : ""));
            }, auth: false);
        }

        public static string GatewayName(PaymentGatewayType gateway) => gateway switch
        {
            PaymentGatewayType.PAYPAL => "PayPal",
            PaymentGatewayType.SAGEPAY => "SagePay",
            _ => "Card"
        };

        /// <summary>Checks the payment form and keeps a new payment: the invoices named must be the account's and unpaid, and the amount theirs; a top-up is 0.01 to 10,000.</summary>
        private static Payment Start(Call c, PaymentFormRequest form, PaymentGatewayType gateway, out string problem)
        {
            problem = null;
            if (form == null)
            {
                problem = "No payment form was sent.";
                return null;
            }
            decimal amount = Math.Round(form.TotalPayableAmont, 2, MidpointRounding.AwayFromZero);
            string invoiceNumbers = null;
            if (form.IsInvoicePayment)
            {
                List<string> numbers = (form.InvoiceNumber ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
                if (numbers.Count == 0)
                {
                    problem = "No invoice was chosen to pay.";
                    return null;
                }
                List<Invoice> mine = InvoiceRoutes.Mine(c).ToList();
                var invoices = new List<Invoice>();
                foreach (string number in numbers)
                {
                    Invoice invoice = mine.FirstOrDefault(i => string.Equals(i.document_number, number, StringComparison.OrdinalIgnoreCase));
                    if (invoice == null)
                    {
                        problem = "No invoice " + number + " was found for this account.";
                        return null;
                    }
                    if (invoice.settlement_date.HasValue)
                    {
                        problem = "Invoice " + number + " is already paid.";
                        return null;
                    }
                    invoices.Add(invoice);
                }
                decimal due = invoices.Sum(i => i.total_amount_with_vat ?? 0);
                if (amount != due)
                {
                    problem = "The amount " + Money(c, amount) + " is not the invoices' total " + Money(c, due) + ".";
                    return null;
                }
                invoiceNumbers = string.Join(",", invoices.Select(i => i.document_number));
            }
            else if (amount <= 0 || amount > MaxTopUp)
            {
                problem = "A top-up must be between " + Money(c, 0.01m) + " and " + Money(c, MaxTopUp) + ".";
                return null;
            }

            var payment = new Payment
            {
                CustomerId = c.Account.Id,
                Gateway = gateway,
                Amount = amount,
                ReturnCode = string.IsNullOrWhiteSpace(form.ReturnCode) ? Guid.NewGuid().ToString("N") : form.ReturnCode.Trim(),
                RequestUrl = form.RequestUrl,
                InvoiceNumber = invoiceNumbers,
                IsInvoicePayment = form.IsInvoicePayment,
                PaymentMode = form.PaymentMode,
                GatewayTransactionId = gateway switch
                {
                    PaymentGatewayType.PAYPAL => "PAYID-" + Guid.NewGuid().ToString("N").Substring(0, 17).ToUpperInvariant(),
                    PaymentGatewayType.SAGEPAY => "{" + Guid.NewGuid().ToString().ToUpperInvariant() + "}",
                    _ => "ch_" + Guid.NewGuid().ToString("N").Substring(0, 24)
                }
            };
            payment.ReturnUrl = ReturnAddress(c, form.ReturnUrl, null);
            c.Store.NewPayment(payment);
            payment.PayPalReturn = $"{c.BaseUrl}/PaymentGateway/PayPalReturn?trxId={payment.TransactionId}";
            payment.PayPalCancel = $"{c.BaseUrl}/PaymentGateway/PayPalCancel?trxId={payment.TransactionId}";
            return payment;
        }

        private static StripeDetails StripeDetailsOf(Call c, Payment payment) => new StripeDetails
        {
            Amount = payment.Amount,
            ReturnCode = payment.ReturnCode,
            StripePublishKey = StripePublishKey,
            CallbackURL = payment.ReturnUrl,
            RedirectPageName = ResponsePage.Substring(ResponsePage.LastIndexOf('/') + 1),
            TransactionId = payment.TransactionId,
            RequestUrl = $"{c.BaseUrl}/PaymentGateway/Card?trxId={payment.TransactionId}&code={payment.ReturnCode}",
            ReturnUrl = payment.ReturnUrl,
            InvoiceNumber = payment.InvoiceNumber,
            IsInvoicePayment = payment.IsInvoicePayment,
            PaymentGateway = PaymentGatewayType.STRIPE,
            PaymentMode = payment.PaymentMode
        };

        /// <summary>A SagePay or card page: paid, back with Status=OK; else the payment is refused and back with NOTAUTHED.</summary>
        private static object Gateway(Call c, PaymentGatewayType gateway, string refusal)
        {
            Payment payment = c.Store.PaymentByTransaction(c.Query("trxId"));
            if (payment == null || payment.Gateway != gateway || c.Query("code") != payment.ReturnCode)
                return Page(HttpStatusCode.NotFound, GatewayName(gateway), "This payment request is not known.");
            if (!payment.Paid)
                Store.RefusePayment(payment, "Declined", refusal);
            return Results.Redirect(Back(payment, payment.Paid));
        }

        /// <summary>The app's return page with SagePay's Status and StatusDetail.</summary>
        private static string Back(Payment payment, bool paid)
        {
            // Sage Pay's Form integration returns Status and StatusDetail inside one encrypted
            // crypt field. Here they are written in clear in the query string.
            string status = paid ? "OK" : "NOTAUTHED";
            string detail = paid ? "0000 : The Authorisation was Successful." : payment.ErrorMessage ?? "The payment was not completed.";
            string separator = payment.ReturnUrl.Contains('?') ? "&" : "?";
            return $"{payment.ReturnUrl}{separator}Status={status}&StatusDetail={Uri.EscapeDataString(detail)}&trxId={payment.TransactionId}";
        }

        private static object Outcome(Payment payment) => payment == null
            ? Page(HttpStatusCode.NotFound, "PayPal", "This payment request is not known.")
            : Page(HttpStatusCode.OK, "PayPal", payment.Paid ? "Payment completed." : "Payment " + payment.Status.ToLowerInvariant() + ": " + payment.ErrorMessage);

        /// <summary>The address the pages come back to: the app's, when it is an http(s) address; else this server's return page.</summary>
        private static string ReturnAddress(Call c, string asked, string current)
        {
            if (Uri.TryCreate(asked, UriKind.Absolute, out Uri uri) && (uri.Scheme == "http" || uri.Scheme == "https"))
                return asked;
            return current ?? c.BaseUrl + ResponsePage;
        }

        private static IResult Page(HttpStatusCode status, string title, string text) =>
            Results.Content($"<html><head><title>{WebUtility.HtmlEncode(title)}</title></head><body><h1>{WebUtility.HtmlEncode(title)}</h1><p>{WebUtility.HtmlEncode(text)}</p></body></html>",
                "text/html", System.Text.Encoding.UTF8, (int)status);

        private static string CurrencyCode(Account account) => account.Currency switch
        {
            "€" => "EUR",
            "$" => "USD",
            _ => "GBP"
        };

        internal static string Money(Call c, decimal amount) =>
            (c.Account?.Currency ?? "£") + amount.ToString("0.00", CultureInfo.InvariantCulture);
    }
}
