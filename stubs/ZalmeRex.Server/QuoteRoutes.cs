// The ZalmeRex server stand-in: quick quotes (IZalmeRexAPI.2.cs /QuickQuote/* routes) and the pricing every booking uses:
// prices from the seed's rates by chargeable weight, zone and service; pickup and delivery dates; drop-off shops; saved quotations.
using System.Globalization;
using DortaRen;
using Newtonsoft.Json;
using ZalmeRex.Model.Common.GlobalTypes;
using ZalmeRex.Model.Customer.Quote;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.Customer.ShippingOrder;
using ZalmeRex.Model.Customer.ShippingOrder.ShippingOrderModel;
using ZalmeRex.Model.Enums;
using ZalmeRex.Model.NetworkModels;
using static ZalmeRex.Server.Api;
using Offer = ZalmeRex.Model.Common.AvailableServicesAndRates.AvailableServicesAndRates;
using QuoteDetail = ZalmeRex.Model.Common.QuoteDetail.QuoteDetail;
using ServiceTypeCategory = ZalmeRex.Model.Common.AvailableServicesAndRates.ServiceTypeCategory;
using CustomerDetail = ZalmeRex.Model.Common.CustomerDetail.CustomerDetail;
using ShippingDetail = ZalmeRex.Model.Common.ShippingDetail.ShippingDetail;

namespace ZalmeRex.Server
{
    /// <summary>What a rate of the seed says beyond its price: its tab in the app and whether it starts at a drop-off shop.</summary>
    public partial class Rate
    {
        /// <summary>economy, express or standard (the app's three tabs); when absent, taken from the transit days.</summary>
        public string Category { get; set; }
        /// <summary>The parcel is dropped off at one of the carrier's shops instead of being collected.</summary>
        public bool DropOff { get; set; }
    }

    /// <summary>A quotation the customer saved under a reference, with its prices as they were computed then.</summary>
    public class SavedQuote
    {
        public long Id { get; set; }
        public int CustomerId { get; set; }
        public string QuoteReference { get; set; }
        public int days_ago { get; set; }
        public DateTime DateOfQuote { get; set; }
        /// <summary>The request as the app sent it (countries, cities, postcodes, package type, packages).</summary>
        public QuotationDTO Quotation { get; set; }
        /// <summary>One line per service offered; null in the seed until first asked for, then computed and kept.</summary>
        public List<QuoteDetailDTO> Details { get; set; }
    }

    public partial class Seed
    {
        public List<SavedQuote> Quotations { get; set; } = new List<SavedQuote>();
        /// <summary>The named box sizes the quote screen offers (weight and dimensions in kg and cm).</summary>
        public List<ZalmeRex.Model.Common.Packaging.Packaging> Packaging { get; set; } = new List<ZalmeRex.Model.Common.Packaging.Packaging>();
    }

    /// <summary>One package in kilograms and centimetres.</summary>
    public sealed class Parcel
    {
        public decimal Weight { get; set; }
        public decimal Length { get; set; }
        public decimal Width { get; set; }
        public decimal Height { get; set; }
        public int Quantity { get; set; } = 1;
        public decimal Volumetric => Length * Width * Height / Pricing.VolumetricDivisor;
    }

    /// <summary>How ZalmeRex prices and times a shipment.</summary>
    public static class Pricing
    {
        public const decimal VolumetricDivisor = 5000m;
        /// <summary>VAT is charged on shipments that stay inside the customer's own country; exports are zero-rated.</summary>
        public const decimal VatPercent = 20m;
        public const decimal ResidentialCharge = 2.95m;
        /// <summary>Cover: 1.5% of the declared value, at least 2.00.</summary>
        public const decimal InsurancePercent = 1.5m, InsuranceMinimum = 2.00m;

        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        public static string Zone(Store store, string from, string to)
        {
            if (string.Equals(from?.Trim(), to?.Trim(), StringComparison.OrdinalIgnoreCase))
                return "domestic";
            return store.Country(from)?.IsEuropean == true && store.Country(to)?.IsEuropean == true ? "europe" : "world";
        }

        /// <summary>The carrier (Catalogue.Carriers) of a name, code or id.</summary>
        public static ServiceDTO Carrier(Store store, string nameCodeOrId) =>
            store.Data.Catalogue.Carriers.FirstOrDefault(c => string.Equals(c.Name, nameCodeOrId?.Trim(), StringComparison.OrdinalIgnoreCase)
                || string.Equals(c.Code, nameCodeOrId?.Trim(), StringComparison.OrdinalIgnoreCase)
                || c.Id.ToString(Invariant) == nameCodeOrId?.Trim());

        /// <summary>A service's id: its carrier's id times ten plus the place of the service among that carrier's services (DHL Express = 11).</summary>
        public static int ServiceId(Store store, Rate rate)
        {
            ServiceDTO carrier = Carrier(store, rate.Carrier);
            List<string> codes = store.Data.Rates.Where(r => string.Equals(r.Carrier, rate.Carrier, StringComparison.OrdinalIgnoreCase))
                .Select(r => r.ServiceCode).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            return (carrier?.Id ?? 0) * 10 + codes.FindIndex(c => string.Equals(c, rate.ServiceCode, StringComparison.OrdinalIgnoreCase)) + 1;
        }

