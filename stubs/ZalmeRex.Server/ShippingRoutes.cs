// The ZalmeRex server stand-in: booking a shipment (/ShippingOrder/*, /ImportShippingOrder/*, /PalletShippingCompleted/DoShipment),
// the address book (/AddressBook/*) and the postcode finder (/PostCodeAnywhere/*), with the shipment record they keep.
using System.Globalization;
using DortaRen;
using Newtonsoft.Json;
using ZalmeRex.Model.Common.GlobalTypes;
using ZalmeRex.Model.Customer;
using ZalmeRex.Model.Customer.Recipient;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.Customer.ShippingOrder;
using ZalmeRex.Model.Customer.ShippingOrder.ShippingOrderModel;
using ZalmeRex.Model.Enums;
using ZalmeRex.Model.NetworkModels;
using static ZalmeRex.Server.Api;
using Address = ZalmeRex.Model.Common.Address.Address;
using AddlShipmentDetail = ZalmeRex.Model.Common.AddlShipmentDetail.AddlShipmentDetail;
using BillingDetail = ZalmeRex.Model.Common.BillingDetail.BillingDetail;
using CustomerDetail = ZalmeRex.Model.Common.CustomerDetail.CustomerDetail;
using ModelConstants = ZalmeRex.Model.Common.Constants.Constants;
using QuoteDetail = ZalmeRex.Model.Common.QuoteDetail.QuoteDetail;
using ShippingDetail = ZalmeRex.Model.Common.ShippingDetail.ShippingDetail;
using ServiceTypeCategory = ZalmeRex.Model.Common.AvailableServicesAndRates.ServiceTypeCategory;

namespace ZalmeRex.Server
{
    /// <summary>What a shipment record keeps beyond the booking history's columns. The seed gives the receiver's company,
    /// contact and postcode; the rest is filled from the history's columns and the account the first time a route needs it.</summary>
    public partial class Shipment
    {
        public ShippingAddressDTO receiver { get; set; }
        /// <summary>The collection party; absent in the seed: the account's own address.</summary>
        public ShippingAddressDTO shipper { get; set; }
        /// <summary>The packages in kg and cm.</summary>
        public List<PackageDetailDTO> packages { get; set; }
        /// <summary>The customs value of the goods.</summary>
        public decimal declared_value { get; set; }
        /// <summary>The goods lines of the commercial invoice.</summary>
        public List<CommodityDescriptionDTO> goods { get; set; }
        /// <summary>The customs details as entered (reason for export, EORI, receiver's tax id, invoice number).</summary>
        public AdditionalShipmentDTO customs { get; set; }
        public string signed_by { get; set; }
        public string alternate_tracking_no { get; set; }
        public string plugin { get; set; }
        /// <summary>When the carrier is booked to collect it (not yet collected).</summary>
        public DateTime? collection_at { get; set; }
        public string collection_close { get; set; }
        public string collection_location { get; set; }
        /// <summary>The shipping order as the app booked it.</summary>
        public ShippingOrderModel order { get; set; }
    }

    /// <summary>An address the postcode finder knows.</summary>
    public class PostcodeAddress
    {
        public string Id { get; set; }
        public string CountryCode { get; set; }
        public string PostCode { get; set; }
        public string Company { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
    }

    public partial class Seed
    {
        public List<PostcodeAddress> Postcodes { get; set; } = new List<PostcodeAddress>();
    }

    public partial class Store
    {
        private readonly Dictionary<int, int> _recipientOwners = new Dictionary<int, int>();

        /// <summary>Recipient id to the account that added it; the seed's recipients are the company's shared address book.</summary>
        public IDictionary<int, int> RecipientOwners => _recipientOwners;

        public int NewShipmentId() => Data.Shipments.Select(s => s.id).DefaultIfEmpty(5000).Max() + 1;

        /// <summary>A new tracking number in the carrier's own format, unused so far.</summary>
        public string NewTrackingNumber(string carrier)
        {
            string Digits(int n) => string.Concat(Enumerable.Range(0, n).Select(_ => (char)('0' + Random.Shared.Next(10))));
            while (true)
            {
                string number = (carrier ?? "").ToUpperInvariant() switch
                {
                    "DHL" => "JD01460000" + Digits(10),
                    "UPS" => "1Z999AA1" + Digits(10),
                    "FEDEX" => "7946" + Digits(8),
                    "DPD" => "1550" + Digits(10),
                    "PARCELFORCE" => "PB" + Digits(10) + "GB",
                    _ => "ZR" + Digits(12)
                };
                if (!Data.Shipments.Any(s => s.master_tracking_no == number))
                    return number;
            }
        }
    }

    /// <summary>Reading a stored shipment: its parties, packages, goods, charges and status, filled in from what is known.</summary>
    public static class Shipments
    {
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
        public const string PhoneSeparator = @"/\@$~^";

        public static decimal Dec(string text) => Pricing.Dec(text);

        public static Account Owner(Store store, Shipment s) => store.Data.Accounts.FirstOrDefault(a => a.Id == s.customer_id);

        /// <summary>A country's code from its code or name.</summary>
        public static string CountryCodeOf(Store store, string codeOrName) =>
            string.IsNullOrWhiteSpace(codeOrName) ? null
            : (store.Country(codeOrName) ?? store.Data.Countries.FirstOrDefault(x => string.Equals(x.Name, codeOrName.Trim(), StringComparison.OrdinalIgnoreCase)))?.Code;

        public static string CurrencySymbol(Store store, Shipment s) => Owner(store, s)?.Currency ?? "£";

        public static string Phone(ShippingAddressDTO a) =>
            string.Join(" ", new[] { a?.PhoneDialCode, a?.Phone }.Where(x => !string.IsNullOrWhiteSpace(x)));

        /// <summary>A phone as the history's columns keep it: dial code and number joined by the app's separator.</summary>
        public static string JoinPhone(string dialCode, string phone) =>
            string.IsNullOrEmpty(dialCode) ? phone ?? "" : dialCode + PhoneSeparator + (phone ?? "");

        private static void SplitPhone(string value, out string dialCode, out string phone)
        {
            string[] parts = (value ?? "").Split(new[] { PhoneSeparator }, StringSplitOptions.None);
            dialCode = parts.Length > 1 ? parts[0] : "";
            phone = parts.Length > 1 ? parts[1] : parts[0];
        }

        public static ShippingAddressDTO Shipper(Store store, Shipment s)
        {
            if (s.shipper == null)
            {
                var cd = Owner(store, s)?.CustomerDetail ?? new ZalmeRex.Model.Common.CustomerDetail.CustomerDetail();
                s.shipper = new ShippingAddressDTO
                {
                    Company = cd.CompanyName, ContactName = cd.Name, Address1 = cd.C_Address1, Address2 = cd.C_Address2, Address3 = cd.C_Address3,
                    City = s.origin_city ?? cd.C_City, PostalCode = cd.C_PostalCode, CountryCode = s.origin_country ?? cd.C_CountryCode,
                    StateCode = s.origin_state ?? cd.C_State, PhoneDialCode = cd.C_PhoneDialCode, Phone = cd.C_Phone, Email = cd.C_Email
                };
            }
            s.shipper.CountryName = store.Country(s.shipper.CountryCode)?.Name ?? s.shipper.CountryName;
            return s.shipper;
        }

        public static ShippingAddressDTO Receiver(Store store, Shipment s)
        {
            ShippingAddressDTO r = s.receiver ??= new ShippingAddressDTO();
            if (string.IsNullOrEmpty(r.Address1)) r.Address1 = s.destination_address ?? "";
            if (string.IsNullOrEmpty(r.City)) r.City = s.destination_city ?? "";
            if (string.IsNullOrEmpty(r.StateCode)) r.StateCode = s.destination_state ?? "";
            if (string.IsNullOrEmpty(r.CountryCode)) r.CountryCode = s.destination_country ?? "";
            if (string.IsNullOrEmpty(r.Phone) && !string.IsNullOrEmpty(s.dest_phone))
            {
                SplitPhone(s.dest_phone, out string dial, out string phone);
                r.PhoneDialCode = dial;
                r.Phone = phone;
            }
            if (string.IsNullOrEmpty(r.Email)) r.Email = s.dest_email ?? "";
            r.CountryName = store.Country(r.CountryCode)?.Name ?? r.CountryName;
            return r;
        }

        public static bool IsDocuments(Shipment s) =>
            s.order?.shippingOrder?.PackageShipmentDetail?.Package?.Code?.EndsWith("#01") == true;

        /// <summary>Goods crossing a border need customs papers (commercial invoice, extended description, indemnity bond).</summary>
        public static bool NeedsCustoms(Shipment s) =>
            !string.Equals(s.origin_country, s.destination_country, StringComparison.OrdinalIgnoreCase) && !IsDocuments(s);

        public static List<PackageDetailDTO> Packages(Shipment s)
        {
            if (s.packages == null || s.packages.Count == 0)
            {
                int pieces = Math.Max(1, s.pieces);
                s.packages = new List<PackageDetailDTO>
                {
                    new PackageDetailDTO { SNo = 1, Quantity = pieces, Weight = Math.Round(s.total_weight / pieces, 2).ToString("0.##", Invariant) }
                };
            }
            return s.packages;
        }

        /// <summary>"30x20x10 cm 2.5 kg" per package, joined by commas (the app shows one per line).</summary>
        public static string Dimensions(IEnumerable<PackageDetailDTO> packages) =>
            string.Join(", ", packages.Select(p =>
            {
                string weight = Dec(p.Weight).ToString("0.##", Invariant) + " kg";
                string size = Dec(p.Length) > 0 ? $"{Dec(p.Length):0.##}x{Dec(p.Width):0.##}x{Dec(p.Height):0.##} cm " : "";
                return (p.Quantity > 1 ? p.Quantity + " @ " : "") + size + weight;
            }));

        /// <summary>The goods lines; without any, one line made from the contents, the pieces and the declared value (commodity code from a matching product).</summary>
        public static List<CommodityDescriptionDTO> Goods(Store store, Shipment s)
        {
            if (s.goods != null && s.goods.Count > 0)
                return s.goods;
            var product = store.Data.Products.FirstOrDefault(p => p.customer_id == s.customer_id && !string.IsNullOrEmpty(p.product_name) && !string.IsNullOrEmpty(s.shipment_contents)
                && (s.shipment_contents.Contains(p.product_name, StringComparison.OrdinalIgnoreCase)
                    || p.product_name.Contains(s.shipment_contents.TrimEnd('s'), StringComparison.OrdinalIgnoreCase)));
            int pieces = Math.Max(1, s.pieces);
            decimal value = s.declared_value > 0 ? s.declared_value : (product?.declared_value ?? 0m) * pieces;
            return new List<CommodityDescriptionDTO>
            {
                new CommodityDescriptionDTO
                {
                    RowNumber = 1, Description = s.shipment_contents, HTSNo = product?.HTS_number ?? "",
                    Quantity = pieces.ToString(Invariant), UnitPrice = Math.Round(value / pieces, 2).ToString("0.00", Invariant),
                    LineTotal = value.ToString("0.00", Invariant), CountryCode = CountryCodeOf(store, product?.country) ?? s.origin_country,
                    Weight = s.total_weight.ToString("0.##", Invariant)
                }
            };
        }

