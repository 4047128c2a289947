using System.Text.RegularExpressions;
using Xunit;

namespace ZalmeRex.Tests
{
    public class BookingTests
    {
        /// <summary>Logged in, a quote to the city booked on the first service of a tab (express unless told): on the address screen</summary>
        static AppSession OnAddressScreen(string city, string postCode, int deliveryCountry = 0, string tab = "expressOption")
        {
            var app = QuoteTests.OnQuickQuote();
            // The country is a spinner index, 0 by default; the international test passes 1 and
            // later expects "United States" in the delivery address.
            app.Do("select deliveryCountrySpinner " + deliveryCountry);
            QuoteTests.Quote(app, city, postCode);
            // The tab must be tapped first, because "#0" picks the first Book now button in the
            // list that tab shows.
            app.Do("tap " + tab, "tap bookNowBtn#0");
            // Fails here if the quote or the booking did not reach the address screen, instead of
            // failing later in the caller's steps.
            Assert.Contains("editDeliveryAddressImgTV", app.Screen);
            return app;
        }

        /// <summary>The delivery address form filled in (it opens on top of the address book)</summary>
        static string FillDeliveryAddress(AppSession app, string line1, string company, string contact, string phone, string email)
        {
            // Do runs the typing commands in order, asserts that nothing crashed, and returns the
            // screen after the last field.
            return app.Do("type addressLine1ET " + line1, "type collection_Company_IndividualET " + company, "type contactNameET " + contact,
                          "type telephoneNumberET " + phone, "type recipientEmailAddressET " + email);
        }

        /// <summary>Ticks the terms on the summary, ships, and gives the tracking number on the print screen</summary>
        static string Ship(AppSession app)
        {
            // The ship button must still be disabled here, since the terms are not yet ticked.
            Assert.Contains("shipmentPackagingFragment_shipBtn Button \"Ship now\" (disabled)", app.Screen);
            // The terms are ticked before Ship now is tapped, because the button stays disabled
            // until then.
            app.Do("tap shipmentPackagingFragment_termsAndConditionsCheckStatusImgTV", "tap shipmentPackagingFragment_shipBtn");
            Assert.Contains("statusTV TextView \"Booked in - Awaiting collection\"", app.Screen);
            // Group 1 captures only the word characters of the tracking number. If no such line is
            // on the screen, the failed match gives an empty string rather than throwing.
            return Regex.Match(app.Screen, "shipCodeTV TextView \"(\\w+)\"").Groups[1].Value;
        }

        [Fact]
        public void DomesticShipmentIsBookedFromTheAddressScreenToTheLabelAndTracked()
        {
            using var app = OnAddressScreen("Manchester", "M1 1AA");
            // Price of the first express quote to M1 1AA.
            Assert.Contains("priceValueTV TextView \"£8.10\"", app.Screen);
            app.Do("tap nextBtn");
            Assert.Contains("Delivery address: please enter address line 1.", app.Screen);

            app.Do("tap OK", "tap editDeliveryAddressImgTV");
            // The spaced phone number "161 555 0101" is rejected at the save below. The hyphenated
            // form typed next is accepted and shown with a +44 prefix.
            FillDeliveryAddress(app, "1 Piccadilly", "Northern Widgets", "Sam Patel", "161 555 0101", "sam@northern.co.uk");
            app.Do("tap saveAndUseAddressBtn");
            Assert.Contains("contactNumberErrorTV TextView \"Please enter a valid phone number.\"", app.Screen);
            app.Do("type telephoneNumberET 161-555-0101", "tap saveAndUseAddressBtn");
            Assert.Contains("deliveryContactsValueTV TextView \"Sam Patel\\n+44 161-555-0101\\nsam@northern.co.uk\"", app.Screen);

            // The first tap leaves the address screen. The second, on the parcel screen with no
            // description, must raise the contents message.
            app.Do("tap nextBtn", "tap nextBtnBottomNavigation");
            Assert.Contains("message TextView \"Please enter a description of the contents.\"", app.Screen);
            app.Do("tap OK", "type ParcelDescriptionET Books", "tap nextBtnBottomNavigation");
            Assert.Contains("shipmentBillingFragment_serviceTypeSpinner Spinner \"Next Day\"", app.Screen);
            // A domestic shipment shows no duties payor choice, unlike the international test.
            Assert.DoesNotContain("dutiesPayor", app.Screen);
            // Picking service index 1 on billing reprices the shipment to £5.12.
            Assert.Contains("shipmentBillingFragment_priceValueTV TextView \"£5.12\"", app.Do("select shipmentBillingFragment_serviceTypeSpinner 1"));

            app.Do("tap shipmentBillingFragment_nextBtn");
            // The summary total differs from the billing price; the same £6.14 appears later in
            // the tracked shipment's details.
            Assert.Contains("shipmentSummaryFragment_totalCostValueTV TextView \"£6.14\"", app.Screen);
            string trackingNumber = Ship(app);
            // No commercial invoice for a domestic shipment; the international test expects one.
            Assert.DoesNotContain("viewCommercialInvoiceBtn", app.Screen);

            // Labels are handed to another app as a PDF named after the tracking number.
            Assert.Contains("> open in other app: ", app.Do("tap viewLabelsBtn"));
            Assert.Contains("label-" + trackingNumber + ".pdf (application/pdf)", app.Screen);
            Assert.Contains("trackingIdTV TextView \"" + trackingNumber + "\"", app.Do("tap trackTab"));
            // The new shipment is opened from the tracking list at index 1, and its details must
            // show the summary total.
            Assert.Contains("totalTV TextView \"Total - £6.14\"", app.Do("tap trackingRV 1", "tap viewShipmentDetailsLabelTV"));
        }