        /// <summary>The rates of a service id; the one of the zone first when given.</summary>
        public static Rate ByServiceId(Store store, int serviceId, string zone = null) =>
            store.Data.Rates.Where(r => ServiceId(store, r) == serviceId)
                .OrderBy(r => string.Equals(r.Zone, zone, StringComparison.OrdinalIgnoreCase) ? 0 : 1).FirstOrDefault();

        /// <summary>The rate of a carrier's service (by service code or name) in a zone.</summary>
        public static Rate Find(Store store, string carrier, string service, string zone)
        {
            ServiceDTO c = Carrier(store, carrier);
            return store.Data.Rates.FirstOrDefault(r => c != null && Carrier(store, r.Carrier)?.Id == c.Id
                && (string.Equals(r.ServiceCode, service?.Trim(), StringComparison.OrdinalIgnoreCase) || string.Equals(r.ServiceName, service?.Trim(), StringComparison.OrdinalIgnoreCase))
                && string.Equals(r.Zone, zone, StringComparison.OrdinalIgnoreCase));
        }

        public static IEnumerable<Rate> Lane(Store store, string from, string to)
        {
            string zone = Zone(store, from, to);
            return store.Data.Rates.Where(r => string.Equals(r.Zone, zone, StringComparison.OrdinalIgnoreCase));
        }

        public static ServiceTypeCategory Category(Rate rate)
        {
            switch ((rate.Category ?? "").ToLowerInvariant())
            {
                case "economy": return ServiceTypeCategory.SurfaceExport;
                case "express": return ServiceTypeCategory.NonSurfaceExport;
                case "standard": return ServiceTypeCategory.InternationalExport;
                default:
                    return rate.TransitDays <= 1 ? ServiceTypeCategory.NonSurfaceExport
                        : rate.TransitDays >= 5 ? ServiceTypeCategory.SurfaceExport : ServiceTypeCategory.InternationalExport;
            }
        }

        public static decimal Dec(string text)
        {
            string digits = new string((text ?? "").Where(ch => char.IsDigit(ch) || ch == '.' || ch == ',' || ch == '-').ToArray()).Replace(',', '.');
            return decimal.TryParse(digits, NumberStyles.Number, Invariant, out decimal value) ? value : 0m;
        }

        /// <summary>The packages in kilograms and centimetres (the units they came in converted).</summary>
        public static List<Parcel> Parcels(IEnumerable<PackageDetailDTO> packages, WeightUnits? weightUnit = null, DimensionUnits? dimensionUnit = null) =>
            (packages ?? Enumerable.Empty<PackageDetailDTO>()).Where(p => p != null).Select(p =>
            {
                WeightUnits wu = weightUnit ?? p.WeightUnit;
                DimensionUnits du = dimensionUnit ?? p.DimensionUnit;
                decimal kg = wu == WeightUnits.LB ? Dec(p.Weight) * 0.45359237m : wu == WeightUnits.GM ? Dec(p.Weight) / 1000m : Dec(p.Weight);
                decimal cm = du == DimensionUnits.IN ? 2.54m : 1m;
                return new Parcel
                {
                    Weight = Math.Round(kg, 3), Length = Dec(p.Length) * cm, Width = Dec(p.Width) * cm, Height = Dec(p.Height) * cm,
                    Quantity = Math.Max(1, p.Quantity)
                };
            }).ToList();

        public static decimal Actual(IEnumerable<Parcel> parcels) => parcels.Sum(p => p.Weight * p.Quantity);

        public static decimal Volumetric(IEnumerable<Parcel> parcels) => Math.Round(parcels.Sum(p => p.Volumetric * p.Quantity), 2);

        /// <summary>Each package is charged by the greater of its weight and its volumetric weight (documents by weight); the sum is rounded up to half a kilogram.</summary>
        public static decimal Chargeable(IEnumerable<Parcel> parcels, bool documents)
        {
            decimal sum = parcels.Sum(p => (documents ? p.Weight : Math.Max(p.Weight, p.Volumetric)) * p.Quantity);
            return Math.Max(0.5m, Math.Ceiling(sum * 2) / 2);
        }

        private static DateTime NextWorkingDay(DateTime day)
        {
            do day = day.AddDays(1); while (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday);
            return day;
        }

        /// <summary>Express services are collected when booked by 17:00, the others by 16:00.</summary>
        public static TimeSpan CutOff(Rate rate) => Category(rate) == ServiceTypeCategory.NonSurfaceExport ? new TimeSpan(17, 0, 0) : new TimeSpan(16, 0, 0);

        /// <summary>The day of collection: today on a working day before the cut-off, else the next working day.</summary>
        public static DateTime PickupDate(Rate rate, DateTime now)
        {
            bool workingDay = now.DayOfWeek != DayOfWeek.Saturday && now.DayOfWeek != DayOfWeek.Sunday;
            return workingDay && now.TimeOfDay < CutOff(rate) ? now.Date : NextWorkingDay(now.Date);
        }

        /// <summary>"dd/MM/yyyy HH:mm": the pickup date and the time by which to book for it.</summary>
        public static string PickupText(Rate rate, DateTime now) =>
            PickupDate(rate, now).Add(CutOff(rate)).ToString("dd/MM/yyyy HH:mm", Invariant);