        public static string InvoiceNumber(Shipment s) =>
            !string.IsNullOrWhiteSpace(s.customs?.InvoiceNumber) ? s.customs.InvoiceNumber : "CI-" + s.id.ToString(Invariant);

        /// <summary>The charges with a value, by name.</summary>
        public static IEnumerable<(string Name, decimal Value)> Charges(Shipment s)
        {
            var all = new (string, decimal)[]
            {
                ("Base charge", s.quoted_base), ("Fuel surcharge", s.quoted_fuel), ("Insurance", s.quoted_insurance),
                ("Residential charge", s.quoted_residential_charge), ("Residential fuel surcharge", s.quoted_residential_fuel_surcharge),
                ("Additional handling", s.quoted_additionalhandlingsurcharge), ("Administration charge", s.quoted_administrationcharge),
                ("Extended area surcharge", s.quoted_extareasurcharge), ("Large package surcharge", s.quoted_largepackagesurcharge),
                ("Miscellaneous", s.quoted_misc_charge), ("VAT", s.quoted_vat)
            };
            return all.Where(c => c.Item2 != 0);
        }

        // ---------- Status ----------

        private static bool Has(ShipmentEvent e, params string[] words) => words.Any(w => (e.status ?? "").Contains(w, StringComparison.OrdinalIgnoreCase));

        public static bool IsDeliveredEvent(ShipmentEvent e) => Has(e, "deliver") && !Has(e, "exception", "out for delivery", "attempt", "failed");

        public static bool IsPickupEvent(ShipmentEvent e) => Has(e, "picked up", "collected", "collection");

        public static IEnumerable<ShipmentEvent> Events(Shipment s) => (s.events ?? new List<ShipmentEvent>()).OrderBy(e => e.date);

        public static ShipmentEvent DeliveredEvent(Shipment s) => s.is_shipment_delivered == true ? Events(s).LastOrDefault(IsDeliveredEvent) ?? Events(s).LastOrDefault() : null;

        /// <summary>The carrier has it (or had it): an event was scanned, or it is delivered.</summary>
        public static bool IsCollected(Shipment s) => s.is_shipment_delivered == true || Events(s).Any();

        /// <summary>The app's status codes: BOOKED IN, PICKED UP, IN TRANSIT, OUT FOR DELIVERY, DELIVERED, EXCEPTION, VOIDED.</summary>
        public static string StatusCode(Shipment s)
        {
            if (s.voided == true) return "VOIDED";
            if (s.is_shipment_delivered == true) return "DELIVERED";
            if (!string.IsNullOrEmpty(s.shipment_status_error)) return "EXCEPTION";
            ShipmentEvent last = Events(s).LastOrDefault();
            if (last == null) return "BOOKED IN";
            if (Has(last, "out for delivery")) return "OUT FOR DELIVERY";
            if (IsPickupEvent(last)) return "PICKED UP";
            return "IN TRANSIT";
        }

        public static string StatusText(Shipment s)
        {
            string code = StatusCode(s);
            ShipmentEvent delivered = DeliveredEvent(s);
            return code == "DELIVERED" && delivered != null ? "Delivered " + delivered.date.ToString("dd/MM/yyyy HH:mm", Invariant)
                : code == "EXCEPTION" ? "Exception: " + s.shipment_status_error
                : Invariant.TextInfo.ToTitleCase(code.ToLowerInvariant());
        }

        /// <summary>The expected delivery: the booked service's transit days from the collection.</summary>
        public static DateTime? ExpectedDelivery(Store store, Shipment s)
        {
            Rate rate = Pricing.ByServiceId(store, s.service_id ?? 0, Pricing.Zone(store, s.origin_country, s.destination_country));
            ShipmentEvent pickup = Events(s).FirstOrDefault(IsPickupEvent) ?? Events(s).FirstOrDefault();
            if (rate == null || pickup == null)
                return null;
            return Pricing.DeliveryDate(rate, pickup.date).AddHours(Pricing.Category(rate) == ServiceTypeCategory.NonSurfaceExport ? 12 : 18);
        }

        /// <summary>Fills what the seed leaves out (parties, packages, the split of the quoted total, payment), once.</summary>
        public static void Complete(Store store, Shipment s)
        {
            Shipper(store, s);
            Receiver(store, s);
            Packages(s);
            s.paymentmode ??= "Account";
            s.payment_method_used ??= "Account";
            s.commercial_invoice = NeedsCustoms(s);
            if (string.IsNullOrEmpty(s.package_dimensions))
                s.package_dimensions = Dimensions(s.packages);
            if (s.total_dim_weight == 0)
                s.total_dim_weight = Pricing.Volumetric(Pricing.Parcels(s.packages, WeightUnits.KG, DimensionUnits.CM));
            if (s.quoted_total > 0 && s.quoted_base == 0)
            {
                // The seed gives only the total: split it by the service's fuel rate and the VAT of a domestic shipment.
                Rate rate = Pricing.ByServiceId(store, s.service_id ?? 0, Pricing.Zone(store, s.origin_country, s.destination_country));
                bool vat = string.Equals(s.origin_country, s.destination_country, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(s.origin_country, Owner(store, s)?.Country, StringComparison.OrdinalIgnoreCase);
                decimal net = vat ? Math.Round(s.quoted_total / (1 + Pricing.VatPercent / 100m), 2) : s.quoted_total;
                s.quoted_vat = s.quoted_total - net;
                s.quoted_base = Math.Round(net / (1 + (rate?.FuelPercent ?? 0m) / 100m), 2);
                s.quoted_fuel = net - s.quoted_base;
            }
            if (s.is_shipment_delivered == true && string.IsNullOrEmpty(s.signed_by))
            {
                ShipmentEvent delivered = DeliveredEvent(s);
                int at = delivered?.status?.IndexOf("signed by ", StringComparison.OrdinalIgnoreCase) ?? -1;
                s.signed_by = at >= 0 ? delivered.status.Substring(at + 10).Trim() : null;
            }
        }

        /// <summary>The shipment as the booking history shows it: the app's status codes and date formats.</summary>
        public static ZalmeRex.Model.Common.TrackingsHistoryData View(Store store, Shipment s)
        {
            Complete(store, s);
            // A copy of the history's columns only (the record's own fields stay on the server).
            var view = JsonConvert.DeserializeObject<ZalmeRex.Model.Common.TrackingsHistoryData>(JsonConvert.SerializeObject(s));
            string code = StatusCode(s);
            ShipmentEvent delivered = DeliveredEvent(s);
            view.shipment_status = code == "DELIVERED" && delivered != null ? delivered.date.ToString("dd/MM/yyyy HH:mm:ss", Invariant) + ", DELIVERED" : code;
            view.origin_address = s.shipper.Address1;
            view.origin_address1 = s.shipper.Address1;
            view.origin_address2 = s.shipper.Address2;
            view.origin_address3 = s.shipper.Address3;
            view.destination_address1 = s.receiver.Address1;
            view.destination_address2 = s.receiver.Address2;
            view.destination_address3 = s.receiver.Address3;
            view.origin_state = s.shipper.StateCode;
            view.origin_phone = JoinPhone(s.shipper.PhoneDialCode, s.shipper.Phone);
            view.origin_email = s.shipper.Email;
            view.destination_address = s.receiver.Address1;
            view.dest_phone = JoinPhone(s.receiver.PhoneDialCode, s.receiver.Phone);
            view.dest_email = s.receiver.Email;
            view.watch_status = s.watch_status == true;
            DateTime? scheduled = IsCollected(s) ? (Events(s).FirstOrDefault(IsPickupEvent) ?? Events(s).FirstOrDefault())?.date ?? s.collection_at : s.collection_at;
            view.scheduled = scheduled.HasValue ? scheduled.Value.ToString("dd/MM/yyyy", Invariant) + "<br/>" + scheduled.Value.ToString("HH:mm:ss", Invariant) : null;
            return view;
        }

        /// <summary>A shipment of the account by id, filled in; null when it is not the account's.</summary>
        public static Shipment Find(Store store, Account account, int id)
        {
            Shipment s = store.Data.Shipments.FirstOrDefault(x => x.id == id && x.customer_id == account.Id);
            if (s != null)
                Complete(store, s);
            return s;
        }
    }

    /// <summary>The shipping order the booking screens pass back and forth, filled and checked.</summary>
    public static class Booking
    {
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        public static CustomerDetail FromAccount(Account account)
        {
            var copy = JsonConvert.DeserializeObject<CustomerDetail>(JsonConvert.SerializeObject(account.CustomerDetail ?? new CustomerDetail()));
            copy.Password = null;
            copy.Id = account.Id;
            return copy;
        }

        private static string Norm(string postcode) => (postcode ?? "").Replace(" ", "").ToUpperInvariant();

        /// <summary>A party of a quote: the account itself when it is the account's own place, else a new one from what the quote knows.</summary>
        public static CustomerDetail Party(Store store, Account account, SeedCountry country, string city, string postcode, string state, string company,
            string contact, string address1, string address2, string address3, string dialCode, string phone, string email)
        {
            CustomerDetail own = FromAccount(account);
            if (string.Equals(country.Code, own.C_CountryCode, StringComparison.OrdinalIgnoreCase)
                && (string.IsNullOrEmpty(postcode) || Norm(postcode) == Norm(own.C_PostalCode)))
            {
                if (!string.IsNullOrWhiteSpace(contact)) own.Name = contact;
                return own;
            }
            return new CustomerDetail
            {
                C_CountryCode = country.Code, C_Country = country.Name, C_City = city, C_PostalCode = postcode, C_State = state,
                CompanyName = company, Name = contact, C_Address1 = address1, C_Address2 = address2, C_Address3 = address3,
                C_PhoneDialCode = dialCode ?? country.DialCode, C_Phone = phone, C_Email = email
            };
        }

        public static ShipmentMode ModeOf(Account account, string from, string to) =>
            string.Equals(to, account.Country, StringComparison.OrdinalIgnoreCase) && !string.Equals(from, account.Country, StringComparison.OrdinalIgnoreCase)
                ? ShipmentMode.Import : ShipmentMode.Export;

        public static string CurrencyIso(Account account) => account.Currency switch { "€" => "EUR", "$" => "USD", _ => "GBP" };

        /// <summary>The carriers' code of a package type (the app reads the part after '#'): 01 document, 02 parcel, PAL pallet.</summary>
        private static string AppCode(PackageTypeDTO p) =>
            (p.Code ?? "").ToUpperInvariant() switch { "DOCUMENT" => "01", "PALLET" => "PAL", _ => "02" };

        public static List<PackageTypeDTO> PackageTypes(Store store, bool withPallets = false) =>
            store.Data.Catalogue.Packages.Where(p => withPallets || AppCode(p) != "PAL")
                .Select(p => new PackageTypeDTO { Id = p.Id, Uid = p.Uid, Name = p.Name, Code = p.Id.ToString(Invariant) + "#" + AppCode(p) }).ToList();

        /// <summary>A package type by its carriers' code ("01", "02") or its full code ("1#02").</summary>
        public static PackageTypeDTO PackageType(Store store, string code)
        {
            string part = (code ?? "").Split('#').Last();
            return PackageTypes(store, true).FirstOrDefault(p => p.Code.Split('#').Last() == part) ?? PackageTypes(store).First();
        }

