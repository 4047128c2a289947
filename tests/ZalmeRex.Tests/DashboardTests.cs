/*
 * Checks the dashboard reached right after login: delivery and transit counts, the exception list
 * with its tick boxes, and a four-page pager. The pager holds the carriers pie chart and the
 * weekly and monthly bar charts. Each test opens the dashboard through OpenDashboard in a fresh
 * AppSession and asserts on screen text. The chart tests also tap the charts at given points, and
 * Bars reads each bar chart's text description back into numbers.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ZalmeRex.Tests
{
    /// <summary>
    /// The dashboard, the home after login: counts and exceptions, carriers, weekly and monthly charts (jobs 7-10)
    /// </summary>
    public class DashboardTests
    {
        /// <summary>
        /// Logs in and taps the start button, returning the dashboard's screen text for the test to
        /// check.
        /// </summary>
        private static string OpenDashboard(AppSession app)
        {
            app.LogIn();
            return app.Do("tap startShippingtBtn");
        }

        [Fact]
        public void DashboardCountsTheSeedsShipmentsOnTheFirstOfFourPages()
        {
            using var app = new AppSession();
            string screen = OpenDashboard(app);

            Assert.Contains("deliveredValueTV TextView \"9\"", screen);
            Assert.Contains("inTransitValueTV TextView \"4\"", screen);
            Assert.Contains("exceptionistinfoRV RecyclerView (3 items)", screen);
            Assert.Contains("viewpager ViewPager (page 0 of 4)", screen);
            Assert.Contains("homeTab TextView \"Home\"", screen);
        }

        [Fact]
        public void TickedExceptionLeavesTheListOnTheNextLoad()
        {
            using var app = new AppSession();
            OpenDashboard(app);

            // Ticking the second exception shows the check mark at once. The row disappears only
            // after leaving Home and returning, which reloads the list from three exceptions to
            // two.
            Assert.Contains("statusCBTV TextView \"✓\"", app.Do("tap statusCBTV#1"));

            string screen = app.Do("tap trackTab", "tap homeTab");
            Assert.Contains("exceptionsValueTV TextView \"2\"", screen);
            Assert.DoesNotContain("794612345671", screen);
            Assert.Contains("PB1234567891GB", screen);
        }

        [Fact]
        public void UntickedExceptionComesBackOnTheNextLoad()
        {
            using var app = new AppSession();
            OpenDashboard(app);

            // A second tap unticks the same exception, so after the reload the count is back at 3
            // and its tracking number is listed again.
            app.Do("tap statusCBTV#1");
            Assert.DoesNotContain("statusCBTV TextView \"✓\"", app.Do("tap statusCBTV#1"));

            string screen = app.Do("tap trackTab", "tap homeTab");
            Assert.Contains("exceptionsValueTV TextView \"3\"", screen);
            Assert.Contains("794612345671", screen);
        }

        [Fact]
        public void TrackingNumberOfAnExceptionOpensItsDetailsAndBackKeepsTheList()
        {
            using var app = new AppSession();
            OpenDashboard(app);

            string details = app.Do("tap trackingNumberTV#0");
            Assert.Contains("tx_id_awb_number TextView \"JD014600006281234502\"", details);
            Assert.Contains("tx_to_address_value TextView \"Sydney, AU\"", details);

            // Back must return to the dashboard with its three exceptions, not to a Tracking page.
            string back = app.Do("back");
            Assert.Contains("exceptionistinfoRV RecyclerView (3 items)", back);
            Assert.DoesNotContain("toolbarTitleTV TextView \"Tracking\"", back);
        }

        [Fact]
        public void CarriersPageShowsTheBiggestCarrierShareAndItsServices()
        {
            using var app = new AppSession();
            OpenDashboard(app);

            // Page 1 opens on the largest carrier slice. Its single service holds 5 shipments, and
            // 31.25% fits 5 of 16, which is also the total of the 9 delivered, 4 in transit and 3
            // exceptions counted on page 0.
            string screen = app.Do("select viewpager 1");
            Assert.Contains("carrierLogoIV ImageView src=@drawable/icon_dpd_logo", screen);
            Assert.Contains("percentageValueTV TextView \"31.25%\"", screen);
            Assert.Contains("carrierInfoRecyclerView RecyclerView (1 items)", screen);
            Assert.Contains("carrier_type_number_tv TextView \"5\"", screen);
            Assert.Contains("carrier_type_name_tv TextView \"Next Day \"", screen);

            // The second slice, DHL's, on the ring's left
            screen = app.Do("tap dashboardPieChartView 30 250");
            Assert.Contains("carrierLogoIV ImageView src=@drawable/icon_dhl_logo", screen);
            Assert.Contains("percentageValueTV TextView \"25%\"", screen);
            Assert.Contains("carrier_type_name_tv TextView \"Express Worldwide \"", screen);
            // The hole inside the ring is no slice
            Assert.Contains("carrier_type_name_tv TextView \"Express Worldwide \"", app.Do("tap dashboardPieChartView 250 45"));
            // A tap just outside the hole, at y 30 instead of 45, lands on another slice, and that
            // slice's service is listed.
            Assert.Contains("carrier_type_name_tv TextView \"International Priority \"", app.Do("tap dashboardPieChartView 250 30"));
        }

        [Fact]
        public void WeeklyAndMonthlyChartsCountInternationalAndDomesticShipments()
        {
            using var app = new AppSession();
            OpenDashboard(app);

            // Page 2 is the weekly chart, labelled with GB shipments as the second type. It is
            // expected to have eight bars holding 7 international shipments in all.
            string weekly = app.Do("select viewpager 2");
            Assert.Contains("\"Weekly shipments\"", weekly);
            Assert.Contains("fragDashboardShipment_shipmentType2NameTV TextView \"GB shipments\"", weekly);
            int[][] weeks = Bars(weekly);
            Assert.Equal(8, weeks.Length);
            Assert.Equal(7, weeks.Sum(b => b[0]));
            // A tap near the right of the chart is expected to hit the last bar, weeks[7]. A
            // dialog then reports its international count, and OK closes it before paging on.
            Assert.Contains("message TextView \"International shipments = " + weeks[7][0] + "\"", app.Do("tap fragDashboardShipment_barChartView 380 700"));
            app.Do("tap OK");

            string monthly = app.Do("select viewpager 3");
            Assert.Contains("\"Monthly shipments\"", monthly);
            // Page 3 is monthly: six bars, with 9 international and 7 domestic shipments in all.
            int[][] months = Bars(monthly);
            Assert.Equal(6, months.Length);
            Assert.Equal(9, months.Sum(b => b[0]));
            Assert.Equal(7, months.Sum(b => b[1]));
        }

        /// <summary>The bars the chart describes: international and domestic counts per bar</summary>
        private static int[][] Bars(string screen)
        {
            // Takes the single screen line carrying the bar chart's description. Single throws if
            // that line is missing or appears twice.
            string chart = screen.Split('\n').Single(l => l.Contains("fragDashboardShipment_barChartView BarChartView desc="));
            // Each space-led pair a/b becomes one bar, with the international count first and the
            // domestic count second. For a description ending " 2/1 0/3", the result is
            // [[2,1],[0,3]].
            return Regex.Matches(chart, @" (\d+)/(\d+)").Select(m => new[] { int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value) }).ToArray();
        }
    }
}