        public static DateTime DeliveryDate(Rate rate, DateTime pickup)
        {
            DateTime day = pickup.Date;
            for (int i = 0; i < Math.Max(1, rate.TransitDays); i++)
                day = NextWorkingDay(day);
            return day;
        }

        /// <summary>"dd MMM yyyy&lt;br/&gt;message", as the app splits it.</summary>
        public static string DeliveryText(Rate rate, DateTime pickup) =>
            DeliveryDate(rate, pickup).ToString("dd MMM yyyy", Invariant) + "<br/>"
            + (Category(rate) == ServiceTypeCategory.NonSurfaceExport ? "Delivered by 12:00" : "Delivered by end of day")
            + $" ({rate.TransitDays} working day{(rate.TransitDays == 1 ? "" : "s")})";

        /// <summary>The price of a shipment on a rate. VAT when it stays in the customer's country.</summary>
        public static QuoteDetail Price(Store store, Rate rate, string from, string to, string homeCountry, decimal chargeable,
            bool residential, decimal insuredValue, string packageTypeName, DateTime now)
        {
            decimal baseCharge = Math.Round(rate.Base + rate.PerKg * chargeable, 2);
            decimal fuel = Math.Round(baseCharge * rate.FuelPercent / 100m, 2);
            decimal residentialCharge = residential ? ResidentialCharge : 0m;
            decimal insured = insuredValue > 0 ? Math.Max(InsuranceMinimum, Math.Round(insuredValue * InsurancePercent / 100m, 2)) : 0m;
            decimal net = baseCharge + fuel + residentialCharge + insured;
            bool vat = string.Equals(from, homeCountry, StringComparison.OrdinalIgnoreCase) && string.Equals(to, homeCountry, StringComparison.OrdinalIgnoreCase);
            decimal vatCharge = vat ? Math.Round(net * VatPercent / 100m, 2) : 0m;
            ServiceDTO carrier = Carrier(store, rate.Carrier);
            DateTime pickup = PickupDate(rate, now);
            return new QuoteDetail
            {
                BaseCharge = baseCharge,
                FuelSurcharge = fuel,
                ResidentialCharge = residentialCharge,
                InsuredCharge = insured,
                VATCharge = vatCharge,
                TotalNetCharge = net + vatCharge,
                serviceId = ServiceId(store, rate),
                ServiceName = carrier?.Name ?? rate.Carrier,
                ServiceType = rate.ServiceCode,
                ServiceTypeName = rate.ServiceName,
                PackageTypeName = packageTypeName,
                ChargeableWeight = chargeable.ToString("0.##", Invariant),
                PickupDateTime = PickupText(rate, now),
                CollectionTime = pickup.Add(CutOff(rate)).ToString("ddd dd MMM HH:mm", Invariant),
                EstimateCollectionTime = rate.DropOff ? "Drop off at a shop" : "Collected by " + pickup.Add(CutOff(rate)).AddHours(2).ToString("HH:mm", Invariant),
                DeliveryDateTime = DeliveryText(rate, pickup),
                DeliveryTime = DeliveryDate(rate, pickup).ToString("ddd dd MMM", Invariant)
            };
        }

        /// <summary>The carrier's drop-off shops in the country; when the city is a known place, the nearby ones, nearest first, with their distance.</summary>
        public static List<DropOffDetail> DropOffShops(Store store, Rate rate, string countryCode, string city)
        {
            ServiceDTO carrier = Carrier(store, rate.Carrier);
            string prefix = (countryCode ?? "").ToUpperInvariant() + "-" + (carrier?.Code ?? rate.Carrier).ToUpperInvariant() + "-";
            List<DropOffDetail> shops = store.Data.DropOffPoints.Where(d => (d.ParcelShopNumber ?? "").StartsWith(prefix, StringComparison.OrdinalIgnoreCase)).ToList();
            Place place = store.Data.Places.FirstOrDefault(p => !string.IsNullOrEmpty(city) && city.Contains(p.Name, StringComparison.OrdinalIgnoreCase));
            if (place == null)
                return shops;
            // Copies, each with its distance (great circle) from the place: miles in the UK, kilometres elsewhere.
            bool miles = string.Equals(countryCode, "GB", StringComparison.OrdinalIgnoreCase);
            double Kilometres(DropOffDetail d) =>
                double.TryParse(d.Latitude, NumberStyles.Float, Invariant, out double lat) && double.TryParse(d.Longitude, NumberStyles.Float, Invariant, out double lon)
                    ? 6371 * 2 * Math.Asin(Math.Sqrt(Math.Pow(Math.Sin((lat - place.Latitude) * Math.PI / 360), 2)
                        + Math.Cos(lat * Math.PI / 180) * Math.Cos(place.Latitude * Math.PI / 180) * Math.Pow(Math.Sin((lon - place.Longitude) * Math.PI / 360), 2)))
                    : double.MaxValue;
            // The shops within 40 km (25 miles), or the three nearest when none is that close.
            List<DropOffDetail> near = shops.Where(d => Kilometres(d) <= 40).ToList();
            return (near.Count > 0 ? near : shops).OrderBy(Kilometres).Take(near.Count > 0 ? near.Count : 3).Select(d =>
            {
                DropOffDetail copy = JsonConvert.DeserializeObject<DropOffDetail>(JsonConvert.SerializeObject(d));
                double km = Kilometres(d);
                if (km < double.MaxValue)
                {
                    copy.Distance = Math.Round((decimal)(miles ? km / 1.609344 : km), 1);
                    copy.DistanceUnit = miles ? "Miles" : "Km";
                }
                return copy;
            }).ToList();
        }