        public static bool IsDocuments(ShippingOrderModel order) =>
            order?.shippingOrder?.PackageShipmentDetail?.Package?.Code?.Split('#').Last() == "01";

        public static ShippingAddressDTO Address(Store store, CustomerDetail d)
        {
            d ??= new CustomerDetail();
            SeedCountry country = store.Country(d.C_CountryCode);
            return new ShippingAddressDTO
            {
                Company = d.CompanyName ?? "", ContactName = d.Name ?? "", Reference = d.reference ?? "", Address1 = d.C_Address1 ?? "", Address2 = d.C_Address2 ?? "",
                Address3 = d.C_Address3 ?? "", City = d.C_City ?? "", PostalCode = d.C_PostalCode ?? "", StateCode = d.C_State ?? "",
                CountryCode = country?.Code ?? d.C_CountryCode ?? "", CountryName = country?.Name ?? d.C_Country ?? "",
                PhoneDialCode = d.C_PhoneDialCode ?? "", Phone = d.C_Phone ?? "", Email = d.C_Email ?? "", Residential = d.IsResidential
            };
        }

        public static CustomerDetail Detail(Store store, ShippingAddressDTO a, int id = 0) => new CustomerDetail
        {
            Id = id, CompanyName = a.Company, Name = a.ContactName, reference = a.Reference, C_Address1 = a.Address1, C_Address2 = a.Address2,
            C_Address3 = a.Address3, C_City = a.City, C_PostalCode = a.PostalCode, C_State = a.StateCode, C_CountryCode = a.CountryCode,
            C_Country = store.Country(a.CountryCode)?.Name ?? a.CountryName, C_PhoneDialCode = a.PhoneDialCode, C_Phone = a.Phone, C_Email = a.Email,
            IsResidential = a.Residential
        };

        /// <summary>Completes a shipping order: the parties (the account where none is given), the lists the screens choose from,
        /// the chosen service, package type and packages, and the addresses of the order as the parties say.</summary>
        public static void Fill(Store store, Account account, ShippingOrderModel order, ShipmentMode? mode = null)
        {
            order.customerId = account.Id;
            order.shippingDetail ??= new ShippingDetail { ShipmentMode = mode ?? ShipmentMode.Export };
            if (mode.HasValue)
                order.shippingDetail.ShipmentMode = mode.Value;
            bool import = order.shippingDetail.ShipmentMode == ShipmentMode.Import;
            order.customerDetail ??= import ? new CustomerDetail() : FromAccount(account);
            order.recipientDetail ??= import ? FromAccount(account) : new CustomerDetail();
            // The app takes the customer's id from the collection party.
            order.customerDetail.Id = account.Id;
            foreach (CustomerDetail party in new[] { order.customerDetail, order.recipientDetail })
            {
                SeedCountry country = store.Country(party.C_CountryCode) ?? store.Data.Countries.FirstOrDefault(x => string.Equals(x.Name, party.C_Country, StringComparison.OrdinalIgnoreCase));
                if (country != null)
                {
                    party.C_CountryCode = country.Code;
                    party.C_Country = country.Name;
                }
            }

            order.shippingOrder ??= new ShippingOrderDTO();
            order.shippingOrder.CollectionAddress = Address(store, order.customerDetail);
            order.shippingOrder.DeliveryAddress = Address(store, order.recipientDetail);
            PackageShipmentDetailDTO detail = order.shippingOrder.PackageShipmentDetail ??= new PackageShipmentDetailDTO();
            string from = order.customerDetail.C_CountryCode, to = order.recipientDetail.C_CountryCode;
            bool laneKnown = store.Country(from) != null && store.Country(to) != null;
            List<Rate> lane = laneKnown ? Pricing.Lane(store, from, to).ToList() : store.Data.Rates;

            // The service: as chosen on the order, else as the shipping detail names it.
            ShippingDetail sd = order.shippingDetail;
            ServiceDTO carrier = Pricing.Carrier(store, detail.Service?.Id > 0 ? detail.Service.Id.ToString(Invariant) : detail.Service?.Name)
                ?? Pricing.Carrier(store, sd.ServiceId > 0 ? sd.ServiceId.ToString(Invariant) : sd.Service);
            detail.Services = store.Data.Catalogue.Carriers.Where(k => lane.Any(r => Pricing.Carrier(store, r.Carrier)?.Id == k.Id)).ToList();
            if (carrier != null)
            {
                detail.Service = carrier;
                detail.ServiceTypes = lane.Where(r => Pricing.Carrier(store, r.Carrier)?.Id == carrier.Id)
                    .Select(r => new ServiceTypeDTO { Code = r.ServiceCode, Name = r.ServiceName }).ToList();
                string code = !string.IsNullOrEmpty(detail.ServiceType?.Code) ? detail.ServiceType.Code : sd.ServiceType;
                Rate rate = lane.FirstOrDefault(r => Pricing.Carrier(store, r.Carrier)?.Id == carrier.Id
                    && (string.Equals(r.ServiceCode, code, StringComparison.OrdinalIgnoreCase) || string.Equals(r.ServiceName, code, StringComparison.OrdinalIgnoreCase)));
                if (rate != null)
                    detail.ServiceType = new ServiceTypeDTO { Code = rate.ServiceCode, Name = rate.ServiceName };
            }
            else
            {
                detail.ServiceTypes = new List<ServiceTypeDTO>();
            }

            // The package type, in the "id#code" form the app splits.
            detail.PackageTypes = PackageTypes(store);
            string packageCode = detail.Package?.Code ?? (sd.PackageTypeId > 0 ? sd.PackageTypeId + "#" + sd.PackageType : sd.PackageType);
            detail.Package = PackageType(store, string.IsNullOrEmpty(packageCode) ? "02" : packageCode);
            bool documents = IsDocuments(order);
            detail.Content = documents ? Contents.Documents : Contents.Products;

            detail.PackageDetail = detail.PackageDetail?.Where(p => p != null).ToList() ?? new List<PackageDetailDTO>();
            if (detail.PackageDetail.Count == 0)
                detail.PackageDetail.Add(new PackageDetailDTO { SNo = 1, Quantity = 1, WeightUnit = detail.WeightUnit, DimensionUnit = detail.DimensionUnit });
            for (int i = 0; i < detail.PackageDetail.Count; i++)
            {
                detail.PackageDetail[i].SNo = i + 1;
                detail.PackageDetail[i].Quantity = Math.Max(1, detail.PackageDetail[i].Quantity);
            }
            detail.NoOfPackages = detail.PackageDetail.Sum(p => p.Quantity);
            detail.Currency ??= account.Currency;
            detail.Currencies = store.Data.Catalogue.Currencies;
            bool customs = laneKnown && !string.Equals(from, to, StringComparison.OrdinalIgnoreCase) && !documents;
            detail.IsVisibleWeight = true;
            detail.IsVisibleLength = detail.IsVisibleWidth = detail.IsVisibleHeight = !documents;
            detail.IsVisibleCustomValue = customs;
            detail.IsEuropean = store.Country(order.shippingDetail.ShipmentMode == ShipmentMode.Import ? from : to)?.IsEuropean ?? false;
            detail.IsVisibleEnhancedCover = true;
            detail.IsVisibleDangerousGoods = !documents;
            detail.IsVisibleCustomerReference = true;
            detail.IsVisibleServiceType = true;
            detail.LabelDeliveryMethods = new List<ListItemDTO> { new ListItemDTO { Name = "Print label", Value = "1" }, new ListItemDTO { Name = "Email label to the shipper", Value = "2" } };
            detail.LabelDeliveryMethod = string.IsNullOrEmpty(detail.LabelDeliveryMethod) ? "1" : detail.LabelDeliveryMethod;
            detail.CollectionTypes = CollectionTypes();
            detail.CollectionType ??= detail.CollectionTypes.FirstOrDefault(t => t.Value == sd.CollectionType.ToString(Invariant));
            detail.CustomerReference ??= sd.CustomerReference;
            detail.Description ??= sd.Description;

            order.collectionDeliveryCountryCode = new CollectionDeliveryCountryCodeDTO { CollectionCountryCode = from, DeliveryCountryCode = to };
            order.isCommercialInvoiceNotRequired = !customs;
            order.currencyCodeISO = CurrencyIso(account);
            order.InsuranceToolTip = $"Enhanced cover pays up to the declared value of the contents and costs {Pricing.InsurancePercent.ToString("0.#", Invariant)}% of it (at least {account.Currency}{Pricing.InsuranceMinimum:0.00}).";
        }

        public static List<ListItemDTO> CollectionTypes() => new List<ListItemDTO>
        {
            new ListItemDTO { Name = "Collect today", Value = ((int)CollectionType.ToBeCollectedToday).ToString(Invariant) },
            new ListItemDTO { Name = "Add to my next scheduled collection", Value = ((int)CollectionType.Put_Together_in_The_Next_Colections).ToString(Invariant) },
            new ListItemDTO { Name = "Drop off at a shop or collection point", Value = ((int)CollectionType.Drop_off_or_Collection_Point).ToString(Invariant) }
        };

        /// <summary>The service the order has chosen, on its lane.</summary>
        public static Rate ChosenRate(Store store, ShippingOrderModel order)
        {
            PackageShipmentDetailDTO detail = order.shippingOrder?.PackageShipmentDetail;
            if (detail?.Service == null)
                return null;
            string zone = Pricing.Zone(store, order.customerDetail?.C_CountryCode, order.recipientDetail?.C_CountryCode);
            string service = !string.IsNullOrEmpty(detail.ServiceType?.Code) ? detail.ServiceType.Code : order.shippingDetail?.ServiceType;
            return Pricing.Find(store, detail.Service.Id > 0 ? detail.Service.Id.ToString(Invariant) : detail.Service.Name, service, zone);
        }

        public static decimal InsuredValue(PackageShipmentDetailDTO d) =>
            d.InsuranceType == 1 ? Pricing.Dec(d.EnhancedCover) : d.InsuranceType == 2 ? Pricing.Dec(d.WorldOptionCover) : Pricing.Dec(d.AllRiskCargoCover);

        public static Lane LaneOf(Store store, ShippingOrderModel order)
        {
            PackageShipmentDetailDTO d = order.shippingOrder.PackageShipmentDetail;
            bool documents = IsDocuments(order);
            return new Lane
            {
                From = order.customerDetail.C_CountryCode, To = order.recipientDetail.C_CountryCode,
                FromCity = order.customerDetail.C_City, ToCity = order.recipientDetail.C_City,
                FromPostCode = order.customerDetail.C_PostalCode, ToPostCode = order.recipientDetail.C_PostalCode,
                Parcels = Pricing.Parcels(d.PackageDetail, d.WeightUnit, d.DimensionUnit),
                Documents = documents, Residential = order.recipientDetail.IsResidential, InsuredValue = InsuredValue(d),
                PackageTypeCode = d.Package?.Code?.Split('#').Last(), PackageTypeName = d.Package?.Name, Mode = order.shippingDetail.ShipmentMode
            };
        }

