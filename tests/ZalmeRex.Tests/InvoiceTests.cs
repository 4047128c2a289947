/*
 * Covers invoices under More: the list by status with date and number filters, viewing the
 * document, an invoice's shipments, the rules for raising a query on one, and paying by card or
 * through the other gateways. The UI tests start from OpenInvoices, which hands back a logged-in
 * session already on the invoice list, and they assert on screen text and on the server's payment
 * records. The last three tests call InvoiceViewModel and BaseViewModel directly. They pin down
 * the query time window, how a payment form is built from selected invoices, and how the payment
 * return page's URL is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarroLix.Invoice;
using Xunit;
using ZalmeRex.Constants;
using ZalmeRex.Data;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.DBTables;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Model.Utility;
using ZalmeRex.Resources;
using ZalmeRex.ViewModels;
using PaymentGateway = ZalmeRex.Model.Common.GlobalTypes.PaymentGateway;

namespace ZalmeRex.Tests
{
    /// <summary>More, Invoices: the list and its filters, the document, an invoice's shipments and queries, paying</summary>
    public class InvoiceTests
    {
        // The seed's invoices of demo: INV-9001 (60 days old, paid), INV-9002 (40 days, late), INV-9003 (10 days, due)
        private static AppSession OpenInvoices()
        {
            // The session is returned undisposed, so each caller owns it and wraps it in using.
            var app = new AppSession();
            app.LogIn();
            app.Do("tap startShippingtBtn", "tap moreTab", "tap Invoices");
            return app;
        }

        /// <summary>
        /// Formats the day a given number of days before today as yyyy-MM-dd for the date picker. A
        /// negative argument gives a future day, so Day(-1) is tomorrow.
        /// </summary>
        private static string Day(int daysAgo) => DateTime.Today.AddDays(-daysAgo).ToString("yyyy-MM-dd");

        [Fact]
        public void ListShowsEachStatusAndNarrowsByDatesAndNumber()
        {
            using var app = OpenInvoices();
            Assert.Contains("\"INV-9002\"", app.Screen);
            // The status buttons switch lists. The due list drops the late INV-9002, and the paid
            // list shows INV-9001 with Pay disabled.
            Assert.Contains("\"INV-9003\"", app.Do("tap dueBtnLabelTV"));
            Assert.DoesNotContain("INV-9002", app.Screen);
            Assert.Contains("\"INV-9001\"", app.Do("tap paidBtnLabelTV"));
            Assert.Contains("payBtn Button \"Pay\" (disabled)", app.Screen);

            // A from date of tomorrow is expected to be refused as later than the to date.
            app.Do("tap dueBtnLabelTV", "tap filterImgTV", "tap fromDateTV", "type DatePicker " + Day(-1), "tap OK", "tap filterBtn");
            Assert.Contains("The from date cannot be later than the to date.", app.Screen);

            // A from date 5 days ago excludes INV-9003, which is 10 days old, leaving no rows.
            // Moving the from date to 15 days ago brings it back.
            app.Do("tap OK", "tap fromDateTV", "type DatePicker " + Day(5), "tap OK", "tap filterBtn");
            Assert.Contains("invoiceRV RecyclerView (0 items)", app.Screen);

            app.Do("tap filterImgTV", "tap fromDateTV", "type DatePicker " + Day(15), "tap OK", "tap filterBtn");
            Assert.Contains("\"INV-9003\"", app.Screen);
            // Searching INV-9001 while the due list is shown finds nothing, because that invoice
            // is paid.
            Assert.Contains("invoiceRV RecyclerView (0 items)", app.Do("type searchET INV-9001", "enter searchET"));
        }

        [Fact]
        public void ViewInvoiceDownloadsTheDocumentAndOpensIt()
        {
            using var app = OpenInvoices();
            // Swiping row 1, INV-9002, exposes its actions, and the view action downloads the
            // document.
            app.Do("swipe invoiceRV 1", "tap viewInvoiceActionViewContainer#1");

            string opened = app.Phone.Log.Last(l => l.Contains("open in other app"));
            Assert.Contains("INV-9002.pdf (application/pdf)", opened);
            // The saved file's path is cut from the log line, from its first slash up to the next
            // space. The file is then read to check that it begins like a PDF.
            string path = opened.Substring(opened.IndexOf("/", StringComparison.Ordinal)).Split(' ')[0];
            Assert.StartsWith("%PDF", File.ReadAllText(path));
        }

        [Fact]
        public void ShipmentsOfAnInvoiceListAndAQueryOpensTheTicketTypesWithinFourteenDaysOncePerConsignment()
        {
            using var app = OpenInvoices();
            app.Do("tap INV-9002");
            Assert.Contains("toolbarTitleTV TextView \"INV-9002\"", app.Screen);
            Assert.Contains("fragment_invoice_shipments_recyclerview RecyclerView (2 items)", app.Screen);
            Assert.Contains("\"DHL  |  London, GB - Brussels, BE  |  Pieces:1\"", app.Screen);

            // The seed's invoice query on this DHL shipment is open
            app.Do("swipe fragment_invoice_shipments_recyclerview 0", "tap invoiceQueryActionViewContainer#0");
            // Because that query is still open, a second one for the same consignment is refused.
            Assert.Contains(ZalmeRexStringResource.AlertTicketExistWithSameConsignment, app.Screen);

            // INV-9001 is 60 days old, well past the 14-day window, so its query is refused with
            // the time message.
            app.Do("tap OK", "back", "tap paidBtnLabelTV", "tap INV-9001", "swipe fragment_invoice_shipments_recyclerview 0", "tap invoiceQueryActionViewContainer#0");
            Assert.Contains(ZalmeRexStringResource.InvoiceQueryTimeValidationMsg, app.Screen);

            // INV-9003 is 10 days old with no open query, so a ticket form opens for the shipment,
            // with Residential surcharge as the ticket type.
            app.Do("tap OK", "back", "tap dueBtnLabelTV", "tap INV-9003", "swipe fragment_invoice_shipments_recyclerview 0", "tap invoiceQueryActionViewContainer#0");
            Assert.Contains("toolbarTitleTV TextView \"15501234567891\"", app.Screen);
            Assert.Contains("ticketTypeSpinner Spinner \"Residential surcharge\"", app.Screen);
        }

        [Fact]
        public void CardIsCheckedThenDeclinedAndOnceBillingTakesItTheInvoiceIsPaid()
        {
            using var app = OpenInvoices();
            // Ticking row 1 selects an invoice and turns Pay into Continue. Payment option 0 then
            // leads to the card form for £53.04, which is INV-9002's amount.
            app.Do("tap payBtn", "tap rightTickImgTV#1");
            Assert.Contains("payBtn Button \"Continue\"", app.Screen);
            app.Do("tap payBtn", "tap paymentOptionsRV 0", "tap proceedBtn");
            Assert.Contains("cardAmountTV TextView \"£53.04\"", app.Screen);

            // A card expiring in a past year is refused before payment. A year two years ahead
            // passes that check, but this attempt is expected to be declined.
            app.Do("type cardNumberET 4242 4242 4242 4242", "type cardExpiryMonthET 01", "type cardExpiryYearET 2020", "type cardCvvET 123", "tap cardPayBtn");
            Assert.Contains("Expiry date is not valid", app.Screen);

            app.Do("tap OK", "type cardExpiryYearET " + (DateTime.Today.Year + 2), "tap cardPayBtn");
            Assert.Contains("\"Your card was declined.\"", app.Screen);

            app.Do("tap OK", "swipe invoiceRV 1", "tap payNowActionViewContainer#1", "tap paymentOptionsRV 0", "tap proceedBtn");
            // The test marks the latest payment record as paid in the store through its
            // transaction id, and asserts that the id was found. The next card attempt then
            // completes.
            Assert.True(app.Server.Store.MarkPaid(app.Server.Store.Payments.Last().TransactionId));
            app.Do("type cardNumberET 4242 4242 4242 4242", "type cardExpiryMonthET 12", "type cardExpiryYearET " + (DateTime.Today.Year + 2), "type cardCvvET 123", "tap cardPayBtn");
            Assert.Contains("\"Payment completed.\"", app.Screen);

            // After OK the due list is empty, and INV-9002 now appears among the paid invoices.
            Assert.Contains("invoiceRV RecyclerView (0 items)", app.Do("tap OK"));
            Assert.Contains("\"INV-9002\"", app.Do("tap paidBtnLabelTV"));
        }

        [Fact]
        public void PayPalAndSagePayReachTheirPagesAndComeBackUnpaid()
        {
            using var app = OpenInvoices();
            // Payment options 1 and 2 lead to the two redirecting gateways. The first comes back
            // cancelled by the user and the second comes back refused by the bank, so INV-9002
            // stays due.
            app.Do("swipe invoiceRV 1", "tap payNowActionViewContainer#1", "tap paymentOptionsRV 1", "tap proceedBtn");
            Assert.Contains(ZalmeRexStringResource.TransactionCanceledByUser, app.Screen);

            app.Do("tap OK", "swipe invoiceRV 1", "tap payNowActionViewContainer#1", "tap paymentOptionsRV 2", "tap proceedBtn");
            Assert.Contains("\"The payment was not authorised by your bank.\"", app.Screen);
            Assert.Contains("\"INV-9002\"", app.Do("tap OK"));

            // The store keeps one payment record per attempt, in order, and both records name
            // INV-9002 at 53.04.
            var payments = app.Server.Store.Payments;
            Assert.Equal(new[] { "Cancelled", "Declined" }, payments.Select(p => p.Status));
            Assert.All(payments, p => Assert.Equal(("INV-9002", 53.04m), (p.InvoiceNumber, p.Amount)));
        }

        [Fact]
        public void AQueryIsAllowedForFourteenDaysAfterTheInvoicePlusTheExtendedTime()
        {
            // The shipment's CurrentDate is the reference time for the query window, and a
            // TrackingId is set so that only the invoice date decides.
            var viewModel = new InvoiceViewModel(new ZalmeRexDataImplementation());
            DateTime now = DateTime.Now;
            var shipment = new InvoiceTrackingDetails { TrackingId = 5006, CurrentDate = now };
            var extended = new InvoiceLoadInitialDataResDTO { InvoicePaymentResponse = new InvoicePaymentResponse { ExtendedQueryTime = 5 } };

            // 13.9 days is allowed with an empty message. Exactly 14 days is refused with the time
            // message, so the window is strictly less than 14 days.
            Assert.True(viewModel.ShouldAllowInvoiceQuery(new ExportedCustomerInvoice { invoice_date = now.AddDays(-13.9) }, shipment, null, out string message));
            Assert.Equal("", message);
            Assert.False(viewModel.ShouldAllowInvoiceQuery(new ExportedCustomerInvoice { invoice_date = now.AddDays(-14) }, shipment, null, out message));
            Assert.Equal(ZalmeRexStringResource.InvoiceQueryTimeValidationMsg, message);
            // ExtendedQueryTime 5 widens the window, so 18 days passes, consistent with a limit of
            // 14 plus 5.
            Assert.True(viewModel.ShouldAllowInvoiceQuery(new ExportedCustomerInvoice { invoice_date = now.AddDays(-18) }, shipment, extended, out _));
            // A shipment without a TrackingId is refused even on the invoice day, with an empty
            // message rather than the time message.
            Assert.False(viewModel.ShouldAllowInvoiceQuery(new ExportedCustomerInvoice { invoice_date = now }, new InvoiceTrackingDetails { CurrentDate = now }, null, out message));
            Assert.Equal("", message);
        }

        [Fact]
        public void APaymentFormTotalsTheSelectedUnpaidInvoicesWithVat()
        {
            // This test stores a base URL, so it gets its own device directory rather than sharing
            // one.
            Environment.SetEnvironmentVariable("ZALMEREX_DEVICE_DATA", Directory.CreateTempSubdirectory("zalmerex-device").FullName);
            var data = new ZalmeRexDataImplementation();
            data.SetBaseUrlInPreference("http://127.0.0.1:5999/");
            var viewModel = new InvoiceViewModel(data);
            // Builds an invoice row. A settlement date means paid, and null means unpaid.
            InvoiceItem Invoice(string number, decimal total, bool paid) => new InvoiceGeneralItem
            {
                ExportedCustomerInvoice = new ExportedCustomerInvoice { document_number = number, total_amount_with_vat = total, settlement_date = paid ? DateTime.Today : (DateTime?)null }
            };
            // A group heading, two unpaid invoices and one paid invoice. Only the unpaid numbers
            // are expected to be joined with commas, and their totals summed: 10.10 + 2.50 =
            // 12.60.
            var items = new List<InvoiceItem> { new InvoiceGroupItem(), Invoice("INV-1", 10.10m, false), Invoice("INV-2", 99m, true), Invoice("INV-3", 2.5m, false) };

            var form = viewModel.CreatePaymentFormRequestForInvoice(items, PaymentGateway.PAYPAL);
            Assert.Equal(("INV-1,INV-3", 12.60m, true, PaymentGateway.PAYPAL), (form.InvoiceNumber, form.TotalPayableAmont, form.IsInvoicePayment, form.PaymentGateway));
            // The trailing slash of the stored base URL is dropped before the response page path
            // is appended.
            Assert.Equal("http://127.0.0.1:5999" + ApplicationConstants.PAYMENT_RESPONSE_PAGE_PATH, form.ReturnUrl);
            // Two forms built from the same items must carry different return codes.
            Assert.NotEqual(form.ReturnCode, viewModel.CreatePaymentFormRequestForInvoice(items, PaymentGateway.PAYPAL).ReturnCode);
            // With only the heading and the paid invoice selected nothing is payable, so no form
            // is built.
            Assert.Null(viewModel.CreatePaymentFormRequestForInvoice(new List<InvoiceItem> { items[0], items[2] }, PaymentGateway.STRIPE));
        }

        [Fact]
        public void TheSagePayReturnPageTellsPaidCancelledOrRefused()
        {
            Environment.SetEnvironmentVariable("ZALMEREX_DEVICE_DATA", Directory.CreateTempSubdirectory("zalmerex-device").FullName);
            var viewModel = new BaseViewModel(new ZalmeRexDataImplementation());
            string page = "http://127.0.0.1:5999" + ApplicationConstants.PAYMENT_RESPONSE_PAGE_PATH;

            // A URL that is not the payment response page gives null rather than an outcome.
            Assert.Null(viewModel.ParseSagePayPaytmentURL("http://127.0.0.1:5999/PaymentGateway/SagePay?Status=OK", 5m));
            // Status=OK counts as paid, and the 5m amount appears as 5.00 in the message. ABORT
            // gives the user-cancelled text, NOTAUTHED passes the URL-decoded StatusDetail
            // through, and the page with no Status gives the generic payment error.
            var paid = viewModel.ParseSagePayPaytmentURL(page + "?Status=OK&StatusDetail=fine", 5m);
            Assert.True(paid.Data);
            Assert.Contains("5.00", paid.Message);
            Assert.Equal((false, ZalmeRexStringResource.TransactionCanceledByUser), ParseOutcome(viewModel, page + "?Status=ABORT"));
            Assert.Equal((false, "Card refused"), ParseOutcome(viewModel, page + "?Status=NOTAUTHED&StatusDetail=Card%20refused"));
            Assert.Equal((false, ZalmeRexStringResource.PaymentProcessErrorMsg), ParseOutcome(viewModel, page));
        }

        /// <summary>
        /// Flattens an outcome into a (Data, Message) pair, so each case fits one Assert.Equal.
        /// </summary>
        private static (bool, string) ParseOutcome(BaseViewModel viewModel, string url)
        {
            var outcome = viewModel.ParseSagePayPaytmentURL(url, 5m);
            return (outcome.Data, outcome.Message);
        }
    }
}
