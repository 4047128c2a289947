/*
 * Checks the wallet screen by driving an AppSession with text commands and reading its rendered
 * Screen, then checks WalletViewModel directly. Each UI test opens its own session, logged in and
 * moved to the Wallet screen, and disposes it after. The first test tops up £50 twice, once
 * declined and once approved. The second reads the seeded history through the credit and debit
 * filter. The third checks the filter-index mapping and the rules for building top-up forms.
 */
using System;
using System.IO;
using Xunit;
using ZalmeRex.Data;
using ZalmeRex.Model.Common.GlobalTypes;
using ZalmeRex.ViewModels;

namespace ZalmeRex.Tests
{
    /// <summary>More, Wallet: the balance, a top-up through the payment gateways, the activity history and its filter</summary>
    public class WalletTests
    {
        // The seed's wallet of demo: +250.00 card, -48.60 and -8.95 shipments, +100.00 PayPal: 292.45
        private static AppSession OpenWallet()
        {
            // The session must log in before the navigation taps can reach the More tab and then
            // Wallet.
            var app = new AppSession();
            app.LogIn();
            app.Do("tap startShippingtBtn", "tap moreTab", "tap Wallet");
            return app;
        }

        [Fact]
        public void ATopUpStaysUnpaidUntilBillingTakesItThenTheBalanceAndHistoryShowIt()
        {
            using var app = OpenWallet();
            Assert.Contains("walletBalanceTV TextView \"£292.45\"", app.Screen);
            Assert.Contains("Add funds to your wallet in GBP(£).", app.Screen);
            Assert.Contains("walletTopUpBtn Button \"Top up\" (disabled)", app.Screen);

            app.Do("tap £50", "tap walletTopUpBtn", "tap paymentOptionsRV 2", "tap proceedBtn");
            // No payment has been approved yet, so this top-up is declined and the balance stays
            // £292.45.
            Assert.Contains("\"The payment was not authorised by your bank.\"", app.Screen);
            Assert.Contains("walletBalanceTV TextView \"£292.45\"", app.Do("tap OK"));

            // With the store approving the payment, the same top-up succeeds: 292.45 + 50.00 gives
            // £342.45.
            app.Server.Store.ApproveNextPayment();
            app.Do("tap £50", "tap walletTopUpBtn", "tap paymentOptionsRV 2", "tap proceedBtn");
            Assert.Contains("£50.00", app.Screen);
            Assert.Contains("walletBalanceTV TextView \"£342.45\"", app.Do("tap OK"));

            app.Do("tap walletActivitiesTV");
            // The history entry names SagePay as its gateway, with the amount marked as a credit.
            Assert.Contains("walletActivityNameTV TextView \"Top up\"\n        transactionInfoTV TextView \"SagePay\"\n        walletAmountTV TextView \" + £50.00\"", app.Screen);
        }

        [Fact]
        public void HistoryShowsTheSeedAndFiltersCreditsOrDebits()
        {
            using var app = OpenWallet();
            app.Do("tap walletActivitiesTV");
            Assert.Contains("toolbarTitleTV TextView \"Wallet activities\"", app.Screen);
            foreach (string amount in new[] { "\" + £100.00\"", "\" - £8.95\"", "\" - £48.60\"", "\" + £250.00\"" })
                Assert.Contains(amount, app.Screen);

            // Index 1 leaves only credits, such as the £250.00 card top-up. Index 2 further down
            // leaves only debits, shown by their reference.
            app.Do("select frag_walletFilterList_types_spinner 1");
            Assert.Contains("\" + £250.00\"", app.Screen);
            Assert.DoesNotContain(" - £", app.Screen);

            app.Do("select frag_walletFilterList_types_spinner 2");
            Assert.Contains("\"JD014600006281234501\"", app.Screen);
            Assert.DoesNotContain(" + £", app.Screen);
        }

        [Fact]
        public void TheHistoryFilterAsksForCreditsDebitsOrAllAndATopUpNeedsAnAmount()
        {
            // Points the device data variable at a new temp directory, so each run gets its own
            // folder.
            Environment.SetEnvironmentVariable("ZALMEREX_DEVICE_DATA", Directory.CreateTempSubdirectory("zalmerex-device").FullName);
            var viewModel = new WalletViewModel(new ZalmeRexDataImplementation());

            // Indexes 0 and 3 both map to -1, while 1 and 2 give Credit and Debit.
            Assert.Equal(new short[] { -1, (short)TopUpSearchType.Credit, (short)TopUpSearchType.Debit, -1 },
                new[] { viewModel.GetSelectedTopUpSearchType(0), viewModel.GetSelectedTopUpSearchType(1), viewModel.GetSelectedTopUpSearchType(2), viewModel.GetSelectedTopUpSearchType(3) });

            // A zero amount gives no form. A null return code still yields a non-empty one.
            Assert.Null(viewModel.CreatePaymentFormRequestForTopUp(0, "rc-1", PaymentGateway.STRIPE));
            var form = viewModel.CreatePaymentFormRequestForTopUp(25, "rc-1", PaymentGateway.STRIPE);
            Assert.Equal((25m, "rc-1", false, ""), (form.TotalPayableAmont, form.ReturnCode, form.IsInvoicePayment, form.InvoiceNumber));
            Assert.False(string.IsNullOrEmpty(viewModel.CreatePaymentFormRequestForTopUp(25, null, PaymentGateway.PAYPAL).ReturnCode));
        }
    }
}