        /// <summary>What the app shows for one service on a lane: its price, pickup and delivery, and its drop-off shops when it needs them.</summary>
        public static Offer Offer(Store store, Account account, Rate rate, Lane lane, DateTime now)
        {
            QuoteDetail price = Price(store, rate, lane.From, lane.To, account.Country, lane.Chargeable, lane.Residential, lane.InsuredValue, lane.PackageTypeName, now);
            ServiceDTO carrier = Carrier(store, rate.Carrier);
            var offer = new Offer
            {
                ServiceName = price.ServiceName,
                ServiceTypeName = rate.ServiceName,
                ServiceId_ServiceTypeCode = $"{carrier?.Id ?? 0}#{rate.ServiceCode}",
                BPrice = (price.TotalNetCharge - price.VATCharge).ToString("0.00", Invariant),
                VAT = price.VATCharge.ToString("0.00", Invariant),
                Total = price.TotalNetCharge.ToString("0.00", Invariant),
                Pickup = price.PickupDateTime,
                DeliveryDateTime = price.DeliveryDateTime,
                CollectionCountryCode = lane.From,
                DeliveryCountryCode = lane.To,
                CollectionCity = lane.FromCity,
                DeliveryCity = lane.ToCity,
                CollectionPostCode = lane.FromPostCode,
                DeliveryPostCode = lane.ToPostCode,
                PackageType = lane.PackageTypeCode,
                PackageTypeDescription = lane.PackageTypeName,
                IsResidential = lane.Residential,
                ShipmentType = lane.Mode,
                ServiceTypeCategory = (int)Category(rate),
                CollectionType = rate.DropOff ? (int)CollectionType.Drop_off_or_Collection_Point : (int)CollectionType.ToBeCollectedToday,
                QuoteDetail = price,
                IsDeliveryTime = true,
                PackageDetails = lane.Parcels.Select((p, i) => new Offer.PackageDetail
                {
                    ItemNumber = i + 1, Weight = p.Weight, Length = p.Length, Breadth = p.Width, Height = p.Height
                }).ToList()
            };
            if (rate.DropOff)
            {
                List<DropOffDetail> shops = DropOffShops(store, rate, lane.From, lane.FromCity);
                offer.IsCollectionDropOffRequired = true;
                offer.CollectionDropOffShops = shops;
                DropOffDetail nearest = shops.FirstOrDefault();
                if (nearest != null)
                {
                    offer.CollectionDropOffId = nearest.ParcelShopNumber;
                    offer.CollectionDropOffDescription = nearest.Description;
                    offer.CollectionDropOffStreet = nearest.Street;
                    offer.CollectionDropOffCity = nearest.City;
                    offer.CollectionDropOffPostCode = nearest.PostCode;
                    offer.CollectionDropOffAddress = nearest.Address;
                    offer.CollectionDropOffLatitude = Dec(nearest.Latitude);
                    offer.CollectionDropOffLongitude = Dec(nearest.Longitude);
                    offer.CollectionDropOffTime = string.Join("\n", (nearest.BusinessHours ?? new List<DropOffBusinessHours>()).Select(h => $"{h.DayOfWeek}: {h.OpenHour}-{h.CloseHour}"));
                }
            }
            return offer;
        }
    }

    /// <summary>A shipment's route and packages as the pricing needs them.</summary>
    public sealed class Lane
    {
        public string From { get; set; }
        public string To { get; set; }
        public string FromCity { get; set; }
        public string ToCity { get; set; }
        public string FromPostCode { get; set; }
        public string ToPostCode { get; set; }
        public List<Parcel> Parcels { get; set; } = new List<Parcel>();
        public bool Documents { get; set; }
        public bool Residential { get; set; }
        public decimal InsuredValue { get; set; }
        public string PackageTypeCode { get; set; }
        public string PackageTypeName { get; set; }
        public ShipmentMode Mode { get; set; }
        public decimal Chargeable => Pricing.Chargeable(Parcels, Documents);
    }