        /// <summary>What is missing or wrong in a party's address, or null.</summary>
        public static string AddressProblem(Store store, CustomerDetail d, string role)
        {
            var problems = new List<string>();
            SeedCountry country = store.Country(d?.C_CountryCode);
            if (d == null || country == null)
                return $"Please choose the {role} country.";
            if (string.IsNullOrWhiteSpace(d.CompanyName) && string.IsNullOrWhiteSpace(d.Name)) problems.Add("a company or contact name");
            if (string.IsNullOrWhiteSpace(d.C_Address1)) problems.Add("the first address line");
            if (string.IsNullOrWhiteSpace(d.C_City)) problems.Add("the town or city");
            if (string.IsNullOrWhiteSpace(d.C_PostalCode) && !ModelConstants.IgnorePostCodeTNT.Contains(country.Code)) problems.Add("the postcode");
            if (country.States.Count > 0 && !country.States.Any(s => string.Equals(s.Code, d.C_State, StringComparison.OrdinalIgnoreCase))) problems.Add("the state");
            if (string.IsNullOrWhiteSpace(d.C_Phone)) problems.Add("a phone number");
            return problems.Count == 0 ? null : $"The {role} address needs {string.Join(", ", problems)}.";
        }

        public static string PackagesProblem(Lane lane) =>
            lane.Parcels.Count == 0 || lane.Parcels.Any(p => p.Weight <= 0) ? "Please enter the weight of every package."
            : lane.Parcels.Any(p => p.Length < 0 || p.Width < 0 || p.Height < 0) ? "The sizes of a package cannot be negative."
            : null;

        /// <summary>The order's service priced on its lane, or what stops it.</summary>
        public static string Price(Store store, Account account, ShippingOrderModel order, out Rate rate, out Lane lane, out QuoteDetail quote)
        {
            rate = null;
            quote = null;
            lane = LaneOf(store, order);
            string problem = AddressProblem(store, order.customerDetail, "collection") ?? AddressProblem(store, order.recipientDetail, "delivery") ?? PackagesProblem(lane);
            if (problem != null)
                return problem;
            rate = ChosenRate(store, order);
            if (rate == null)
            {
                string name = order.shippingOrder.PackageShipmentDetail.Service?.Name;
                return string.IsNullOrEmpty(name) ? "Please choose a service."
                    : $"{string.Join(" ", new[] { name, order.shippingOrder.PackageShipmentDetail.ServiceType?.Name ?? order.shippingOrder.PackageShipmentDetail.ServiceType?.Code }.Where(x => !string.IsNullOrEmpty(x)))} does not run from {order.customerDetail.C_Country} to {order.recipientDetail.C_Country}. Please choose another service.";
            }
            quote = Pricing.Price(store, rate, lane.From, lane.To, account.Country, lane.Chargeable, lane.Residential, lane.InsuredValue,
                order.shippingOrder.PackageShipmentDetail.Package?.Name, DateTime.Now);
            return null;
        }

        /// <summary>Copies the chosen service, package type, reference and description into the shipping detail.</summary>
        public static void Describe(ShippingOrderModel order, Rate rate, ServiceDTO carrier)
        {
            PackageShipmentDetailDTO d = order.shippingOrder.PackageShipmentDetail;
            ShippingDetail sd = order.shippingDetail;
            sd.Service = carrier?.Name ?? rate?.Carrier;
            sd.ServiceId = carrier?.Id ?? 0;
            sd.ServiceType = rate?.ServiceCode;
            sd.ServiceTypeName = rate?.ServiceName;
            sd.PackageTypeId = d.Package?.Id ?? 0;
            sd.PackageType = d.Package?.Code?.Split('#').Last();
            sd.PackageTypeDescription = d.Package?.Name;
            sd.Description = !string.IsNullOrWhiteSpace(d.Description) ? d.Description : sd.Description;
            sd.CustomerReference = !string.IsNullOrWhiteSpace(d.CustomerReference) ? d.CustomerReference : sd.CustomerReference;
            if (rate?.DropOff == true)
                sd.CollectionType = (int)CollectionType.Drop_off_or_Collection_Point;
        }

        public static ShippingQuoteDTO QuoteSummary(Lane lane, QuoteDetail quote, Rate rate)
        {
            decimal actual = Pricing.Actual(lane.Parcels), volumetric = Pricing.Volumetric(lane.Parcels);
            return new ShippingQuoteDTO
            {
                TotalWeight = actual.ToString("0.##", Invariant) + " kg",
                DimWeight = volumetric.ToString("0.##", Invariant) + " kg",
                Dimension = string.Join(", ", lane.Parcels.Select(p => (p.Quantity > 1 ? p.Quantity + " x " : "") + $"{p.Length:0.##}x{p.Width:0.##}x{p.Height:0.##} cm")),
                MultiPieces = lane.Parcels.Sum(p => p.Quantity).ToString(Invariant),
                Quotation = new ZalmeRex.Model.Customer.Quote.QuoteDetailDTO
                {
                    ServiceName = quote.ServiceName, ServiceTypeName = quote.ServiceTypeName, ServiceIdServiceTypeCode = $"{quote.serviceId / 10}#{rate.ServiceCode}",
                    BasePrice = quote.BaseCharge.ToString("0.00", Invariant), FuelCharge = quote.FuelSurcharge.ToString("0.00", Invariant),
                    InsuranceCharge = quote.InsuredCharge.ToString("0.00", Invariant), ResidentialCharge = quote.ResidentialCharge.ToString("0.00", Invariant),
                    Vat = quote.VATCharge.ToString("0.00", Invariant), Total = quote.TotalNetCharge.ToString("0.00", Invariant),
                    Pickup = quote.PickupDateTime, DeliveryDateTime = quote.DeliveryDateTime, ChargeableWeight = quote.ChargeableWeight, IsDeliveryTime = true
                }
            };
        }

        /// <summary>The customs screen's lists and its lines: one line from the description (with a matching product's commodity code) unless lines were entered.</summary>
        public static AdditionalShipmentDTO Customs(Store store, Account account, ShippingOrderModel order)
        {
            PackageShipmentDetailDTO d = order.shippingOrder.PackageShipmentDetail;
            Lane lane = LaneOf(store, order);
            AdditionalShipmentDTO a = order.additionalShipment ?? new AdditionalShipmentDTO();
            a.InvoiceDetails = new List<ListItemDTO>
            {
                new ListItemDTO { Name = "Help me generate one", Value = ((int)CommercialInvoice.Help_Me_Generate).ToString(Invariant) },
                new ListItemDTO { Name = "I already have one", Value = ((int)CommercialInvoice.I_Already_Have_One).ToString(Invariant) }
            };
            a.ReasonForExportDetails = new[] { "Sale", "Gift", "Sample", "Return", "Repair", "Personal effects" }
                .Select(r => new ListItemDTO { Name = r, Value = r.ToUpperInvariant().Replace(' ', '_') }).ToList();
            a.ExportTypes = new List<ListItemDTO>
            {
                new ListItemDTO { Name = "Permanent", Value = "P" }, new ListItemDTO { Name = "Temporary", Value = "T" }, new ListItemDTO { Name = "Repair or return", Value = "R" }
            };
            a.Countries = store.Data.Countries.Select(x => x.ToDTO()).ToList();
            if (string.IsNullOrEmpty(a.Invoice)) a.Invoice = ((int)CommercialInvoice.Help_Me_Generate).ToString(Invariant);
            if (string.IsNullOrEmpty(a.ReasonForExport)) a.ReasonForExport = "SALE";
            if (string.IsNullOrEmpty(a.ExportType)) a.ExportType = "P";
            a.InvoiceType ??= 1;
            decimal customValue = d.PackageDetail.Sum(p => p.CustomValue);
            a.CustomValue = customValue.ToString("0.00", Invariant);
            a.Currency = CurrencyIso(account);
            a.CustomvalueCurrencySign = account.Currency;
            a.CountryCode = lane.From;
            a.DestinationCountryCode = lane.To;
            a.IsVisibleGridView = a.Invoice == ((int)CommercialInvoice.Help_Me_Generate).ToString(Invariant);
            if (string.IsNullOrEmpty(a.InvoiceNumber))
                a.InvoiceNumber = "CI-" + DateTime.Today.ToString("yyMMdd", Invariant) + "-" + (store.Data.Shipments.Count(s => s.customer_id == account.Id) + 1).ToString(Invariant);
            if (string.IsNullOrEmpty(a.EORINumber) && !string.IsNullOrEmpty(account.CustomerDetail?.VatNumber))
                a.EORINumber = account.CustomerDetail.VatNumber + "000";
            if (a.SoldToAddress == null || string.IsNullOrEmpty(a.SoldToAddress.Address1))
                a.SoldToAddress = order.shippingOrder.DeliveryAddress ?? Address(store, order.recipientDetail);
            SeedCountry soldTo = store.Country(a.SoldToAddress.CountryCode);
            a.SoldToAddress.Countries = a.Countries;
            a.SoldToAddress.States = soldTo?.States ?? new List<StatesDTO>();
            if (a.AdditionalPackageDescription == null || a.AdditionalPackageDescription.Count == 0 || a.AdditionalPackageDescription.All(l => string.IsNullOrEmpty(l.Description)))
            {
                string description = !string.IsNullOrWhiteSpace(d.Description) ? d.Description : order.shippingDetail.Description;
                var product = store.Data.Products.FirstOrDefault(p => p.customer_id == account.Id && !string.IsNullOrEmpty(description) && !string.IsNullOrEmpty(p.product_name)
                    && (description.Contains(p.product_name, StringComparison.OrdinalIgnoreCase) || p.product_name.Contains(description.TrimEnd('s'), StringComparison.OrdinalIgnoreCase)));
                int quantity = Math.Max(1, d.NoOfPackages);
                decimal unit = product != null ? product.declared_value : Math.Round(customValue / quantity, 2);
                a.AdditionalPackageDescription = new List<CommodityDescriptionDTO>
                {
                    new CommodityDescriptionDTO
                    {
                        RowNumber = 0, Description = product?.product_name ?? description, HTSNo = product?.HTS_number ?? "",
                        Quantity = quantity.ToString(Invariant), UnitPrice = unit.ToString("0.00", Invariant), LineTotal = (unit * quantity).ToString("0.00", Invariant),
                        CountryCode = Shipments.CountryCodeOf(store, product?.country) ?? lane.From, Weight = Pricing.Actual(lane.Parcels).ToString("0.##", Invariant),
                        IsVisibleAdd = true, IsVisibleRemove = true
                    }
                };
            }
            decimal total = 0;
            foreach (CommodityDescriptionDTO line in a.AdditionalPackageDescription)
            {
                decimal lineTotal = Pricing.Dec(line.Quantity) * Pricing.Dec(line.UnitPrice);
                line.LineTotal = lineTotal.ToString("0.00", Invariant);
                total += lineTotal;
            }
            a.Total = account.Currency + total.ToString("0.00", Invariant);
            return a;
        }