        [Fact]
        public void InternationalShipmentGoesThroughCustomsAndBillingToTheLabel()
        {
            using var app = OnAddressScreen("New York", "10001", 1);
            app.Do("tap editDeliveryAddressImgTV");
            FillDeliveryAddress(app, "350 Fifth Avenue", "Acme Imports Inc", "Jordan Lee", "212-555-0100", "jordan@acme.com");
            // The custom value of 120 carries into the customs row as the unit price "120.00".
            app.Do("tap saveAndUseAddressBtn", "tap nextBtn", "type ParcelDescriptionET Books", "type CustomValueET 120", "tap nextBtnBottomNavigation");
            Assert.Contains("unit_price_et EditText \"120.00\"", app.Screen);
            // Index 6 of the first row's source country spinner is France.
            Assert.Contains("source_country_spinner Spinner \"France\"", app.Do("select source_country_spinner#0 6"));

            app.Do("tap __shipment_additional_shipment_details_next_btn");
            // The receiver's VAT number is required before the customs step passes.
            Assert.Contains("message TextView \"Please enter the VAT number.\"", app.Screen);
            app.Do("tap OK", "type __shipment_additional_shipment_details_receiver_tax_id_vat_no_et US-12-3456789",
                   "tap __shipment_additional_shipment_details_next_btn");
            // Row 1 is still refused because it has no commodity code; typing one lets billing
            // open with Receiver as the duties payor.
            Assert.Contains("Row 1: please give the description, quantity, unit value and commodity code.", app.Screen);
            app.Do("tap OK", "type commodity_code_et#0 4901990000", "tap __shipment_additional_shipment_details_next_btn");
            Assert.Contains("shipmentBillingFragment_dutiesPayorSpinner Spinner \"Receiver\"", app.Screen);

            // Transportation payor index 0 counts as no choice and is refused; index 1 is
            // accepted.
            app.Do("select shipmentBillingFragment_transportationPayorSpinner 0", "tap shipmentBillingFragment_nextBtn");
            Assert.Contains("message TextView \"Please select who pays for transportation.\"", app.Screen);
            app.Do("tap OK", "select shipmentBillingFragment_transportationPayorSpinner 1", "tap shipmentBillingFragment_nextBtn");
            Assert.Contains("shipmentSummaryFragment_totalCostValueTV TextView \"£54.61\"", app.Screen);

            // Tracking numbers of this shipment begin with 7946.
            Assert.StartsWith("7946", Ship(app));
            Assert.Contains("deliveryAddressTV TextView \"Acme Imports Inc, Jordan Lee, 350 Fifth Avenue, New York, 10001, United States\"", app.Screen);
            Assert.Contains("viewCommercialInvoiceBtn Button \"View commercial invoice\"", app.Screen);
        }