    public static class QuoteRoutes
    {
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        public static void Map(WebApplication app, Store store)
        {
            // GetQuickQuotesApiCall: the quote screen's start: the customer's address as collection, the countries, the carriers, one empty package.
            Api.Map(app, store, "GET", "/QuickQuote/Get", c => Ok(Initialize(c.Store, c.Account)));

            // GetPriceApiCall: body QuotationDTO; one offer per service on the lane (filtered by QuoteVM.ServiceCode, a carrier code, when given).
            Api.Map(app, store, "POST", "/QuickQuote/GetPrice", async c =>
            {
                var quotation = await c.Body<QuotationDTO>();
                string problem = Read(c.Store, quotation, out Lane lane);
                if (problem != null)
                    return Fail<QuickQuotePrice>(ResponseStatusEnum.ERROR, problem);
                List<Rate> rates = Pricing.Lane(c.Store, lane.From, lane.To)
                    .Where(r => string.IsNullOrWhiteSpace(quotation.ServiceCode) || Pricing.Carrier(c.Store, r.Carrier)?.Id == Pricing.Carrier(c.Store, quotation.ServiceCode)?.Id)
                    .ToList();
                var price = new QuickQuotePrice { ServiceRateList = new List<Offer>(), ErrMsgs = new List<QuoteRateExceptionDTO>() };
                if (IsPallet(quotation))
                    price.ErrMsgs.Add(new QuoteRateExceptionDTO { CarrierName = "ZalmeRex", ErrorMessage = "No pallet or freight service is available on this route. Please contact us for a freight quote." });
                else if (rates.Count == 0)
                    price.ErrMsgs.Add(new QuoteRateExceptionDTO { CarrierName = quotation.ServiceCode ?? "ZalmeRex", ErrorMessage = NoService(c.Store, lane) });
                else
                    price.ServiceRateList = rates.Select(r => Pricing.Offer(c.Store, c.Account, r, lane, DateTime.Now))
                        .OrderBy(o => Pricing.Dec(o.Total)).ToList();
                return Ok(price);
            });

            // SaveQuotationApiCall: body QuotationDTO with QuoteReference; the prices are computed again and kept with the request.
            Api.Map(app, store, "POST", "/QuickQuote/SaveQuotation", async c =>
            {
                var quotation = await c.Body<QuotationDTO>();
                string reference = quotation?.QuoteReference?.Trim();
                if (string.IsNullOrEmpty(reference))
                    return Fail<string>(ResponseStatusEnum.ERROR, "Please enter a reference for the quotation.");
                if (c.Store.Data.Quotations.Any(q => q.CustomerId == c.Account.Id && string.Equals(q.QuoteReference, reference, StringComparison.OrdinalIgnoreCase)))
                    return Fail<string>(ResponseStatusEnum.ERROR, $"You already have a quotation with the reference {reference}.");
                string problem = Read(c.Store, quotation, out Lane lane);
                if (problem != null)
                    return Fail<string>(ResponseStatusEnum.ERROR, problem);
                var saved = new SavedQuote
                {
                    Id = c.Store.Data.Quotations.Select(q => q.Id).DefaultIfEmpty(700).Max() + 1,
                    CustomerId = c.Account.Id,
                    QuoteReference = reference,
                    DateOfQuote = DateTime.Now,
                    Quotation = Trim(quotation)
                };
                saved.Details = Details(c.Store, c.Account, saved, lane, DateTime.Now);
                if (saved.Details.Count == 0)
                    return Fail<string>(ResponseStatusEnum.ERROR, NoService(c.Store, lane));
                c.Store.Data.Quotations.Add(saved);
                string done = $"Your quotation has been saved with the reference {reference}.";
                return Ok(done, done);
            });

            // GetQuoteReferenceListApiCall: the customer's saved quotations, newest first (Name = reference, Value = id).
            Api.Map(app, store, "GET", "/QuickQuote/GetQuoteReferenceList", c =>
                Ok(c.Store.Data.Quotations.Where(q => q.CustomerId == c.Account.Id).OrderByDescending(Date).ThenByDescending(q => q.Id)
                    .Select(q => new ListItemDTO { Name = q.QuoteReference, Value = q.Id.ToString(Invariant) }).ToList()));

            // GetSavedQuoteDetailApiCall: ?quotationId=.
            Api.Map(app, store, "GET", "/QuickQuote/GetSavedQuoteDetail", c =>
            {
                SavedQuote saved = long.TryParse(c.Query("quotationId"), out long id)
                    ? c.Store.Data.Quotations.FirstOrDefault(q => q.Id == id && q.CustomerId == c.Account.Id) : null;
                if (saved == null)
                    return Fail<SavedQuoteDetailsResDTO>(ResponseStatusEnum.NO_RECORD_FOUND, "This quotation was not found.");
                if (saved.Details == null)
                {
                    Read(c.Store, saved.Quotation, out Lane lane);
                    saved.Details = Details(c.Store, c.Account, saved, lane, Date(saved).AddHours(9));
                }
                return Ok(SavedDetail(c.Store, saved));
            });

            // BookNowApiCall: body BookQuoteRequest; answers the shipping order the address screen loads, priced again on the server.
            Api.Map(app, store, "POST", "/QuickQuote/BookNow", async c =>
            {
                var request = await c.Body<BookQuoteRequest>();
                string problem = BookNow(c.Store, c.Account, request, out ShippingOrderModel order);
                return problem != null ? Fail<ShippingOrderModel>(ResponseStatusEnum.ERROR, problem) : Ok(order);
            });
        }

        private static DateTime Date(SavedQuote q) => q.DateOfQuote != default ? q.DateOfQuote : DateTime.Today.AddDays(-q.days_ago);

        private static bool IsPallet(QuotationDTO q) =>
            string.Equals(q.PackageType?.Value, "Pallet", StringComparison.OrdinalIgnoreCase) || string.Equals(q.PackageType?.Key, "Pallet", StringComparison.OrdinalIgnoreCase)
            || (q.PackageTypeName ?? "").Contains("Pallet", StringComparison.OrdinalIgnoreCase);