        /// <summary>What is wrong with the customs lines, or null.</summary>
        public static string CustomsProblem(Account account, ShippingOrderModel order)
        {
            AdditionalShipmentDTO a = order.additionalShipment;
            if (a == null)
                return "Please fill in the customs details first.";
            if (string.IsNullOrWhiteSpace(a.ReasonForExport))
                return "Please choose the reason for export.";
            if (a.Invoice == ((int)CommercialInvoice.Help_Me_Generate).ToString(Invariant))
            {
                List<CommodityDescriptionDTO> lines = a.AdditionalPackageDescription ?? new List<CommodityDescriptionDTO>();
                if (lines.Count == 0)
                    return "Please describe the goods.";
                for (int i = 0; i < lines.Count; i++)
                {
                    CommodityDescriptionDTO l = lines[i];
                    if (string.IsNullOrWhiteSpace(l.Description) || Pricing.Dec(l.Quantity) <= 0 || Pricing.Dec(l.UnitPrice) <= 0 || string.IsNullOrWhiteSpace(l.HTSNo))
                        return $"Row {i + 1}: please give the description, quantity, unit value and commodity code.";
                }
                decimal total = lines.Sum(l => Pricing.Dec(l.Quantity) * Pricing.Dec(l.UnitPrice));
                decimal customValue = order.shippingOrder.PackageShipmentDetail.PackageDetail.Sum(p => p.CustomValue);
                if (customValue > 0 && Math.Abs(total - customValue) > 0.01m)
                    return $"The goods add up to {account.Currency}{total:0.00} but the customs value of the packages is {account.Currency}{customValue:0.00}.";
            }
            return null;
        }

        public static AddlShipmentDetail CustomsDetail(Store store, ShippingOrderModel order)
        {
            AdditionalShipmentDTO a = order.additionalShipment;
            ShippingAddressDTO sold = a.SoldToAddress ?? order.shippingOrder.DeliveryAddress;
            return new AddlShipmentDetail
            {
                CommercialInvoiceType = (CommercialInvoice)(int)Pricing.Dec(a.Invoice),
                ReceiverTaxId = a.ReceiverTaxId, ExportReason = a.ReasonForExport, EORINumber = a.EORINumber, AdditionalComments = a.AdditionalComments,
                ExportType = a.ExportType, InvoiceNumber = a.InvoiceNumber, ExportReasonOther = a.ReasonForExportOther, InvoiceType = a.InvoiceType,
                TotalCustomValue = (a.AdditionalPackageDescription ?? new List<CommodityDescriptionDTO>()).Sum(l => Pricing.Dec(l.Quantity) * Pricing.Dec(l.UnitPrice)),
                TotalCalculatedValue = a.Total,
                GoodsDetails = (a.AdditionalPackageDescription ?? new List<CommodityDescriptionDTO>()).Select((l, i) => new AddlShipmentDetail.GoodsDetail
                {
                    ItemNumber = i, ProductDescriptionId = i, Description = l.Description, HTSNumber = l.HTSNo, Wt = l.Weight, CountryCode = l.CountryCode,
                    Quantity = l.Quantity, UnitPrice = l.UnitPrice
                }).ToList(),
                SoldToAddress = sold == null ? null : new Address
                {
                    Company = sold.Company, ContactName = sold.ContactName, Address1 = sold.Address1, Address2 = sold.Address2, Address3 = sold.Address3,
                    CityName = sold.City, States = sold.StateCode, PostCode = sold.PostalCode, Country = store.Country(sold.CountryCode)?.Name ?? sold.CountryName,
                    PhoneDialCode = sold.PhoneDialCode, Phone = sold.Phone, EMail = sold.Email
                }
            };
        }

        /// <summary>The billing and collection choices of the order's service.</summary>
        public static BillingDetailDTO Billing(Store store, Account account, ShippingOrderModel order, Rate rate, string baseUrl)
        {
            BillingDetailDTO b = order.shippingOrder.BillingDetails ?? order.objBillingDetail ?? new BillingDetailDTO();
            Lane lane = LaneOf(store, order);
            bool customs = !order.isCommercialInvoiceNotRequired;
            b.TransportationPayorList = new List<ListItemDTO>
            {
                new ListItemDTO { Name = "Sender (my account)", Value = ((int)TransportationPayorTypes.Bill_To_Sender).ToString(Invariant) },
                new ListItemDTO { Name = "Receiver", Value = ((int)TransportationPayorTypes.Bill_To_Receiver).ToString(Invariant) },
                new ListItemDTO { Name = "Third party", Value = ((int)TransportationPayorTypes.Bill_To_3rdParty).ToString(Invariant) }
            };
            if (string.IsNullOrEmpty(b.TransportationPayor)) b.TransportationPayor = ((int)TransportationPayorTypes.Bill_To_Sender).ToString(Invariant);
            b.IsVisibleDuties = customs;
            b.DutiesPayorList = customs ? new List<ListItemDTO>
            {
                new ListItemDTO { Name = "Receiver", Value = ((int)TransportationPayorTypes.Bill_To_Receiver).ToString(Invariant) },
                new ListItemDTO { Name = "Sender (my account)", Value = ((int)TransportationPayorTypes.Bill_To_Sender).ToString(Invariant) },
                new ListItemDTO { Name = "Third party", Value = ((int)TransportationPayorTypes.Bill_To_3rdParty).ToString(Invariant) }
            } : new List<ListItemDTO>();
            if (customs && string.IsNullOrEmpty(b.DutiesPayor)) b.DutiesPayor = ((int)TransportationPayorTypes.Bill_To_Receiver).ToString(Invariant);

            DateTime now = DateTime.Now;
            DateTime pickup = Pricing.PickupDate(rate, now);
            var options = new List<CollectionOptionItemDTO>();
            bool shops = Pricing.DropOffShops(store, rate, lane.From, lane.FromCity).Count > 0;
            if (!rate.DropOff)
            {
                options.Add(new CollectionOptionItemDTO
                {
                    Name = pickup == now.Date ? "Collect today" : "Collect on " + pickup.ToString("dddd dd MMM", Invariant),
                    Value = ((int)CollectionType.ToBeCollectedToday).ToString(Invariant), CanCollectToday = pickup == now.Date, IsRecommended = true,
                    AdditionalText = "Book by " + Pricing.CutOff(rate).ToString(@"hh\:mm", Invariant)
                });
                options.Add(new CollectionOptionItemDTO
                {
                    Name = "Add to my next scheduled collection", Value = ((int)CollectionType.Put_Together_in_The_Next_Colections).ToString(Invariant)
                });
            }
            if (rate.DropOff || shops)
                options.Add(new CollectionOptionItemDTO
                {
                    Name = "Drop off at a " + (Pricing.Carrier(store, rate.Carrier)?.Name ?? rate.Carrier) + " shop",
                    Value = ((int)CollectionType.Drop_off_or_Collection_Point).ToString(Invariant), IsRecommended = rate.DropOff
                });
            b.CollectionScheduleList = options;
            if (string.IsNullOrEmpty(b.CollectionSchedule) || !options.Any(o => o.Value == b.CollectionSchedule))
                b.CollectionSchedule = options.First(o => o.IsRecommended).Value;
            b.IsVisibleCollection = b.IsVisibleCollectionOptions = true;
            b.DateCollection = pickup;
            b.ReadyTimeList = Enumerable.Range(8, 9).Select(h => new ListItemDTO { Name = $"{h:00}:00", Value = $"{h:00}:00" }).ToList();
            b.CloseTimeList = Enumerable.Range(12, 8).Select(h => new ListItemDTO { Name = $"{h:00}:00", Value = $"{h:00}:00" }).ToList();
            if (string.IsNullOrEmpty(b.ReadyTime))
                b.ReadyTime = pickup == now.Date && now.Hour >= 9 ? $"{Math.Min(16, now.Hour + 1):00}:00" : "09:00";
            if (string.IsNullOrEmpty(b.CloseTime)) b.CloseTime = "17:00";
            b.LocationPickUpList = new List<ListItemDTO>
            {
                new ListItemDTO { Name = "Reception", Value = "RECEPTION" }, new ListItemDTO { Name = "Front door", Value = "FRONT_DOOR" },
                new ListItemDTO { Name = "Loading bay", Value = "LOADING_BAY" }
            };
            if (string.IsNullOrEmpty(b.LocationPickUp)) b.LocationPickUp = "RECEPTION";
            b.LocationDescriptionMaxLength = 35;
            if (string.IsNullOrEmpty(b.Email)) b.Email = order.recipientDetail?.C_Email ?? "";
            b.AcceptZalmeRexTerms = b.AcceptZalmeRexTerms || (account.Preference?.AcceptZalmeRexTerms ?? false);
            b.AcceptCarrierTerms = b.AcceptCarrierTerms || (account.Preference?.AcceptCarrierTerms ?? false);
            b.ShowZalmeRexTerms = true;
            b.ZalmeRexTermsLink = baseUrl + "/CommonTerms/Document/terms.html?name=terms";
            b.IsVisibleShip = true;
            return b;
        }

        public static string BillingProblem(ShippingOrderModel order)
        {
            BillingDetailDTO b = order.shippingOrder.BillingDetails ?? order.objBillingDetail;
            if (b == null || string.IsNullOrEmpty(b.TransportationPayor))
                return "Please choose who pays for the transport.";
            string sender = ((int)TransportationPayorTypes.Bill_To_Sender).ToString(Invariant);
            if (b.TransportationPayor != sender && string.IsNullOrWhiteSpace(b.TransportationAcNo))
                return "Please give the account number of whoever pays for the transport.";
            if (!order.isCommercialInvoiceNotRequired && string.IsNullOrEmpty(b.DutiesPayor))
                return "Please choose who pays the duties and taxes.";
            return null;
        }

