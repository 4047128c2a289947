/*
 * Opens the Track tab as the demo user and checks search, date filtering, paging and scanning. It
 * also covers the watch list, a shipment's details and charges, its documents, void, return, send
 * again, collection booking, and history with proof of delivery. The tests depend on the seeded
 * shipments and the row indexes listed in the class summary. Day and SetDates turn a count of days
 * before today into the yyyy-MM-dd text the date picker accepts, so the filters follow the date of
 * the run.
 */
using System;
using Xunit;

namespace ZalmeRex.Tests
{
    /// <summary>
    /// Tracking: the Track tab's booking history, the watch list, a shipment's details, documents, void, rebook and return,
    /// collection, history and proof of delivery (jobs 24-32). The list starts with the last week's shipments, newest first:
    /// [1] 15501234567894 (today), [3] JD014600006281234517, [4] 15501234567890, [6] JD014600006281234501, [8] PB1234567891GB.
    /// </summary>
    public class TrackingTests
    {
        /// <summary>
        /// Logs in, goes from the profile to the dashboard and the Track tab, and returns that
        /// screen.
        /// </summary>
        private static string OpenTracking(AppSession app)
        {
            app.LogIn();
            return app.Do("tap startShippingtBtn", "tap trackTab");
        }

        /// <summary>
        /// Counts back from today's local date, so Day(0) is today and Day(30) is thirty days
        /// earlier.
        /// </summary>
        private static string Day(int daysAgo) => DateTime.Today.AddDays(-daysAgo).ToString("yyyy-MM-dd");

        /// <summary>
        /// Opens the filter and sets the from date, then the to date, through the date picker,
        /// closing each with OK; the screen after the last OK is returned.
        /// </summary>
        private static string SetDates(AppSession app, int fromDaysAgo, int toDaysAgo)
        {
            return app.Do("tap filterActionView",
                "tap fromDateActionViewsContainer", "type DatePicker " + Day(fromDaysAgo), "tap OK",
                "tap toDateActionViewsContainer", "type DatePicker " + Day(toDaysAgo), "tap OK");
        }

        [Fact]
        public void SearchByTrackingNumberFindsTheShipment()
        {
            using var app = new AppSession();
            string list = OpenTracking(app);
            Assert.Contains("toolbarTitleTV TextView \"Tracking\"", list);
            // The unfiltered first screen holds ten rows.
            Assert.Contains("trackingRV RecyclerView (10 items)", list);

            string found = app.Do("type serachET PB1234567891GB", "enter serachET");
            // One shipment matches, counted as two items, since the shipment rows are numbered
            // from 1 as in the summary.
            Assert.Contains("trackingRV RecyclerView (2 items)", found);
            Assert.Contains("trackingIdTV TextView \"PB1234567891GB\"", found);
            Assert.Contains("statusTV TextView \"Exception - Parcel damaged in transit: held at depot\"", found);
        }

        [Fact]
        public void DateRangeNarrowsTheListAndAToDateBeforeTheFromDateIsRefused()
        {
            using var app = new AppSession();
            OpenTracking(app);

            // Thirty to ten days back keeps older shipments, drops today's 15501234567894 and
            // needs no load more.
            string narrowed = SetDates(app, 30, 10);
            Assert.Contains("1Z999AA10123456785", narrowed);
            Assert.Contains("PB1234567890GB", narrowed);
            Assert.DoesNotContain("15501234567894", narrowed);
            Assert.DoesNotContain("loadMoreTV", narrowed);

            // Only the to date changes, to forty days back, which puts it before the thirty-day
            // from date, and this is refused.
            string refused = app.Do("tap toDateActionViewsContainer", "type DatePicker " + Day(40), "tap OK");
            Assert.Contains("The from date cannot be later than the to date.", refused);
        }

        [Fact]
        public void LoadMoreFetchesTheNextPage()
        {
            using var app = new AppSession();
            OpenTracking(app);
            // The range from 200 days back to today spans more than one page: 1Z999AA10123456784
            // only appears once load more is tapped.
            string firstPage = SetDates(app, 200, 0);
            Assert.Contains("loadMoreTV TextView \"Load more\"", firstPage);
            Assert.DoesNotContain("1Z999AA10123456784", firstPage);

            string secondPage = app.Do("tap loadMoreTV");
            Assert.Contains("15501234567894", secondPage);
            Assert.Contains("1Z999AA10123456784", secondPage);
        }

        [Fact]
        public void ScanFillsTheSearchAndAnUnreadableBarcodeIsReported()
        {
            using var app = new AppSession();
            OpenTracking(app);

            // scan sets the barcode that the next camera tap reads; the number fills the search
            // and finds that shipment.
            string scanned = app.Do("scan 15501234567890", "tap cameraImgTV");
            Assert.Contains("serachET EditText \"15501234567890\"", scanned);
            Assert.Contains("trackingRV RecyclerView (2 items)", scanned);
            Assert.Contains("deliveryAddressTV TextView \"8 Deansgate, Manchester, GB\"", scanned);

            // A second camera tap, with no new scan given, reports an unreadable barcode.
            Assert.Contains("Unable to read the barcode. Please try again.", app.Do("tap OK", "tap cameraImgTV"));
        }