        private static bool IsDocument(PackageDTO type) =>
            type != null && (type.Value == "01" || string.Equals(type.Key, "Document", StringComparison.OrdinalIgnoreCase));

        private static string NoService(Store store, Lane lane) =>
            $"No service is available from {store.Country(lane.From)?.Name ?? lane.From} to {store.Country(lane.To)?.Name ?? lane.To}.";

        /// <summary>The lane of a quotation, or what is wrong with it.</summary>
        public static string Read(Store store, QuotationDTO q, out Lane lane)
        {
            lane = null;
            if (q == null)
                return "No quotation was sent.";
            string from = !string.IsNullOrWhiteSpace(q.CollectionCountryCode) ? q.CollectionCountryCode : q.CollectionCountry?.Code;
            string to = !string.IsNullOrWhiteSpace(q.DeliveryCountryCode) ? q.DeliveryCountryCode : q.DeliveryCountry?.Code;
            if (store.Country(from) == null)
                return "Please choose the collection country.";
            if (store.Country(to) == null)
                return "Please choose the delivery country.";
            List<Parcel> parcels = Pricing.Parcels(q.PackageDetail);
            if (!IsPallet(q) && (parcels.Count == 0 || parcels.Any(p => p.Weight <= 0)))
                return "Please enter the weight of every package.";
            bool documents = IsDocument(q.PackageType);
            lane = new Lane
            {
                From = store.Country(from).Code, To = store.Country(to).Code,
                FromCity = q.CollectionCity, ToCity = q.DeliveryCity, FromPostCode = q.CollectionPostCode, ToPostCode = q.DeliveryPostCode,
                Parcels = parcels, Documents = documents, Residential = q.IsDeliveryResidential,
                InsuredValue = q.AddInsurance ? q.InsuranceGoodsValue : 0m,
                PackageTypeCode = q.PackageType?.Value ?? (documents ? "01" : "02"),
                PackageTypeName = q.PackageType?.Key ?? (documents ? "Document" : "Non_Document"),
                Mode = (ShipmentMode)q.ShipmentMode
            };
            return null;
        }

        private static QuotationDTO Trim(QuotationDTO q)
        {
            var copy = JsonConvert.DeserializeObject<QuotationDTO>(JsonConvert.SerializeObject(q));
            copy.ServiceRateList = null;
            copy.ObjAvailableServicesAndRates = null;
            copy.ErrorMessageList = null;
            return copy;
        }

        private static List<QuoteDetailDTO> Details(Store store, Account account, SavedQuote saved, Lane lane, DateTime when)
        {
            if (lane == null)
                return new List<QuoteDetailDTO>();
            return Pricing.Lane(store, lane.From, lane.To).Select(r => Pricing.Offer(store, account, r, lane, when)).OrderBy(o => Pricing.Dec(o.Total))
                .Select((o, i) => new QuoteDetailDTO
                {
                    Id = (int)saved.Id * 100 + i + 1,
                    QuotationId = (int)saved.Id,
                    ServiceName = o.ServiceName,
                    ServiceTypeName = o.ServiceTypeName,
                    ServiceIdServiceTypeCode = o.ServiceId_ServiceTypeCode,
                    BasePrice = o.QuoteDetail.BaseCharge.ToString("0.00", Invariant),
                    FuelCharge = o.QuoteDetail.FuelSurcharge.ToString("0.00", Invariant),
                    InsuranceCharge = o.QuoteDetail.InsuredCharge.ToString("0.00", Invariant),
                    ResidentialCharge = o.QuoteDetail.ResidentialCharge.ToString("0.00", Invariant),
                    Vat = o.VAT,
                    Total = o.Total,
                    Pickup = o.Pickup,
                    DeliveryDateTime = o.DeliveryDateTime,
                    PackageType = lane.PackageTypeCode,
                    IsDeliveryTime = true,
                    Mode = (short)o.ServiceTypeCategory,
                    ChargeableWeight = o.QuoteDetail.ChargeableWeight
                }).ToList();
        }