        /// <summary>Books the order: a new shipment in the store (booked in, not yet collected) with a new tracking number.</summary>
        public static Shipment Book(Store store, Account account, ShippingOrderModel order, Rate rate, Lane lane, QuoteDetail quote)
        {
            ServiceDTO carrier = Pricing.Carrier(store, rate.Carrier);
            Describe(order, rate, carrier);
            PackageShipmentDetailDTO d = order.shippingOrder.PackageShipmentDetail;
            BillingDetailDTO billing = order.shippingOrder.BillingDetails ?? order.objBillingDetail ?? new BillingDetailDTO();
            ShippingAddressDTO from = Address(store, order.customerDetail), to = Address(store, order.recipientDetail);
            bool customs = !string.Equals(lane.From, lane.To, StringComparison.OrdinalIgnoreCase) && !lane.Documents;
            int id = store.NewShipmentId();
            DateTime now = DateTime.Now;
            DateTime pickup = Pricing.PickupDate(rate, now);
            string schedule = billing.CollectionSchedule ?? ((int)CollectionType.ToBeCollectedToday).ToString(Invariant);
            DateTime? collection = rate.DropOff || schedule == ((int)CollectionType.Drop_off_or_Collection_Point).ToString(Invariant) ? null
                : schedule == ((int)CollectionType.Put_Together_in_The_Next_Colections).ToString(Invariant) ? pickup.Add(Pricing.CutOff(rate))
                : pickup.Add(TimeSpan.TryParse(billing.ReadyTime, Invariant, out TimeSpan ready) ? ready : new TimeSpan(9, 0, 0));

            var s = new Shipment
            {
                id = id,
                customer_id = account.Id,
                service_id = Pricing.ServiceId(store, rate),
                importTracking_id = order.shippingDetail.ShipmentMode == ShipmentMode.Import ? id : null,
                carrier = carrier?.Name ?? rate.Carrier,
                service_type = rate.ServiceName,
                master_tracking_no = store.NewTrackingNumber(carrier?.Code ?? rate.Carrier),
                shipment_reference = order.shippingDetail.CustomerReference,
                shipment_contents = order.shippingDetail.Description,
                shipment_type = (int)order.shippingDetail.ShipmentMode,
                pieces = lane.Parcels.Sum(p => p.Quantity),
                total_weight = Pricing.Actual(lane.Parcels),
                total_dim_weight = Pricing.Volumetric(lane.Parcels),
                commercial_invoice = customs,
                bookedin_date = now,
                voided = false,
                is_shipment_delivered = false,
                watch_status = false,
                shipment_status = "Booked in",
                paymentmode = "Account",
                payment_method_used = "Account",
                origin_address = from.Address1, origin_city = from.City, origin_state = from.StateCode, origin_country = from.CountryCode,
                origin_phone = Shipments.JoinPhone(from.PhoneDialCode, from.Phone), origin_email = from.Email,
                destination_address = to.Address1, destination_city = to.City, destination_state = to.StateCode, destination_country = to.CountryCode,
                dest_phone = Shipments.JoinPhone(to.PhoneDialCode, to.Phone), dest_email = to.Email,
                quoted_base = quote.BaseCharge, quoted_fuel = quote.FuelSurcharge, quoted_insurance = quote.InsuredCharge,
                quoted_residential_charge = quote.ResidentialCharge, quoted_vat = quote.VATCharge, quoted_total = quote.TotalNetCharge,
                shipper = from,
                receiver = to,
                packages = lane.Parcels.Select((p, i) => new PackageDetailDTO
                {
                    SNo = i + 1, Quantity = p.Quantity, Weight = p.Weight.ToString("0.###", Invariant), Length = p.Length.ToString("0.##", Invariant),
                    Width = p.Width.ToString("0.##", Invariant), Height = p.Height.ToString("0.##", Invariant)
                }).ToList(),
                declared_value = d.PackageDetail.Sum(p => p.CustomValue),
                customs = customs ? order.additionalShipment : null,
                goods = customs && order.additionalShipment?.AdditionalPackageDescription?.Count > 0 ? order.additionalShipment.AdditionalPackageDescription : null,
                collection_at = collection,
                collection_close = billing.CloseTime,
                collection_location = billing.LocationPickUp,
                order = JsonConvert.DeserializeObject<ShippingOrderModel>(JsonConvert.SerializeObject(order)),
                events = new List<ShipmentEvent>()
            };
            if (s.declared_value == 0 && s.goods != null)
                s.declared_value = s.goods.Sum(l => Pricing.Dec(l.Quantity) * Pricing.Dec(l.UnitPrice));
            s.package_dimensions = Shipments.Dimensions(s.packages);
            store.Data.Shipments.Add(s);
            return s;
        }

        public static string DeliveryLine(Store store, Shipment s)
        {
            ShippingAddressDTO to = Shipments.Receiver(store, s);
            return string.Join(", ", new[] { to.Company, to.ContactName, to.Address1, to.City, to.PostalCode, to.CountryName }.Where(x => !string.IsNullOrWhiteSpace(x)));
        }

        public static string CollectionMessage(Shipment s) =>
            s.collection_at.HasValue
                ? $"{s.carrier} will collect shipment {s.master_tracking_no} on {s.collection_at.Value.ToString("dddd dd MMM", Invariant)} from {s.collection_at.Value.ToString("HH:mm", Invariant)}" +
                  (string.IsNullOrEmpty(s.collection_close) ? "." : $" to {s.collection_close}.")
                : $"Please drop shipment {s.master_tracking_no} off at a {s.carrier} shop.";
    }

    /// <summary>The recipients an account may use: the shared seed address book and the ones it added itself.</summary>
    public static class AddressBook
    {
        public static IEnumerable<RecipientDTO> Visible(Store store, Account account) =>
            store.Data.Recipients.Where(r => !store.RecipientOwners.TryGetValue(r.Id, out int owner) || owner == account.Id);

        private static string Norm(string s) => (s ?? "").Replace(" ", "").ToUpperInvariant();

        public static bool Matches(RecipientDTO r, string text, short? searchBy)
        {
            if (string.IsNullOrWhiteSpace(text))
                return true;
            bool Has(string value) => (value ?? "").Contains(text.Trim(), StringComparison.OrdinalIgnoreCase);
            switch (searchBy)
            {
                case (short)SearchCriteria.Reference: return Has(r.Reference);
                case (short)SearchCriteria.Contact_Name: return Has(r.Name);
                case (short)SearchCriteria.Company: return Has(r.Company);
                case (short)SearchCriteria.Address: return Has(r.Address1) || Has(r.Address2) || Has(r.Address3);
                case (short)SearchCriteria.City: return Has(r.City);
                case (short)SearchCriteria.Country: return Has(r.Country?.Name) || Has(r.Country?.Code);
                case (short)SearchCriteria.Postal_Code: return Norm(r.PostalCode).Contains(Norm(text));
                default:
                    return Has(r.Reference) || Has(r.Name) || Has(r.Company) || Has(r.Address1) || Has(r.City) || Has(r.Country?.Name) || Norm(r.PostalCode).Contains(Norm(text));
            }
        }

        public static GetRecipientResult Row(RecipientDTO r, int total) => new GetRecipientResult
        {
            id = r.Id, reference = r.Reference, name = r.Name, company = r.Company, address1 = r.Address1, country_id = r.Country?.Id ?? 0,
            state_id = r.State?.Id, city = r.City, postalcode = r.PostalCode, residential = r.Residential, countryName = r.Country?.Name,
            stateName = r.State?.Name, CountryCode = r.Country?.Code, TotalCount = total
        };