        [Fact]
        public void WatchListShowsWatchedShipmentsAndDropsOneTakenOff()
        {
            using var app = new AppSession();
            OpenTracking(app);

            // Row 5 under More is the watch list, which shows only watched shipments.
            string watched = app.Do("tap moreTab", "tap moreOptionsRV 5");
            Assert.Contains("toolbarTitleTV TextView \"Watch list\"", watched);
            Assert.Contains("JD014600006281234501", watched);
            Assert.Contains("PB1234567891GB", watched);
            Assert.DoesNotContain("15501234567890", watched);

            // Row 3 of the watch list is PB1234567891GB, whose toggle is on; turning it off leaves
            // the details and drops that shipment from the list.
            Assert.Contains("addToWatchListTB ToggleButton [x]", app.Do("tap trackingRV 3"));
            string after = app.Do("tap addToWatchListTB");
            Assert.DoesNotContain("addToWatchListTB", after);
            Assert.DoesNotContain("PB1234567891GB", after);
            Assert.Contains("JD014600006281234501", after);
        }

        [Fact]
        public void DetailsShowTheShipmentItsRouteAndCharges()
        {
            using var app = new AppSession();
            OpenTracking(app);

            // Row 3 of the Track tab is JD014600006281234517, a shipment to New York.
            string details = app.Do("tap trackingRV 3");
            Assert.Contains("tx_id_awb_number TextView \"JD014600006281234517\"", details);
            Assert.Contains("tx_id_customer_ref TextView \"PO-7830\"", details);
            Assert.Contains("mapView MapView (2 markers)", details);
            Assert.Contains("tx_to_address_value TextView \"New York, NY, US\"", details);
            // The newline right after the label shows that the void button carries no disabled
            // marker.
            Assert.Contains("voidShipmentAgainBtn Button \"Void shipment\"\n", details);

            // The charges view shows the carrier and the total.
            string charges = app.Do("tap viewShipmentDetailsLabelTV");
            Assert.Contains("tx_carrier_name TextView \"DHL - Express Worldwide\"", charges);
            Assert.Contains("totalTV TextView \"Total - £67.45\"", charges);
        }

        [Fact]
        public void WatchToggleAddsTheShipmentToTheWatchList()
        {
            using var app = new AppSession();
            OpenTracking(app);

            app.Do("tap trackingRV 3");
            // The shipment starts unwatched; one tap ticks the toggle and adds it to the watch
            // list.
            Assert.Contains("addToWatchListTB ToggleButton [x]", app.Do("tap addToWatchListTB"));

            Assert.Contains("JD014600006281234517", app.Do("tap moreTab", "tap moreOptionsRV 5"));
        }

        [Fact]
        public void ReturnOpensTheAddressScreenOnTheShipTabWithTheAddressesSwapped()
        {
            using var app = new AppSession();
            OpenTracking(app);

            // Return swaps sender and recipient and switches to the Ship tab.
            string address = app.Do("tap trackingRV 3", "tap createReturnShipmentBtn");
            Assert.Contains("shipTab TextView \"Ship\" (selected)", address);
            Assert.Contains("fromAddressTV TextView \"Acme Imports Inc,", address);
            Assert.Contains("toAddressTV TextView \"Demo Trading Ltd,", address);
        }

        [Fact]
        public void SendAgainOpensTheBookingFlowOnTheShipTabWithTheSameAddresses()
        {
            using var app = new AppSession();
            OpenTracking(app);

            // Send again keeps the addresses in the same order and copies the customer reference.
            string booking = app.Do("tap trackingRV 3", "tap sendShipmentAgainBtn");
            Assert.Contains("shipTab TextView \"Ship\" (selected)", booking);
            Assert.Contains("fromAddressTV TextView \"Demo Trading Ltd,", booking);
            Assert.Contains("toAddressTV TextView \"Acme Imports Inc,", booking);
            Assert.Contains("CustomerReferenceET EditText \"PO-7830\"", booking);
        }

        [Fact]
        public void VoidChangesTheStatusOfAShipmentNotYetCollected()
        {
            using var app = new AppSession();
            OpenTracking(app);

            // Row 1 is today's 15501234567894; voiding it sets the status, disables the button and
            // leaves no busy marker.
            app.Do("tap trackingRV 1");
            string voided = app.Do("tap voidShipmentAgainBtn");
            Assert.Contains("statusTV TextView \"Voided\"", voided);
            Assert.Contains("voidShipmentAgainBtn Button \"Void shipment\" (disabled)", voided);
            Assert.DoesNotContain("(busy)", voided);
        }