        private static SavedQuoteDetailsResDTO SavedDetail(Store store, SavedQuote saved)
        {
            QuotationDTO q = JsonConvert.DeserializeObject<QuotationDTO>(JsonConvert.SerializeObject(saved.Quotation));
            q.Id = saved.Id;
            q.CustomerId = saved.CustomerId;
            q.QuoteReference = saved.QuoteReference;
            q.DateOfQuote = Date(saved).ToString("dd/MM/yyyy", Invariant);
            SeedCountry from = store.Country(q.CollectionCountryCode ?? q.CollectionCountry?.Code), to = store.Country(q.DeliveryCountryCode ?? q.DeliveryCountry?.Code);
            q.CollectionCountry = from?.ToDTO();
            q.CollectionCountryCode = from?.Code;
            q.CollectionCountryName = from?.Name;
            q.DeliveryCountry = to?.ToDTO();
            q.DeliveryCountryCode = to?.Code;
            q.DeliveryCountryName = to?.Name;
            q.CollectionState ??= from?.States.FirstOrDefault(s => s.Code == q.CollectionStateCode);
            q.DeliveryState ??= to?.States.FirstOrDefault(s => s.Code == q.DeliveryStateCode);
            // The app books a saved quote by these names: Pallet, or Export/Domestic (an export) against Import.
            q.PackageTypeName = IsPallet(q) ? "Pallet" : IsDocument(q.PackageType) ? "Document" : "Non_Document";
            Account owner = store.Data.Accounts.FirstOrDefault(a => a.Id == saved.CustomerId);
            string home = owner?.Country;
            q.ShipmentType = from?.Code == to?.Code ? "Domestic"
                : string.Equals(to?.Code, home, StringComparison.OrdinalIgnoreCase) ? "Import" : "Export";
            q.NoOfPackages = (q.PackageDetail ?? new List<PackageDetailDTO>()).Sum(p => Math.Max(1, p.Quantity));
            return new SavedQuoteDetailsResDTO
            {
                quotation = q,
                quoteDetails = saved.Details,
                quotationPackageDetail = (q.PackageDetail ?? new List<PackageDetailDTO>()).Select((p, i) => new QuotationPackageDetailDTO
                {
                    Id = (int)saved.Id * 100 + i + 1, QuotationId = saved.Id, ItemNumber = i + 1,
                    Weight = p.Weight, Length = p.Length, Breath = p.Width, Height = p.Height
                }).ToList()
            };
        }

        private static QuickQuoteInitialize Initialize(Store store, Account account)
        {
            CustomerDetail cd = account.CustomerDetail ?? new CustomerDetail();
            SeedCountry home = store.Country(account.Country) ?? store.Data.Countries.First();
            List<ServiceDTO> carriers = store.Data.Catalogue.Carriers.Where(k => store.Data.Rates.Any(r => Pricing.Carrier(store, r.Carrier)?.Id == k.Id)).ToList();
            WeightUnits weightUnit = account.Preference?.WeightUnit ?? WeightUnits.KG;
            DimensionUnits dimensionUnit = account.Preference?.DimensionUnit ?? DimensionUnits.CM;
            var quote = new QuotationDTO
            {
                CustomerId = account.Id,
                ShipmentType = "Domestic",
                ShipmentMode = (int)ShipmentMode.Domestic,
                CollectionCountry = home.ToDTO(),
                CollectionCountryCode = home.Code,
                CollectionCountryName = home.Name,
                CollectionCity = cd.C_City,
                CollectionPostCode = cd.C_PostalCode,
                CollectionContactName = cd.Name,
                CollectionCompany = cd.CompanyName,
                CollectionAddress1 = cd.C_Address1,
                CollectionAddress2 = cd.C_Address2,
                CollectionAddress3 = cd.C_Address3,
                CollectionPhoneNumber = cd.C_Phone,
                CollectionPhoneDialCode = cd.C_PhoneDialCode,
                CollectionEmail = cd.C_Email,
                DeliveryCountry = home.ToDTO(),
                DeliveryCountryCode = home.Code,
                DeliveryCountryName = home.Name,
                QuoteDefaultDeliverycountry = home.ToDTO(),
                PackageType = new PackageDTO { Key = "Non_Document", Value = "02" },
                PackageTypeName = "Cardboard Boxes",
                PackageDetail = new List<PackageDetailDTO> { new PackageDetailDTO { SNo = 1, Quantity = 1, WeightUnit = weightUnit, DimensionUnit = dimensionUnit } },
                PalletDetail = new PalletDetailDTO(),
                ServiceRateList = new List<Offer>(),
                ErrorMessageList = new List<QuoteRateExceptionDTO>(),
                AllowedServices = carriers.Select(k => new AvailableServiceDTO { Service = k.Name, IsDocument = true, IsNonDocument = true, IsClickable = true }).ToList(),
                ExportServicesCode = carriers.Select(k => k.Code).ToList(),
                ImportServicesCode = carriers.Select(k => k.Code).ToList(),
                FreightServicesCode = new List<string>(),
                ExportServices = carriers,
                ImportServices = carriers,
                FreightServices = new List<ServiceDTO>(),
                // One GetPrice call answers every carrier.
                VanillaQuotePreference = true,
                IsSequentialRateAllowed = false,
                CollectionPointDate = DateTime.Today,
                ContainerSizes = new List<string>(),
                Packaging = store.Data.Packaging
            };
            return new QuickQuoteInitialize
            {
                QuoteVM = quote,
                Countries = store.Data.Countries.Select(x => x.ToDTO()).ToList(),
                CountryPalletways = store.Data.Countries.Select(x => x.ToDTO()).ToList(),
                Recipients = AddressBook.Visible(store, account).Where(r => !string.IsNullOrEmpty(r.Email))
                    .Select(r => new QuotationRecipientDTO { Name = r.Name ?? r.Company, Email = r.Email }).ToList(),
                RecipientPalletways = new List<QuotationRecipientDTO>(),
                PackageShipmentDetail = new PackageShipmentDetailDTO
                {
                    WeightUnit = weightUnit, DimensionUnit = dimensionUnit, Currency = account.Currency,
                    Currencies = store.Data.Catalogue.Currencies, PackageDetail = quote.PackageDetail
                },
                ShowPostcodeFinder = account.Preference?.ShowPostCodeAnyWhere ?? true,
                OrderByTimed = false,
                IsWarrantyEnabled = false
            };
        }