        /// <summary>Sorts by "field [asc|desc]" (reference, name, company, city, postcode, country), or by company and name.</summary>
        public static IEnumerable<RecipientDTO> Sort(IEnumerable<RecipientDTO> list, string sort)
        {
            string s = (sort ?? "").ToLowerInvariant();
            bool descending = s.Contains("desc");
            Func<RecipientDTO, string> key = s.Contains("reference") ? r => r.Reference
                : s.Contains("postal") || s.Contains("postcode") ? r => r.PostalCode
                : s.Contains("city") ? r => r.City
                : s.Contains("country") ? r => r.Country?.Name
                : s.Contains("company") ? r => r.Company
                : s.Contains("name") ? r => r.Name
                : r => (r.Company ?? "") + "|" + (r.Name ?? "");
            return descending ? list.OrderByDescending(key, StringComparer.OrdinalIgnoreCase) : list.OrderBy(key, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>What is missing in a recipient, or null.</summary>
        public static string Problem(Store store, RecipientDTO r)
        {
            SeedCountry country = store.Country(r?.Country?.Code);
            if (r == null || country == null)
                return "Please choose the country.";
            var missing = new List<string>();
            if (string.IsNullOrWhiteSpace(r.Company) && string.IsNullOrWhiteSpace(r.Name)) missing.Add("a company or contact name");
            if (string.IsNullOrWhiteSpace(r.Address1)) missing.Add("the first address line");
            if (string.IsNullOrWhiteSpace(r.City)) missing.Add("the town or city");
            if (string.IsNullOrWhiteSpace(r.PostalCode) && !ModelConstants.IgnorePostCodeTNT.Contains(country.Code)) missing.Add("the postcode");
            if (country.States.Count > 0 && !country.States.Any(s => string.Equals(s.Code, r.State?.Code, StringComparison.OrdinalIgnoreCase))) missing.Add("the state");
            if (!string.IsNullOrWhiteSpace(r.Email) && !System.Text.RegularExpressions.Regex.IsMatch(r.Email.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$")) missing.Add("a valid email address");
            return missing.Count == 0 ? null : "The address needs " + string.Join(", ", missing) + ".";
        }

        public static bool Same(RecipientDTO a, RecipientDTO b) =>
            string.Equals((a.Company ?? "").Trim(), (b.Company ?? "").Trim(), StringComparison.OrdinalIgnoreCase)
            && string.Equals((a.Name ?? "").Trim(), (b.Name ?? "").Trim(), StringComparison.OrdinalIgnoreCase)
            && string.Equals((a.Address1 ?? "").Trim(), (b.Address1 ?? "").Trim(), StringComparison.OrdinalIgnoreCase)
            && Norm(a.PostalCode) == Norm(b.PostalCode) && string.Equals(a.Country?.Code, b.Country?.Code, StringComparison.OrdinalIgnoreCase);
    }

    public static class ShippingRoutes
    {
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        public static void Map(WebApplication app, Store store)
        {
            foreach (bool import in new[] { false, true })
            {
                string controller = import ? "/ImportShippingOrder" : "/ShippingOrder";
                ShipmentMode? mode = import ? ShipmentMode.Import : null;

                // LoadCustomerShippingOrder / LoadImportShippingOrder: the order as sent, completed (parties, lists, service, packages).
                Api.Map(app, store, "POST", controller + "/LoadShippingOrder", async c =>
                {
                    var order = await c.Body<ShippingOrderModel>() ?? new ShippingOrderModel();
                    Booking.Fill(c.Store, c.Account, order, mode ?? order.shippingDetail?.ShipmentMode ?? ShipmentMode.Export);
                    return Ok(order);
                });

                // OnContinue(ImportShippingOrder): the packaging screen's Next: checks and prices the order; code 2 leads to customs, 3 to billing.
                Api.Map(app, store, "POST", controller + "/OnContinue", async c =>
                {
                    var order = await c.Body<ShippingOrderModel>();
                    string problem = Continue(c, order, mode, out ShipmentOnContinueResDTO result);
                    if (import)
                        return Ok(new ShipmentImportOnContinueResDTO { IsError = problem != null, Error = problem, Data = result });
                    return problem != null ? Fail<ShipmentOnContinueResDTO>(ResponseStatusEnum.ERROR, problem) : Ok(result);
                });

                // FillServiceType(ImportShippingOrder): the chosen carrier's services on the order's lane.
                Api.Map(app, store, "POST", controller + "/FillServiceType", async c =>
                {
                    var order = await c.Body<ShippingOrderModel>();
                    if (order == null)
                        return Fail<FillServiceTypesResDTO>(ResponseStatusEnum.ERROR, "No shipping order was sent.");
                    Booking.Fill(c.Store, c.Account, order, mode);
                    PackageShipmentDetailDTO d = order.shippingOrder.PackageShipmentDetail;
                    if (d.Service == null)
                        return Fail<FillServiceTypesResDTO>(ResponseStatusEnum.ERROR, "Please choose a carrier.");
                    if (d.ServiceTypes.Count == 0)
                        return Fail<FillServiceTypesResDTO>(ResponseStatusEnum.NO_RECORD_FOUND,
                            $"{d.Service.Name} has no service from {order.customerDetail.C_Country} to {order.recipientDetail.C_Country}.");
                    ServiceTypeDTO chosen = d.ServiceTypes.FirstOrDefault(t => t.Code == d.ServiceType?.Code);
                    if (chosen == null)
                    {
                        // The cheapest for these packages.
                        Lane lane = Booking.LaneOf(c.Store, order);
                        string zone = Pricing.Zone(c.Store, lane.From, lane.To);
                        chosen = d.ServiceTypes.OrderBy(t =>
                        {
                            Rate r = Pricing.Find(c.Store, d.Service.Id.ToString(Invariant), t.Code, zone);
                            return r == null ? decimal.MaxValue : r.Base + r.PerKg * lane.Chargeable;
                        }).First();
                    }
                    return Ok(new FillServiceTypesResDTO { ServiceTypes = d.ServiceTypes, DefaultServiceType = chosen });
                });

                // FillPackageType(ImportShippingOrder): the package types, the order's own (or a parcel) first choice.
                Api.Map(app, store, "POST", controller + "/FillPackageType", async c =>
                {
                    var order = await c.Body<ShippingOrderModel>();
                    if (order == null)
                        return Fail<FillPackageTypesResDTO>(ResponseStatusEnum.ERROR, "No shipping order was sent.");
                    Booking.Fill(c.Store, c.Account, order, mode);
                    PackageShipmentDetailDTO d = order.shippingOrder.PackageShipmentDetail;
                    return Ok(new FillPackageTypesResDTO { PackageTypes = d.PackageTypes, DefaultPackage = d.PackageTypes.FirstOrDefault(p => p.Code == d.Package.Code) ?? d.PackageTypes.First() });
                });

                // GetBillingDetail(ImportShippingOrder): who pays, collection options and times for the order's service.
                Api.Map(app, store, "POST", controller + "/GetBillingDetail", async c =>
                {
                    var order = await c.Body<ShippingOrderModel>();
                    if (order == null)
                        return Fail<BillingDetailsResDTO>(ResponseStatusEnum.ERROR, "No shipping order was sent.");
                    Booking.Fill(c.Store, c.Account, order, mode);
                    string problem = Booking.Price(c.Store, c.Account, order, out Rate rate, out Lane lane, out _);
                    if (problem != null)
                        return Fail<BillingDetailsResDTO>(ResponseStatusEnum.ERROR, problem);
                    BillingDetailDTO billing = Booking.Billing(c.Store, c.Account, order, rate, c.BaseUrl);
                    return Ok(new BillingDetailsResDTO
                    {
                        ResponseRedirectPageCode = "4",
                        BillingDetail = billing,
                        ServiceName = order.shippingOrder.PackageShipmentDetail.Service?.Name,
                        TodaysDate = DateTime.Today,
                        NextCollectionDate = billing.DateCollection
                    });
                });

                // GetAdditionalShipmentDetail(ImportShippingOrder): the customs screen: lists, the sold-to address and the goods lines.
                Api.Map(app, store, "POST", controller + "/GetAdditionalShipmentDetail", async c =>
                {
                    var order = await c.Body<ShippingOrderModel>();
                    if (order == null)
                        return Fail<AdditionalShipmentDetailsResDTO>(ResponseStatusEnum.ERROR, "No shipping order was sent.");
                    Booking.Fill(c.Store, c.Account, order, mode);
                    AdditionalShipmentDTO customs = Booking.Customs(c.Store, c.Account, order);
                    string service = order.shippingOrder.PackageShipmentDetail.Service?.Name;
                    int weightUnit = (int)order.shippingOrder.PackageShipmentDetail.WeightUnit;
                    if (import)
                        return Ok(new AdditionalShipmentDetailsImportResDTO { AdditionalShipment = customs, ServiceName = service, WeightUnit = weightUnit, DeliveryCountryCode = order.recipientDetail.C_CountryCode });
                    return Ok(new AdditionalShipmentDetailsResDTO { AdditionalShipment = customs, ServiceName = service, WeightUnit = weightUnit, DeliveryCountryCode = order.recipientDetail.C_CountryCode });
                });

                // NextFromAddlShipmentDetail(ImportShippingOrder): checks the customs lines and answers them with their totals.
                Api.Map(app, store, "POST", controller + "/NextFromAddlShipmentDetail", async c =>
                {
                    var order = await c.Body<ShippingOrderModel>();
                    if (order == null)
                        return Fail<NextFromAddlShipmentDetailResDTO>(ResponseStatusEnum.ERROR, "No shipping order was sent.");
                    Booking.Fill(c.Store, c.Account, order, mode);
                    string priceProblem = Booking.Price(c.Store, c.Account, order, out Rate rate, out Lane lane, out var quote);
                    string problem = Booking.CustomsProblem(c.Account, order) ?? priceProblem;
                    if (import)
                    {
                        if (problem != null)
                            return Ok(new NextFromAddlShipmentDetailImportResDTO { IsError = true, ErrorMsg = problem });
                        order.additionalShipment = Booking.Customs(c.Store, c.Account, order);
                        return Ok(new NextFromAddlShipmentDetailImportResDTO { AdditionalShipment = order.additionalShipment, AddlShipmentDetail = Booking.CustomsDetail(c.Store, order) });
                    }
                    if (problem != null)
                        return Fail<NextFromAddlShipmentDetailResDTO>(ResponseStatusEnum.ERROR, problem);
                    order.additionalShipment = Booking.Customs(c.Store, c.Account, order);
                    Booking.Describe(order, rate, Pricing.Carrier(c.Store, rate.Carrier));
                    return Ok(new NextFromAddlShipmentDetailResDTO
                    {
                        AdditionalShipment = order.additionalShipment,
                        ShipmentOutput = new ShipmentOutputModel { ShippingDetail = order.shippingDetail, QuoteDetail = quote, SelectedShipmentMode = (int)order.shippingDetail.ShipmentMode }
                    });
                });

                // DoAccountShipment(ImportShippingOrder): books the order on the account: a new shipment with its tracking number.
                Api.Map(app, store, "POST", controller + "/DoAccountShipment", async c =>
                {
                    var order = await c.Body<ShippingOrderModel>();
                    if (order == null)
                        return Fail<DoAccountShipmentResDTO>(ResponseStatusEnum.ERROR, "No shipping order was sent.");
                    Booking.Fill(c.Store, c.Account, order, mode);
                    string problem = Booking.Price(c.Store, c.Account, order, out Rate rate, out Lane lane, out var quote);
                    if (problem == null && string.IsNullOrWhiteSpace(order.shippingDetail.Description) && string.IsNullOrWhiteSpace(order.shippingOrder.PackageShipmentDetail.Description))
                        problem = "Please describe the contents.";
                    if (problem == null && !order.isCommercialInvoiceNotRequired)
                        problem = Booking.CustomsProblem(c.Account, order);
                    problem ??= Booking.BillingProblem(order);
                    if (problem != null)
                        return Fail<DoAccountShipmentResDTO>(ResponseStatusEnum.ERROR, problem);
                    Shipment s = Booking.Book(c.Store, c.Account, order, rate, lane, quote);
                    BillingDetailDTO b = order.shippingOrder.BillingDetails ?? order.objBillingDetail;
                    return Ok(new DoAccountShipmentResDTO
                    {
                        TrackingIds = new Dictionary<string, int> { [s.master_tracking_no] = s.id },
                        CollectionNotificationMessage = Booking.CollectionMessage(s),
                        BillingDetail = new BillingDetail
                        {
                            TransportationPayor = (TransportationPayorTypes)(int)Pricing.Dec(b.TransportationPayor),
                            TransportationAccNumber = b.TransportationAcNo,
                            DutiesAccNumber = b.DutiesAcNo,
                            ReadyDate = s.collection_at ?? DateTime.Today,
                            ReadyTime = s.collection_at ?? DateTime.Today,
                            CloseTime = DateTime.Today.Add(TimeSpan.TryParse(b.CloseTime, Invariant, out TimeSpan close) ? close : new TimeSpan(17, 0, 0)),
                            LocationDescription = b.LocationDescription,
                            PersonalMessage = b.PersonalMessage,
                            RecipientEmailAddress = b.Email,
                            OtherEmailAddress = b.OtherEmail,
                            AcceptZalmeRexTerms = b.AcceptZalmeRexTerms,
                            AcceptCarrierTerms = b.AcceptCarrierTerms
                        }
                    }, "Your shipment has been booked.");
                });
            }

            // DoShipment: body DoShipmentInputModel {TrackingIds}; the booked shipments as the print screen shows them.
            Api.Map(app, store, "POST", "/PalletShippingCompleted/DoShipment", async c =>
            {
                var input = await c.Body<DoShipmentInputModel>();
                List<Shipment> shipments = (input?.TrackingIds ?? new Dictionary<string, int>())
                    .Select(kv => Shipments.Find(c.Store, c.Account, kv.Value)).Where(s => s != null).ToList();
                if (shipments.Count == 0)
                    return Fail<DoShipmentOutputModel>(ResponseStatusEnum.NO_RECORD_FOUND, "No booked shipment was found.");
                var info = new ShippingCompletedDTO
                {
                    SuccessMessage = shipments.Count == 1 ? $"Shipment {shipments[0].master_tracking_no} has been booked." : $"{shipments.Count} shipments have been booked.",
                    ShipmentType = input.Type,
                    ShippingItemList = shipments.Select(s =>
                    {
                        ShippingAddressDTO from = Shipments.Shipper(c.Store, s), to = Shipments.Receiver(c.Store, s);
                        bool customs = Shipments.NeedsCustoms(s);
                        return new ShippingCompletedDetailDTO
                        {
                            TrackingKey = s.master_tracking_no,
                            TrackingId = s.id,
                            CollectionAddress = string.Join(", ", new[] { from.Company, from.Address1, from.City, from.PostalCode, from.CountryName }.Where(x => !string.IsNullOrWhiteSpace(x))),
                            DeliveryAddress = Booking.DeliveryLine(c.Store, s),
                            IsViewAirBill = s.voided != true,
                            IsCommercialInvoice = customs,
                            IsManifest = s.voided != true,
                            IsExtendedDescription = customs,
                            IsIndemnityBond = customs,
                            IsAllExport = s.importTracking_id == null,
                            IsAllImport = s.importTracking_id != null,
                            ShipmentMode = s.importTracking_id != null ? ShipmentMode.Import : ShipmentMode.Export,
                            Carrier = s.carrier,
                            CollectionNotification = Booking.CollectionMessage(s)
                        };
                    }).ToList()
                };
                return Ok(new DoShipmentOutputModel { ShipmentInfo = info, TrackingIds = shipments.ToDictionary(s => s.master_tracking_no, s => s.id) });
            });

            // ---------- Address book ----------

            // BindGrid: ?skip&pageSize&sort&searchBy&searchText&shippingOrderType&isDeliveryAddress&isFillFrom. An import's collection
            // (shippingOrderType=1, not the delivery address) lists only addresses abroad.
            Api.Map(app, store, "GET", "/AddressBook/BindGrid", c =>
            {
                short? searchBy = short.TryParse(c.Query("searchBy"), out short by) ? by : null;
                IEnumerable<RecipientDTO> list = AddressBook.Visible(c.Store, c.Account).Where(r => AddressBook.Matches(r, c.Query("searchText"), searchBy));
                if (c.Query("shippingOrderType") == ((int)ShipmentMode.Import).ToString(Invariant) && !c.QueryBool("isDeliveryAddress"))
                    list = list.Where(r => !string.Equals(r.Country?.Code, c.Account.Country, StringComparison.OrdinalIgnoreCase));
                List<RecipientDTO> all = AddressBook.Sort(list, c.Query("sort")).ToList();
                int skip = int.TryParse(c.Query("skip"), out int sk) ? Math.Max(0, sk) : 0;
                int size = int.TryParse(c.Query("pageSize"), out int ps) && ps > 0 ? ps : all.Count;
                return Ok(new SearchAddressResDTO
                {
                    totalCount = all.Count,
                    recipientsList = all.Skip(skip).Take(size).Select(r => AddressBook.Row(r, all.Count)).ToList()
                });
            });

            // GetRecipientDetailsApiCAll: ?id=; the recipient with the countries and its country's states.
            Api.Map(app, store, "GET", "/AddressBook/GetRecipientDetails", c =>
            {
                RecipientDTO r = int.TryParse(c.Query("id"), out int id) ? AddressBook.Visible(c.Store, c.Account).FirstOrDefault(x => x.Id == id) : null;
                if (r == null)
                    return new ResponseDTO<RecipientDetailsGetResDTO> { Data = new RecipientDetailsGetResDTO(), Status = ResponseStatusEnum.NO_RECORD_FOUND, Message = "This address is not in your address book." };
                return Ok(new RecipientDetailsGetResDTO
                {
                    Recipient = r,
                    Countries = c.Store.Data.Countries.Select(x => x.ToDTO()).ToList(),
                    States = c.Store.Country(r.Country?.Code)?.States ?? new List<StatesDTO>()
                });
            });

            // GetAddresses: body AddressBookData (recipientId, or a search by addressBookFilterSearchValue / term, countryCode, skip, pageSize).
            Api.Map(app, store, "POST", "/AddressBook/GetAddresses", async c =>
            {
                var request = await c.Body<AddressBookData>() ?? new AddressBookData();
                IEnumerable<RecipientDTO> list = AddressBook.Visible(c.Store, c.Account);
                if (request.recipientId > 0)
                    list = list.Where(r => r.Id == request.recipientId);
                string text = !string.IsNullOrWhiteSpace(request.addressBookFilterSearchValue) ? request.addressBookFilterSearchValue : request.term;
                short? field = request.autoCompleteField?.ToLowerInvariant() switch
                {
                    "reference" => (short)SearchCriteria.Reference, "name" => (short)SearchCriteria.Contact_Name, "company" => (short)SearchCriteria.Company,
                    "city" => (short)SearchCriteria.City, "postalcode" or "postcode" => (short)SearchCriteria.Postal_Code, _ => null
                };
                list = list.Where(r => AddressBook.Matches(r, text, field));
                if (!string.IsNullOrWhiteSpace(request.countryCode))
                    list = list.Where(r => string.Equals(r.Country?.Code, request.countryCode, StringComparison.OrdinalIgnoreCase));
                List<RecipientDTO> all = AddressBook.Sort(list, null).ToList();
                request.total = all.Count;
                request.recipientsList = all.Skip(Math.Max(0, (int)request.skip)).Take(request.pageSize > 0 ? request.pageSize : all.Count).ToList();
                request.customerId = c.Account.Id;
                return Ok(request);
            });

            // AddEditRecipientApiCall: body RecipientDTO; Id 0 adds (or finds the same address already kept), else edits. Kept for the next booking.
            Api.Map(app, store, "POST", "/AddressBook/AddEditRecipient", async c =>
            {
                var r = await c.Body<RecipientDTO>();
                string problem = AddressBook.Problem(c.Store, r);
                if (problem != null)
                    return Fail<AddEditRecipientResDTO>(ResponseStatusEnum.ERROR, problem);
                SeedCountry country = c.Store.Country(r.Country.Code);
                r.Country = country.ToDTO();
                r.State = country.States.FirstOrDefault(s => string.Equals(s.Code, r.State?.Code, StringComparison.OrdinalIgnoreCase));
                r.Reference = r.Reference?.Trim();
                r.PostalCode = r.PostalCode?.Trim().ToUpperInvariant();
                if (r.Id > 0)
                {
                    RecipientDTO old = AddressBook.Visible(c.Store, c.Account).FirstOrDefault(x => x.Id == r.Id);
                    if (old == null)
                        return Fail<AddEditRecipientResDTO>(ResponseStatusEnum.NO_RECORD_FOUND, "This address is not in your address book.");
                    c.Store.Data.Recipients[c.Store.Data.Recipients.IndexOf(old)] = r;
                    return Ok(new AddEditRecipientResDTO { Status = 1, RecipientId = r.Id, Message = "The address has been updated." }, "The address has been updated.");
                }
                RecipientDTO same = AddressBook.Visible(c.Store, c.Account).FirstOrDefault(x => AddressBook.Same(x, r));
                if (same != null)
                    return Ok(new AddEditRecipientResDTO { Status = 1, RecipientId = same.Id, Message = "This address is already in your address book." }, "This address is already in your address book.");
                r.Id = c.Store.Data.Recipients.Select(x => x.Id).DefaultIfEmpty(300).Max() + 1;
                c.Store.Data.Recipients.Add(r);
                c.Store.RecipientOwners[r.Id] = c.Account.Id;
                return Ok(new AddEditRecipientResDTO { Status = 1, RecipientId = r.Id, Message = "The address has been added to your address book." }, "The address has been added to your address book.");
            });

            // ---------- Postcode finder ----------

            // AddressSearchByPostCodeApiCall: body AddressSearchByPostCodeReqDTO {CountryCode, PostCode, SkipCount, PageSize}; the known
            // addresses whose postcode starts with the one given (spaces and case aside).
            Api.Map(app, store, "POST", "/PostCodeAnywhere/GetAddresses", async c =>
            {
                var request = await c.Body<AddressSearchByPostCodeReqDTO>();
                string wanted = (request?.PostCode ?? "").Replace(" ", "").ToUpperInvariant();
                if (wanted.Length < 2)
                    return Fail<List<AddressByPostCodeDTO>>(ResponseStatusEnum.ERROR, "Please enter a postcode.");
                List<PostcodeAddress> found = Postcodes(c.Store).Where(p => string.Equals(p.CountryCode, request.CountryCode, StringComparison.OrdinalIgnoreCase)
                    && (p.PostCode ?? "").Replace(" ", "").ToUpperInvariant().StartsWith(wanted)).ToList();
                if (found.Count == 0)
                    return Fail<List<AddressByPostCodeDTO>>(ResponseStatusEnum.NO_RECORD_FOUND, $"No address was found for the postcode {request.PostCode}.");
                IEnumerable<PostcodeAddress> page = found.Skip(Math.Max(0, request.SkipCount));
                if (request.PageSize > 0)
                    page = page.Take(request.PageSize);
                return Ok(page.Select(p => new AddressByPostCodeDTO
                {
                    Id = p.Id,
                    AddressValue = string.Join(", ", new[] { p.Company, p.Address1, p.Address2, p.City, p.PostCode }.Where(x => !string.IsNullOrWhiteSpace(x))),
                    AddressValueForShow = string.Join("\n", new[] { p.Company, p.Address1, p.Address2, p.City, p.State, p.PostCode }.Where(x => !string.IsNullOrWhiteSpace(x))),
                    Address1 = p.Address1, City = p.City, StateCode = p.State
                }).ToList());
            });

            // AddressDetailsByPostCodeApiCall: ?id&selectedCountryCode; one found address in full (Country: its name, States: the state code).
            Api.Map(app, store, "GET", "/PostCodeAnywhere/GetAddressDetail", c =>
            {
                PostcodeAddress p = Postcodes(c.Store).FirstOrDefault(x => x.Id == c.Query("id")
                    && (string.IsNullOrEmpty(c.Query("selectedCountryCode")) || string.Equals(x.CountryCode, c.Query("selectedCountryCode"), StringComparison.OrdinalIgnoreCase)));
                if (p == null)
                    return Fail<Address>(ResponseStatusEnum.NO_RECORD_FOUND, "This address was not found.");
                return Ok(new Address
                {
                    Company = p.Company, Address1 = p.Address1, Address2 = p.Address2, Address3 = p.Address3, CityName = p.City, States = p.State,
                    PostCode = p.PostCode, Country = c.Store.Country(p.CountryCode)?.Name ?? p.CountryCode
                });
            });
        }

        /// <summary>The postcode table, each address with an id (the seed's, or country, postcode and place in the table).</summary>
        private static List<PostcodeAddress> Postcodes(Store store)
        {
            for (int i = 0; i < store.Data.Postcodes.Count; i++)
                if (string.IsNullOrEmpty(store.Data.Postcodes[i].Id))
                    store.Data.Postcodes[i].Id = $"{store.Data.Postcodes[i].CountryCode}|{(store.Data.Postcodes[i].PostCode ?? "").Replace(" ", "")}|{i + 1}";
            return store.Data.Postcodes;
        }

        /// <summary>The packaging screen's Next: the order filled, checked and priced.</summary>
        private static string Continue(Call c, ShippingOrderModel order, ShipmentMode? mode, out ShipmentOnContinueResDTO result)
        {
            result = null;
            if (order == null)
                return "No shipping order was sent.";
            Booking.Fill(c.Store, c.Account, order, mode);
            PackageShipmentDetailDTO d = order.shippingOrder.PackageShipmentDetail;
            string problem = Booking.Price(c.Store, c.Account, order, out Rate rate, out Lane lane, out var quote);
            if (problem == null && string.IsNullOrWhiteSpace(d.Description) && string.IsNullOrWhiteSpace(order.shippingDetail.Description))
                problem = "Please describe the contents.";
            if (problem == null && d.IsVisibleCustomValue && d.PackageDetail.Sum(p => p.CustomValue) <= 0)
                problem = "Please enter the customs value of the contents.";
            if (problem == null && d.InsuranceType == 1 && lane.InsuredValue > 0 && d.IsVisibleCustomValue && lane.InsuredValue > d.PackageDetail.Sum(p => p.CustomValue))
                problem = "The cover cannot be more than the customs value of the contents.";
            if (problem != null)
                return problem;
            ServiceDTO carrier = Pricing.Carrier(c.Store, rate.Carrier);
            Booking.Describe(order, rate, carrier);
            bool customs = !order.isCommercialInvoiceNotRequired;
            if (order.objBillingDetail == null)
                order.objBillingDetail = order.shippingOrder.BillingDetails;
            result = new ShipmentOnContinueResDTO
            {
                ResponseRedirectPageCode = customs ? "2" : "3",
                customerDetail = order.customerDetail,
                recipientDetail = order.recipientDetail,
                importCollectionDetail = order.shippingDetail.ShipmentMode == ShipmentMode.Import ? order.customerDetail : null,
                shippingDetail = order.shippingDetail,
                quoteDetail = quote,
                shippingOrder = order.shippingOrder,
                fillShippingOrderCustomValue = customs,
                isCommercialInvoiceNotRequired = !customs,
                shippingQuoteDTO = Booking.QuoteSummary(lane, quote, rate),
                Message = null
            };
            return null;
        }
    }
}
