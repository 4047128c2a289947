// The ZalmeRex server stand-in: the dashboard, computed from the stored shipments, and the geocoder the phone's stand-in asks.
using System.Globalization;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Enums;
using static ZalmeRex.Server.Api;

namespace ZalmeRex.Server
{
    public static class DashboardRoutes
    {
        private const int Weeks = 8, Months = 6;

        public static void Map(WebApplication app, Store store)
        {
            // GetGraphDataApiCall.
            Api.Map(app, store, "GET", "/Dashboard/GetGraphData", c => Ok(Graphs(c.Store, c.Account)));

            // UpdateTrackingHistoryStatusApiCall: body TrackingHistoryStatus {TrackingId, Status}; Status=true marks the exception handled.
            Api.Map(app, store, "POST", "/Dashboard/UpdateTrackingHistoryStatus", async c =>
            {
                var request = await c.Body<TrackingHistoryStatus>();
                Shipment shipment = c.Store.Data.Shipments.FirstOrDefault(s => s.id == request?.TrackingId && s.customer_id == c.Account.Id && s.IsException);
                if (shipment == null)
                    return Fail(ResponseStatusEnum.NO_RECORD_FOUND, "No exception was found for this shipment.", false);
                shipment.exception_handled = request.Status;
                return Ok(true, request.Status ? "The exception has been marked as handled." : "The exception is open again.");
            });

            // The geocoder (Xamarin.Essentials stand-in): ?address= to [{"Latitude":..,"Longitude":..}], [] when no known place is named.
            Api.Map(app, store, "GET", "/Geocoding/GetLocations", c =>
            {
                string address = c.Query("address");
                // Only places already held in the store can be found here: the longest place name
                // contained in the address wins. Xamarin.Essentials instead passes the address to
                // the device's platform geocoding service.
                Place place = c.Store.Data.Places
                    .Where(p => address.Contains(p.Name, StringComparison.OrdinalIgnoreCase))
                    .OrderByDescending(p => p.Name.Length)
                    .FirstOrDefault();
                return place == null ? new object[0] : new object[] { new { place.Latitude, place.Longitude } };
            }, auth: false);
        }

        private static DashboardGraphs Graphs(Store store, Account account)
        {
            List<Shipment> mine = store.Data.Shipments.Where(s => s.customer_id == account.Id && s.voided != true).ToList();
            List<Shipment> open = mine.Where(s => s.IsException && !s.exception_handled).ToList();
            string home = account.Country;
            bool Domestic(Shipment s) => string.Equals(s.destination_country, home, StringComparison.OrdinalIgnoreCase);
            GraphMaker Bar(IEnumerable<Shipment> group, DateTime date) => new GraphMaker
            {
                ShipmentDate = date,
                ShipmentMonth = date.Month,
                CurrentYear = date.Year.ToString(),
                Month = date.ToString("MMM", CultureInfo.InvariantCulture),
                ShipmentDetails = group.Count(s => !Domestic(s)),
                ShipmentDetailsDomestic = group.Count(Domestic),
                Turnover = (double)group.Sum(s => s.quoted_total)
            };

            DateTime today = DateTime.Today;
            DateTime thisWeek = today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
            DateTime thisMonth = new DateTime(today.Year, today.Month, 1);

            return new DashboardGraphs
            {
                CustomerId = account.Id,
                DeliveredCount = mine.Count(s => s.is_shipment_delivered == true),
                InTransitCount = mine.Count(s => s.is_shipment_delivered != true && !s.IsException),
                ExceptionCount = open.Count,
                ExceptionList = open.Select(s => new ExceptionsDetails
                {
                    TrackNo = s.master_tracking_no,
                    Carrier = s.carrier,
                    Error = s.shipment_status_error,
                    ServiceId = s.service_id ?? 0,
                    CustomerId = account.Id,
                    TrackingId = s.id,
                    TrackingHistoryStatusWatchId = s.id,
                    TrackingHistoryWatchStatus = s.exception_handled
                }).ToList(),
                // One bar per week (starting Monday), oldest first; one per month likewise.
                WeeklyReportList = Enumerable.Range(0, Weeks).Select(i => thisWeek.AddDays(-7 * (Weeks - 1 - i)))
                    .Select(start => Bar(mine.Where(s => s.bookedin_date >= start && s.bookedin_date < start.AddDays(7)), start)).ToList(),
                MonthlyReportList = Enumerable.Range(0, Months).Select(i => thisMonth.AddMonths(i - (Months - 1)))
                    .Select(start => Bar(mine.Where(s => s.bookedin_date >= start && s.bookedin_date < start.AddMonths(1)), start)).ToList(),
                // Pie: shipments by carrier; the carrier's list: by "Service (CARRIER)", as DashboardViewModel.GetShipmentsByServiceType matches them.
                PiReportList = mine.GroupBy(s => s.carrier).OrderByDescending(g => g.Count())
                    .Select(g => new GraphMaker { ServiceProvider = g.Key, ShipmentDetails = g.Count(), Turnover = (double)g.Sum(s => s.quoted_total) }).ToList(),
                ShipmentsByServiceTypeList = mine.GroupBy(s => $"{s.service_type} ({s.carrier.ToUpper()})").OrderByDescending(g => g.Count())
                    .Select(g => new GraphMaker { ServiceProvider = g.Key, ShipmentDetails = g.Count(), Turnover = (double)g.Sum(s => s.quoted_total) }).ToList(),
                LeftCharts = "", RightCharts = "", TopCharts = "", BottomCharts = "", HiddenCharts = ""
            };
        }
    }
}