        /// <summary>The shipping order of a chosen offer: the collection and delivery as far as the quote knows them, the service, the packages, the price.</summary>
        public static string BookNow(Store store, Account account, BookQuoteRequest request, out ShippingOrderModel order)
        {
            order = null;
            Offer chosen = request?.AvailableServicesAndRates;
            if (chosen == null)
                return "No service was chosen.";
            string[] ids = (chosen.ServiceId_ServiceTypeCode ?? "").Split('#');
            SeedCountry from = store.Country(chosen.CollectionCountryCode), to = store.Country(chosen.DeliveryCountryCode);
            if (from == null || to == null)
                return "The quote has no collection or delivery country.";
            Rate rate = ids.Length == 2 ? Pricing.Find(store, ids[0], ids[1], Pricing.Zone(store, from.Code, to.Code)) : null;
            if (rate == null)
                return "This service is not available from " + from.Name + " to " + to.Name + ".";
            bool documents = request.PackageType?.Value == "01" || string.Equals(request.PackageType?.Key, "Document", StringComparison.OrdinalIgnoreCase);
            var lane = new Lane
            {
                From = from.Code, To = to.Code, FromCity = chosen.CollectionCity, ToCity = chosen.DeliveryCity,
                FromPostCode = chosen.CollectionPostCode, ToPostCode = chosen.DeliveryPostCode,
                Parcels = Pricing.Parcels(request.PackageDetail), Documents = documents, Residential = chosen.IsResidential
            };
            if (lane.Parcels.Count == 0 || lane.Parcels.Any(p => p.Weight <= 0))
                return "Please enter the weight of every package.";

            ShipmentMode mode = Booking.ModeOf(account, from.Code, to.Code);
            CustomerDetail collection = Booking.Party(store, account, from, chosen.CollectionCity, chosen.CollectionPostCode, chosen.CollectionState,
                chosen.CollectionCompany, chosen.CollectionContactName, chosen.CollectionAddress1, chosen.CollectionAddress2, chosen.CollectionAddress3,
                chosen.CollectionPhoneDialCode, chosen.CollectionPhoneNumber, chosen.CollectionEmail);
            CustomerDetail delivery = Booking.Party(store, account, to, chosen.DeliveryCity, chosen.DeliveryPostCode, chosen.DeliveryState,
                chosen.DeliveryCompany, chosen.DeliveryContactName, chosen.DeliveryAddress1, chosen.DeliveryAddress2, chosen.DeliveryAddress3,
                null, chosen.DeliveryPhoneNumber, chosen.DeliveryEmail);
            collection.IsResidential = chosen.IsCollectionResedential;
            delivery.IsResidential = chosen.IsResidential;
            PackageTypeDTO package = Booking.PackageType(store, documents ? "01" : "02");
            ServiceDTO carrier = Pricing.Carrier(store, rate.Carrier);

            order = new ShippingOrderModel
            {
                customerId = account.Id,
                customerDetail = collection,
                recipientDetail = delivery,
                shippingDetail = new ShippingDetail
                {
                    ShipmentMode = mode,
                    Service = carrier.Name,
                    ServiceId = carrier.Id,
                    ServiceType = rate.ServiceCode,
                    ServiceTypeName = rate.ServiceName,
                    CollectionType = rate.DropOff ? (int)CollectionType.Drop_off_or_Collection_Point : (int)CollectionType.ToBeCollectedToday,
                    PackageTypeId = package.Id,
                    PackageType = package.Code.Split('#').Last(),
                    PackageTypeDescription = package.Name
                },
                shippingOrder = new ShippingOrderDTO(),
                currencyCodeISO = Booking.CurrencyIso(account)
            };
            PackageShipmentDetailDTO detail = order.shippingOrder.PackageShipmentDetail;
            detail.Service = carrier;
            detail.ServiceType = new ServiceTypeDTO { Code = rate.ServiceCode, Name = rate.ServiceName };
            detail.Package = package;
            detail.PackageDetail = request.PackageDetail ?? new List<PackageDetailDTO>();
            detail.PalletDetail = request.PalletDetail;
            detail.NoOfPackages = detail.PackageDetail.Sum(p => Math.Max(1, p.Quantity));
            detail.CollectionDropOffId = chosen.CollectionDropOffId;
            detail.CollectionDropOffDescription = chosen.CollectionDropOffDescription;
            detail.CollectionDropOffStreet = chosen.CollectionDropOffStreet;
            detail.CollectionDropOffCity = chosen.CollectionDropOffCity;
            detail.CollectionDropOffPostCode = chosen.CollectionDropOffPostCode;
            detail.CollectionDropOffLatitude = chosen.CollectionDropOffLatitude;
            detail.CollectionDropOffLongitude = chosen.CollectionDropOffLongitude;
            detail.CollectionDropOffAddress = chosen.CollectionDropOffAddress;
            detail.isCollectionDropOff = rate.DropOff;
            Booking.Fill(store, account, order);
            order.quoteDetail = Pricing.Price(store, rate, from.Code, to.Code, account.Country, lane.Chargeable, lane.Residential, 0m, package.Name, DateTime.Now);
            return null;
        }
    }
}