        [Fact]
        public void DhlParcelBillingOffersCollectionOptionsAndBooksTheChosenOne()
        {
            // Booking from the standard tab leads to the DHL Parcel service, which offers
            // collection options on billing.
            using var app = OnAddressScreen("Manchester", "M1 1AA", tab: "standardOption");
            app.Do("tap editDeliveryAddressImgTV");
            FillDeliveryAddress(app, "1 Piccadilly", "Northern Widgets", "Sam Patel", "161-555-0101", "sam@northern.co.uk");
            app.Do("tap saveAndUseAddressBtn", "tap nextBtn", "type ParcelDescriptionET Books", "tap nextBtnBottomNavigation");
            Assert.Contains("shipmentBillingFragment_serviceNameTV TextView \"DHL Parcel\"", app.Screen);
            Assert.Contains("collectionOptionNameTV TextView \"Add to my next scheduled collection\"", app.Screen);

            // Chooses collection option index 1 rather than adding to the next scheduled
            // collection.
            app.Do("tap shipmentBillingFragment_collectionOptionsRV 1", "tap shipmentBillingFragment_nextBtn");
            Ship(app);
            app.Do("tap trackTab", "tap trackingRV 1", "tap viewShipmentDetailsLabelTV");
            // The chosen collection shows as a three-letter day, a two-digit date and a
            // three-letter month, at 16:00.
            Assert.Matches("tx_collection_date_val TextView \"\\w{3} \\d{2} \\w{3} - 16:00\"", app.Screen);
        }

        [Fact]
        public void PostcodeSearchFillsTheDeliveryAddress()
        {
            using var app = OnAddressScreen("Manchester", "M3 2BW");
            // Back leaves the opened form for the address book, where the new address tab searches
            // by postcode; ZZ1 1ZZ must find nothing.
            app.Do("tap editDeliveryAddressImgTV", "back", "tap tabNewAddressLabelTV", "type postCodeET ZZ1 1ZZ", "tap searchIconImg");
            Assert.Contains("message TextView \"No address was found for the postcode ZZ1 1ZZ.\"", app.Screen);

            app.Do("tap OK", "type postCodeET M3 2BW", "tap searchIconImg");
            Assert.Contains("addressTV TextView \"Deansgate Books, 10 Deansgate, Manchester, M3 2BW\"", app.Screen);
            // Picks the result at index 1 and its use button at index 1; the delivery address then
            // shows the found address line by line.
            app.Do("tap postcodeRV 1", "tap useThisAddressBtn#1");
            Assert.Contains("toAddressTV TextView \"Deansgate Books,\\n10 Deansgate,\\nManchester,\\nM3 2BW\\nUnited Kingdom\"", app.Screen);
        }

        [Fact]
        public void NewContactSavedToTheAddressBookIsOfferedNextTime()
        {
            using var app = OnAddressScreen("Manchester", "M1 1AA");
            // Ticking save to address book makes the address reference required, as the error
            // after the first save shows.
            app.Do("tap editDeliveryAddressImgTV", "tap saveToAddressBookTB");
            FillDeliveryAddress(app, "1 Piccadilly", "Northern Widgets", "Sam Patel", "161-555-0101", "sam@northern.co.uk");
            app.Do("tap saveAndUseAddressBtn");
            Assert.Contains("addressReferenceErrorTV TextView \"This field is required.\"", app.Screen);
            app.Do("type addressReferenceET Northern", "tap saveAndUseAddressBtn");
            Assert.Contains("toAddressTV TextView \"Northern Widgets,\\n1 Piccadilly,\\nManchester,\\nM1 1AA\\nUnited Kingdom\"", app.Screen);

            // The first More option must list the contact saved above, by contact name and
            // company.
            app.Do("tap moreTab", "tap moreOptionsRV 0");
            Assert.Contains("contactNameTV TextView \"Sam Patel\"", app.Screen);
            Assert.Contains("contactAddressTV TextView \"Northern Widgets\"", app.Screen);
        }
    }
}