        [Fact]
        public void VoidOfACollectedShipmentIsRefused()
        {
            using var app = new AppSession();
            OpenTracking(app);

            // Row 4 is 15501234567890, which is already collected: the server refuses, and the
            // status is still in transit after OK.
            string refused = app.Do("tap trackingRV 4", "tap voidShipmentAgainBtn");
            Assert.Contains("Shipment 15501234567890 has already been collected and cannot be voided.", refused);
            Assert.Contains("statusTV TextView \"IN TRANSIT\"", app.Do("tap OK"));
        }

        [Fact]
        public void BookCollectionNeedsTwoHoursBetweenReadyAndCloseTimes()
        {
            using var app = new AppSession();
            OpenTracking(app);
            // Rebooking is disabled for that collected shipment but open for row 3.
            Assert.Contains("rebookCollectionBtn Button \"Rebook collection\" (disabled)", app.Do("tap trackingRV 4"));
            app.Do("back");

            string options = app.Do("tap trackingRV 3", "tap rebookCollectionBtn");
            Assert.Contains("collectionOptionsBookBtn Button \"Book collection\"", options);

            // Ready time index 8 leaves less than two hours before closing and is refused; index 2
            // books, closes the options and shows a collection at 10:00 with a three-letter day,
            // two-digit day number and three-letter month.
            string refused = app.Do("select collectionOptionsReadyTimeSpinner 8", "tap collectionOptionsBookBtn");
            Assert.Contains("Please allow the driver at least two hours between the ready and close times.", refused);

            app.Do("tap OK", "select collectionOptionsReadyTimeSpinner 2", "tap collectionOptionsBookBtn");
            Assert.DoesNotContain("collectionOptionsBookBtn", app.Screen);
            Assert.Matches("tx_collection_date_val TextView \"[A-Z][a-z]{2} \\d{2} [A-Z][a-z]{2} - 10:00\"", app.Do("tap viewShipmentDetailsLabelTV"));
        }

        [Fact]
        public void DocumentsOpenFromTheDetailsAndOnlyBorderCrossingsHaveCustomsPapers()
        {
            using var app = new AppSession();
            OpenTracking(app);
            app.Do("tap trackingRV 3", "tap labelAndShipmentDocumentsLabelTV");

            // The label, EXT description and indemnity bond come back as PDF files and the
            // invoice, receipt and manifest as titled web pages, so back is only needed after a
            // web page.
            Assert.Contains("label-JD014600006281234517.pdf (application/pdf)", app.Do("tap viewLabelsBtn"));
            Assert.Contains("title=\"Commercial invoice JD014600006281234517\"", app.Do("tap commercialInvoiceBtn"));
            Assert.Contains("title=\"Receipt JD014600006281234517\"", app.Do("back", "tap viewRecieptBtn"));
            Assert.Contains("title=\"Manifest\"", app.Do("back", "tap viewManifestBtn"));
            Assert.Contains("ZalmeRex_EXTDescription_5017.pdf (application/pdf)", app.Do("back", "tap extDescriptionBtn"));
            Assert.Contains("ZalmeRex_IndemnityBond_5017.pdf (application/pdf)", app.Do("tap indemnityBondBtn"));

            // Today's domestic shipment, row 1, has its customs papers disabled.
            string domestic = app.Do("back", "tap trackingRV 1", "tap labelAndShipmentDocumentsLabelTV");
            Assert.Contains("commercialInvoiceBtn Button \"Commercial invoice\" (disabled)", domestic);
            Assert.Contains("indemnityBondBtn Button \"Indemnity bond\" (disabled)", domestic);
        }

        [Fact]
        public void HistoryAndProofOfDeliveryOfADeliveredShipment()
        {
            using var app = new AppSession();
            OpenTracking(app);

            // The delivered 1Z999AA10123456784 is not in the first page of the list, so it is
            // searched for and opened at row 1.
            string details = app.Do("type serachET 1Z999AA10123456784", "enter serachET", "tap trackingRV 1");
            Assert.Contains("deliveredLabelTV TextView \"Delivered\"", details);
            Assert.Contains("proofOfDeliveryStatusTV TextView \"Proof of delivery\"", details);

            // The history shows who received and signed for the shipment and each event's message,
            // including the booking with UPS Standard.
            string history = app.Do("tap shipmentHistoryActionViewContainer");
            Assert.Contains("toolbarTitleTV TextView \"Shipment history\"", history);
            Assert.Contains("txtDeliveredToContent TextView \"Delivered to:\\nTulip Trade BV, Amsterdam\"", history);
            Assert.Contains("txtSignedByContent TextView \"Signed by:\\nDE VRIES\"", history);
            Assert.Contains("tv_shipmentStatusMsg TextView \"Delivered, signed by DE VRIES\"", history);
            Assert.Contains("tv_shipmentStatusMsg TextView \"Booked in with UPS Standard\"", history);
        }
    }
}
