/*
 * Prices a 30 by 20 by 10 cm box from the Ship tab and checks the services, prices and VAT shown
 * for a United Kingdom delivery and a United States delivery. It also checks the refusals for zero
 * weight and a missing postcode, saving a quote and booking it, and picking another drop-off shop
 * on the map. OnQuickQuote and Quote are internal, so other classes in the test assembly can call
 * them.
 */
using Xunit;

namespace ZalmeRex.Tests
{
    public class QuoteTests
    {
        /// <summary>Logged in, on the quick quote screen (the Ship tab)</summary>
        internal static AppSession OnQuickQuote()
        {
            // The caller owns the returned session and must dispose it.
            var app = new AppSession();
            app.LogIn();
            app.Do("tap startShippingtBtn", "tap shipTab");
            return app;
        }

        /// <summary>A box of 30x20x10 cm (2 kg unless told) to the city and postcode, priced</summary>
        internal static string Quote(AppSession app, string city, string postCode, string weight = "2")
        {
            // Fills in the delivery city and postcode and the parcel's weight and size, then asks
            // for prices; the returned text is the screen after that tap.
            return app.Do("type deliveryCityET " + city, "type deliveryPostCodeET " + postCode, "type weightValueET#0 " + weight,
                          "type lengthValueET#0 30", "type widthValueET#0 20", "type heightValueET#0 10", "tap getQuoteBtn");
        }

        [Fact]
        public void ParcelQuotedWithinGbAndToUsGetsOtherServicesAndPrices()
        {
            using var app = OnQuickQuote();
            // The economy choice shows first: Shop to Shop at £5.12 before VAT, with a VAT line.
            Assert.Contains("serviceName TextView \"Shop to Shop\"", Quote(app, "Manchester", "M1 1AA"));
            Assert.Contains("chargeExcludingVAT TextView \"£5.12\"", app.Screen);
            Assert.Contains("chargeNameTV TextView \"VAT:\"", app.Screen);
            // expressOption switches to Next Day at £8.10.
            app.Do("tap expressOption");
            Assert.Contains("serviceName TextView \"Next Day\"", app.Screen);
            Assert.Contains("chargeExcludingVAT TextView \"£8.10\"", app.Screen);
            // The day as the server dates an express pickup and the app names it (Today, Tomorrow or the date)
            string pickupDay = SharedUtilities.ApplicationUtility.GetDateInStringName(Server.Pricing.PickupDate(new Server.Rate { Category = "express" }, System.DateTime.Now));
            Assert.Contains("pickupDateMessage TextView \"Book by 17:00 " + pickupDay + "\"", app.Screen);

            // Country index 1 is the United States, which shows a state spinner set to California.
            app.Do("back", "select deliveryCountrySpinner 1");
            Assert.Contains("deliveryStateSpinner Spinner \"California\"", app.Screen);
            Assert.Contains("serviceName TextView \"International Economy\"", Quote(app, "New York", "10001"));
            Assert.Contains("chargeExcludingVAT TextView \"£41.95\"", app.Screen);
            app.Do("tap expressOption");
            Assert.Contains("serviceName TextView \"International Priority\"", app.Screen);
            Assert.Contains("chargeExcludingVAT TextView \"£54.61\"", app.Screen);
            // The international quote shows no VAT line.
            Assert.DoesNotContain("VAT:", app.Screen);
        }

        [Fact]
        public void QuoteWithZeroWeightOrCityWithoutPostcodeIsRefused()
        {
            using var app = OnQuickQuote();
            // Zero weight is refused with a message naming row 1; once it is fixed, an emptied
            // postcode is refused, and no price list appears.
            Assert.Contains("message TextView \"Row - 1 : Please enter the weight.\"", Quote(app, "Manchester", "M1 1AA", "0"));
            app.Do("tap OK", "type weightValueET#0 2", "type deliveryPostCodeET ", "tap getQuoteBtn");
            Assert.Contains("message TextView \"Please enter a delivery postcode.\"", app.Screen);
            Assert.DoesNotContain("quickQuotePricingDetailsRV", app.Screen);
        }

        [Fact]
        public void SavedQuoteShowsInSavedQuotesAndBooksIntoTheAddressScreen()
        {
            using var app = OnQuickQuote();
            Quote(app, "Manchester", "M1 1AA");
            // The quote just priced is saved under the reference MyQuote1.
            app.Do("tap saveQuotationCB", "type referenceET MyQuote1", "tap saveQuotationBtn");
            Assert.Contains("Your quotation has been saved with the reference MyQuote1.", app.Screen);

            app.Do("tap OK", "tap moreTab", "tap moreOptionsRV 3");
            // Saved quotes is row 3 under More; its spinner keeps Search at index 0, so the saved
            // quote is index 1.
            Assert.Contains("options: 0:Search | 1:MyQuote1 |", app.Screen);
            app.Do("select selectQuotationSpinner 1");
            // The saved quote keeps its route and its £5.12 price.
            Assert.Contains("quoteRouteTV TextView \"London, United Kingdom - Manchester, United Kingdom\"", app.Screen);
            Assert.Contains("chargeExcludingVATTV TextView \"£5.12\"", app.Screen);

            // Booking it opens the address screen with the quote's delivery city and postcode
            // filled in.
            app.Do("tap bookNowBtn#1");
            Assert.Contains("toAddressTV TextView \"Manchester,\\nM1 1AA\\nUnited Kingdom\"", app.Screen);
            Assert.Contains("nextBtn Button \"Next\"", app.Screen);
        }

        [Fact]
        public void DropOffShopPickedOnTheMapComesBackToThePricingScreen()
        {
            using var app = OnQuickQuote();
            // The pricing screen states the distance to the closest drop-off shop.
            Assert.Contains("dropOffInfo TextView \"Your closest drop-off is 1.3 miles\"", Quote(app, "Manchester", "M1 1AA"));

            app.Do("tap editIcon#0");
            Assert.Contains("MapView (2 markers)", app.Screen);
            // The map shows two markers; tapping marker 1 shows that shop's name and hours, and
            // selecting it updates the distance and closes the map.
            app.Do("tap GoogleCricketScoreMap 1");
            Assert.Contains("shopNameTV TextView \"Clerkenwell News & Post\"", app.Screen);
            Assert.Contains("openTimeTV TextView \"07:00 - 19:00\"", app.Screen);

            app.Do("tap selectBtn");
            Assert.Contains("dropOffInfo TextView \"Your closest drop-off is 1.5 miles\"", app.Screen);
            Assert.DoesNotContain("selectBtn", app.Screen);
        }
    }
}
