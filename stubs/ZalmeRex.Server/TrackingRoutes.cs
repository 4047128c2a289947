// The ZalmeRex server stand-in: the booking history and tracking (/BookingHistory/*, /Common/GetTrackingPODDetails), collections,
// void, rebook and return, and the shipment documents (/BookingHistoryMVC/*, /EODManifest/*, /PalletShippingCompleted/PrintViewLabel).
using System.Globalization;
using Newtonsoft.Json;
using ZalmeRex.Model.Common.GlobalTypes;
using ZalmeRex.Model.Common.TrackStatusDetail;
using ZalmeRex.Model.Customer.BookingHistory;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.Customer.ShippingOrder;
using ZalmeRex.Model.Customer.ShippingOrder.ShippingOrderModel;
using ZalmeRex.Model.Enums;
using ZalmeRex.Model.NetworkModels;
using static ZalmeRex.Server.Api;
using ShippingDetail = ZalmeRex.Model.Common.ShippingDetail.ShippingDetail;
using TrackingsHistoryData = ZalmeRex.Model.Common.TrackingsHistoryData;

namespace ZalmeRex.Server
{
    public static class TrackingRoutes
    {
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
        private const string DateFormat = "dd/MM/yyyy", DateTimeFormat = "dd/MM/yyyy HH:mm:ss";

        public static void Map(WebApplication app, Store store)
        {
            // GetBookingHistoryApiCall: body BookingHistoryInputModel. Filters: IsWatchShipment "1" (the watch list), FromDate/ToDate
            // "dd/MM/yyyy" when IncludeDate, SearchValue by SearchCriteria (-1: any of the main fields); newest first, paged by
            // CurrentPage and RecordsPerPage.
            Api.Map(app, store, "POST", "/BookingHistory/Get", async c =>
            {
                var input = await c.Body<BookingHistoryInputModel>() ?? new BookingHistoryInputModel { CurrentPage = 1 };
                IEnumerable<Shipment> list = c.Store.Data.Shipments.Where(s => s.customer_id == c.Account.Id);
                if (input.IsWatchShipment == "1" || string.Equals(input.IsWatchShipment, "true", StringComparison.OrdinalIgnoreCase))
                    list = list.Where(s => s.watch_status == true);
                if (string.Equals(input.IsExportOrImport, "Import", StringComparison.OrdinalIgnoreCase) || input.IsExportOrImport == "1")
                    list = list.Where(s => s.importTracking_id != null);
                else if (string.Equals(input.IsExportOrImport, "Export", StringComparison.OrdinalIgnoreCase) || input.IsExportOrImport == "0")
                    list = list.Where(s => s.importTracking_id == null);
                if (input.IncludeDate)
                {
                    bool fromOk = DateTime.TryParseExact(input.FromDate, DateFormat, Invariant, DateTimeStyles.None, out DateTime from);
                    bool toOk = DateTime.TryParseExact(input.ToDate, DateFormat, Invariant, DateTimeStyles.None, out DateTime to);
                    if (!fromOk && !string.IsNullOrEmpty(input.FromDate) || !toOk && !string.IsNullOrEmpty(input.ToDate))
                        return Refuse<BookingHistoryOutputModel>(ResponseStatusEnum.ERROR, "The dates must be given as dd/MM/yyyy.");
                    if (fromOk && toOk && from > to)
                        return Refuse<BookingHistoryOutputModel>(ResponseStatusEnum.ERROR, "The from date must not be after the to date.");
                    if (fromOk)
                        list = list.Where(s => s.bookedin_date.Date >= from.Date);
                    if (toOk)
                        list = list.Where(s => s.bookedin_date.Date <= to.Date);
                }
                if (!string.IsNullOrWhiteSpace(input.SearchValue))
                    list = list.Where(s => Matches(c.Store, s, input.SearchCriteria, input.SearchValue.Trim()));
                List<Shipment> all = list.OrderByDescending(s => s.bookedin_date).ThenByDescending(s => s.id).ToList();
                int size = input.RecordsPerPage > 0 ? input.RecordsPerPage : input.PageSize > 0 ? input.PageSize : 10;
                int page = Math.Max(1, input.CurrentPage);
                return Ok(new BookingHistoryOutputModel
                {
                    List = all.Skip((page - 1) * size).Take(size).Select(s => Shipments.View(c.Store, s)).ToList(),
                    TotalRows = all.Count,
                    CurrentPage = page
                });
            });

            // GetStatusApiCall: body GetStatusInputModel {TrackingIds "id,id"}; per id "STATUS<sep>error<sep>true|false (delivered)".
            // The status is BOOKED IN until the carrier has it, then IN TRANSIT, DELIVERED, EXCEPTION or VOIDED.
            Api.Map(app, store, "POST", "/BookingHistory/GetStatus", async c =>
            {
                var input = await c.Body<GetStatusInputModel>();
                var statuses = new Dictionary<string, string>();
                foreach (string part in (input?.TrackingIds ?? "").Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    Shipment s = int.TryParse(part, out int id) ? Shipments.Find(c.Store, c.Account, id) : null;
                    if (s == null)
                        continue;
                    string code = Shipments.StatusCode(s);
                    if (code == "PICKED UP" || code == "OUT FOR DELIVERY")
                        code = "IN TRANSIT";
                    statuses[part] = code + Shipments.PhoneSeparator + (s.shipment_status_error ?? "") + Shipments.PhoneSeparator + (s.is_shipment_delivered == true ? "true" : "false");
                }
                if (statuses.Count == 0)
                    return Refuse<GetStatusOutputModel>(ResponseStatusEnum.NO_RECORD_FOUND, "No shipment was found.");
                return Ok(new GetStatusOutputModel { TrackingStatus = statuses });
            });

            // GetManualCollectionDetailsApiCall: ?service= (a service id, or a carrier's name or code): the collection choices and the earliest date.
            Api.Map(app, store, "GET", "/BookingHistory/GetManualCollectionDetails", c =>
            {
                string service = c.Query("service");
                Rate rate = int.TryParse(service, out int serviceId) ? Pricing.ByServiceId(c.Store, serviceId)
                    : c.Store.Data.Rates.FirstOrDefault(r => Pricing.Carrier(c.Store, r.Carrier) != null && Pricing.Carrier(c.Store, r.Carrier).Id == Pricing.Carrier(c.Store, service)?.Id && !r.DropOff);
                if (rate == null)
                    return Refuse<GetManualCollectionDetailOutputModel>(ResponseStatusEnum.NO_RECORD_FOUND, "This carrier does not collect.");
                DateTime min = Pricing.PickupDate(rate, DateTime.Now);
                return Ok(new GetManualCollectionDetailOutputModel { BillingDetail = CollectionChoices(rate, min), MinCollectionDate = min });
            });

            // BookCollectionApiCall: body BookCollectionInputModel {TrackingId, BillingDetail {DateCollection, ReadyTime, CloseTime, LocationPickUp}};
            // only for a shipment the carrier does not have yet. Answers Scheduled as "dd/MM/yyyy<br/>HH:mm:ss".
            Api.Map(app, store, "POST", "/BookingHistory/BookCollection", async c =>
            {
                var input = await c.Body<BookCollectionInputModel>();
                Shipment s = input == null ? null : Shipments.Find(c.Store, c.Account, input.TrackingId);
                if (s == null)
                    return Refuse<BookCollectionOutputModel>(ResponseStatusEnum.NO_RECORD_FOUND, "This shipment was not found.");
                if (s.voided == true)
                    return Refuse<BookCollectionOutputModel>(ResponseStatusEnum.ERROR, $"Shipment {s.master_tracking_no} has been voided.");
                if (Shipments.IsCollected(s))
                    return Refuse<BookCollectionOutputModel>(ResponseStatusEnum.ERROR, $"Shipment {s.master_tracking_no} has already been collected.");
                Rate rate = Pricing.ByServiceId(c.Store, s.service_id ?? 0, Pricing.Zone(c.Store, s.origin_country, s.destination_country));
                if (rate == null || rate.DropOff)
                    return Refuse<BookCollectionOutputModel>(ResponseStatusEnum.ERROR, $"{s.carrier} {s.service_type} does not collect: please drop the parcel off at a shop.");
                BillingDetailDTO b = input.BillingDetail ?? new BillingDetailDTO();
                DateTime min = Pricing.PickupDate(rate, DateTime.Now);
                DateTime day = b.DateCollection == default ? min : b.DateCollection.Date;
                if (day < min)
                    return Refuse<BookCollectionOutputModel>(ResponseStatusEnum.ERROR, $"The earliest collection is on {min.ToString("dddd dd MMM yyyy", Invariant)}.");
                if (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday)
                    return Refuse<BookCollectionOutputModel>(ResponseStatusEnum.ERROR, "Collections are made on working days only.");
                if (!TimeSpan.TryParse(string.IsNullOrEmpty(b.ReadyTime) ? "09:00" : b.ReadyTime, Invariant, out TimeSpan ready)
                    || !TimeSpan.TryParse(string.IsNullOrEmpty(b.CloseTime) ? "17:00" : b.CloseTime, Invariant, out TimeSpan close))
                    return Refuse<BookCollectionOutputModel>(ResponseStatusEnum.ERROR, "The ready and close times must be given as HH:mm.");
                if (close - ready < TimeSpan.FromHours(2))
                    return Refuse<BookCollectionOutputModel>(ResponseStatusEnum.ERROR, "Please allow the driver at least two hours between the ready and close times.");
                if (day == DateTime.Today && DateTime.Now.TimeOfDay > close - TimeSpan.FromHours(2))
                    return Refuse<BookCollectionOutputModel>(ResponseStatusEnum.ERROR, "It is too late for a collection today with this close time.");
                s.collection_at = day.Add(ready);
                s.collection_close = close.ToString(@"hh\:mm", Invariant);
                s.collection_location = string.IsNullOrEmpty(b.LocationPickUp) ? s.collection_location : b.LocationPickUp;
                string scheduled = s.collection_at.Value.ToString(DateFormat, Invariant) + "<br/>" + s.collection_at.Value.ToString("HH:mm:ss", Invariant);
                return Ok(new BookCollectionOutputModel { Scheduled = scheduled }, Booking.CollectionMessage(s));
            });

            // GetTrackingDetailApiCall: body TrackingDetailInputModel; the buttons the shipment allows and its label's address.
            Api.Map(app, store, "POST", "/BookingHistory/TrackingDetail", async c =>
            {
                var input = await c.Body<TrackingDetailInputModel>();
                Shipment s = Locate(c, input?.TrackingId ?? 0, input?.TrackingNumber);
                if (s == null)
                    return Refuse<TrackingDetailOutputModel>(ResponseStatusEnum.NO_RECORD_FOUND, "This shipment was not found.");
                bool voided = s.voided == true, customs = Shipments.NeedsCustoms(s);
                Rate rate = Pricing.ByServiceId(c.Store, s.service_id ?? 0, Pricing.Zone(c.Store, s.origin_country, s.destination_country));
                List<Parcel> parcels = Pricing.Parcels(Shipments.Packages(s), WeightUnits.KG, DimensionUnits.CM);
                return Ok(new TrackingDetailOutputModel
                {
                    // The app names the downloaded file after the address's last part: a .pdf name.
                    FilePath = voided ? null : $"{c.BaseUrl}/BookingHistoryMVC/ViewLabel/label-{s.master_tracking_no}.pdf?id={s.id}&prepareLabel=true",
                    HostName = c.Http.Request.Host.Host,
                    PrinterName = "Label printer",
                    IsVoided = voided,
                    DisplayLabelButton = !voided,
                    DisplayManifestButton = !voided,
                    DisplayCommercialInvoiceButton = customs,
                    LabelDeliveryMethod = s.order?.shippingOrder?.PackageShipmentDetail?.LabelDeliveryMethod ?? "1",
                    DimensionText = Shipments.Dimensions(Shipments.Packages(s)),
                    DimensionDescriptionText = $"{s.pieces} piece(s), {Pricing.Actual(parcels):0.##} kg, volumetric {Pricing.Volumetric(parcels):0.##} kg",
                    IsManualCollectionBookType = !voided && !Shipments.IsCollected(s) && rate != null && !rate.DropOff,
                    EnableExtendedDescription = customs,
                    EnableIndemnityBond = customs,
                    IsManualShipment = 0,
                    // The app opens the label only when this is set.
                    IsUKMailRegularCollection = true,
                    IsOffPortalShipment = false,
                    EnableSendDcouments = customs
                });
            });

            // GetTrackingStatusApiCall: body TrackingStatusInputModel; the carrier's events newest first ("dd/MM/yyyy HH:mm:ss"),
            // delivered-to, signed-by and the signature image of a delivered shipment.
            Api.Map(app, store, "POST", "/BookingHistory/TrackingStatus", async c =>
            {
                var input = await c.Body<TrackingStatusInputModel>();
                Shipment s = Locate(c, input?.TrackingId ?? 0, input?.TrackingNumber);
                if (s == null)
                    return Refuse<TrackingStatusOutputModel>(ResponseStatusEnum.NO_RECORD_FOUND, "No tracking information was found for this shipment.");
                return Ok(new TrackingStatusOutputModel { TrackStatusDetail = Status(c, s) });
            });

            // UpdateWatchStatusApiCall: body UpdateWatchStatusInputModel {TrackingId, TrackingNumber, Action "add"|"remove"}.
            Api.Map(app, store, "POST", "/BookingHistory/UpdateWatchStatus", async c =>
            {
                var input = await c.Body<UpdateWatchStatusInputModel>();
                Shipment s = Locate(c, input?.TrackingId ?? 0, input?.TrackingNumber);
                if (s == null)
                    return Fail<ResponseDTO<string>>(ResponseStatusEnum.NO_RECORD_FOUND, "This shipment was not found.");
                string action = (input.Action ?? "").Trim().ToLowerInvariant();
                bool? watch = action is "add" or "1" or "true" or "watch" ? true : action is "remove" or "0" or "false" or "unwatch" ? false : null;
                if (watch == null)
                    return Fail<ResponseDTO<string>>(ResponseStatusEnum.ERROR, "Action must be add or remove.");
                s.watch_status = watch.Value;
                string message = watch.Value ? $"Shipment {s.master_tracking_no} is on your watch list." : $"Shipment {s.master_tracking_no} is off your watch list.";
                return Ok(new ResponseDTO<string> { Data = watch.Value ? "1" : "0", IsSuccess = true, Status = ResponseStatusEnum.SUCCESS }, message);
            });

            // IsTrackingExistApiCall: body TrackingStatusInputModel; Message "1" when the shipment can be tracked.
            Api.Map(app, store, "POST", "/BookingHistory/IsTrackingExist", async c =>
            {
                var input = await c.Body<TrackingStatusInputModel>();
                Shipment s = Locate(c, input?.TrackingId ?? 0, input?.TrackingNumber);
                if (s == null)
                    return Fail<ResponseDTO<string>>(ResponseStatusEnum.NO_RECORD_FOUND, "No tracking information was found for this shipment.");
                if (s.voided == true)
                    return Ok(new ResponseDTO<string> { Data = "0", Status = ResponseStatusEnum.NO_RECORD_FOUND }, $"Shipment {s.master_tracking_no} was voided and is not tracked.");
                return Ok(new ResponseDTO<string> { Data = s.master_tracking_no, IsSuccess = true, Status = ResponseStatusEnum.SUCCESS }, "1");
            });

            // GetTrackingPODDetailsApiCall: ?trackingId=; what the proof-of-delivery screen tracks by.
            Api.Map(app, store, "GET", "/Common/GetTrackingPODDetails", c =>
            {
                Shipment s = int.TryParse(c.Query("trackingId"), out int id) ? Shipments.Find(c.Store, c.Account, id) : null;
                if (s == null)
                    return Fail<DortaRen.Admin.TrackingPOD>(ResponseStatusEnum.NO_RECORD_FOUND, "This shipment was not found.");
                return Ok(new DortaRen.Admin.TrackingPOD
                {
                    trackingId = s.id, trackingNumber = s.master_tracking_no, carrier = s.carrier?.ToLowerInvariant(), serviceId = s.service_id ?? 0,
                    customerId = s.customer_id ?? 0, shipmentType = (short)s.shipment_type
                }, "1");
            });

            // VoidShipmentApiCall: body VoidShipmentInputModel; only a shipment the carrier does not have yet. Message "1" when voided.
            Api.Map(app, store, "POST", "/BookingHistory/VoidShipment", async c =>
            {
                var input = await c.Body<VoidShipmentInputModel>();
                Shipment s = Locate(c, input?.TrackingId ?? 0, input?.TrackingNumber);
                if (s == null)
                    return Refuse<ResponseDTO<string>>(ResponseStatusEnum.NO_RECORD_FOUND, "This shipment was not found.");
                string refusal = s.voided == true ? $"Shipment {s.master_tracking_no} has already been voided."
                    : s.is_shipment_delivered == true ? $"Shipment {s.master_tracking_no} has been delivered and cannot be voided."
                    : Shipments.IsCollected(s) ? $"Shipment {s.master_tracking_no} has already been collected and cannot be voided."
                    : null;
                if (refusal != null)
                    return Ok(new ResponseDTO<string> { IsSuccess = false, Status = ResponseStatusEnum.ERROR, Message = refusal }, refusal);
                s.voided = true;
                s.shipment_status = "Voided";
                s.collection_at = null;
                string done = $"Shipment {s.master_tracking_no} has been voided.";
                return Ok(new ResponseDTO<string> { Data = done, IsSuccess = true, Status = ResponseStatusEnum.SUCCESS }, "1");
            });

            // RebookShipmentApiCall: ?trackingId=; the same shipment again: same parties, packages and service, priced today.
            Api.Map(app, store, "GET", "/BookingHistory/RebookShipment", c =>
            {
                Shipment s = int.TryParse(c.Query("trackingId"), out int id) ? Shipments.Find(c.Store, c.Account, id) : null;
                if (s == null)
                    return Refuse<RebookShipmentResDTO>(ResponseStatusEnum.NO_RECORD_FOUND, "This shipment was not found.");
                string problem = Again(c, s, false, out ShippingOrderModel order, out ShippingQuoteDTO summary);
                return problem != null ? Refuse<RebookShipmentResDTO>(ResponseStatusEnum.ERROR, problem)
                    : Ok(new RebookShipmentResDTO { ShippingOrderModel = order, ShippingQuoteDTO = summary });
            });

            // ReturnShipmentApiCall: ?trackingId=; the way back: collected from the receiver, delivered to the shipper, same carrier.
            Api.Map(app, store, "GET", "/BookingHistory/ReturnShipment", c =>
            {
                Shipment s = int.TryParse(c.Query("trackingId"), out int id) ? Shipments.Find(c.Store, c.Account, id) : null;
                if (s == null)
                    return Refuse<ShippingOrderModel>(ResponseStatusEnum.NO_RECORD_FOUND, "This shipment was not found.");
                string problem = Again(c, s, true, out ShippingOrderModel order, out _);
                return problem != null ? Refuse<ShippingOrderModel>(ResponseStatusEnum.ERROR, problem) : Ok(order);
            });

            // ---------- Documents ----------

            // ViewLabelApiCall (no token): ?id&customerId: the label as HTML; with prepareLabel=true the label PDF (what the app downloads).
            Func<Call, object> viewLabel = c =>
            {
                Shipment s = Document(c, true);
                if (s == null)
                    return NotFound("This label was not found.");
                if (s.voided == true && c.QueryBool("prepareLabel"))
                    return NotFound($"Shipment {s.master_tracking_no} has been voided; its label is no longer valid.");
                return c.QueryBool("prepareLabel")
                    ? Results.File(Documents.LabelPdf(c.Store, s), "application/pdf", $"label-{s.master_tracking_no}.pdf")
                    : Html(c, Documents.LabelHtml(c.Store, s), $"label-{s.master_tracking_no}.html");
            };
            Api.Map(app, store, "GET", "/BookingHistoryMVC/ViewLabel", viewLabel, auth: false);
            Api.Map(app, store, "GET", "/BookingHistoryMVC/ViewLabel/{file}", viewLabel, auth: false);

            // CommercialInvoiceApiCall (no token): ?id&isAttachment: the commercial invoice as HTML (goods crossing a border only).
            Api.Map(app, store, "GET", "/BookingHistoryMVC/CommercialInvoice", c =>
            {
                Shipment s = Document(c, false);
                if (s == null)
                    return NotFound("This shipment was not found.");
                if (!Shipments.NeedsCustoms(s))
                    return NotFound($"Shipment {s.master_tracking_no} does not cross a border and has no commercial invoice.");
                return Html(c, Documents.CommercialInvoiceHtml(c.Store, s), $"commercial-invoice-{s.master_tracking_no}.html");
            }, auth: false);

            // GenerateReceiptApiCall (no token): ?id&customerId&hidePrice&isAttachment&isWarrantyEnabled: the receipt as HTML.
            Api.Map(app, store, "GET", "/BookingHistoryMVC/GenerateReceipt", c =>
            {
                Shipment s = Document(c, true);
                if (s == null)
                    return NotFound("This shipment was not found.");
                return Html(c, Documents.ReceiptHtml(c.Store, s, c.QueryBool("hidePrice"), c.QueryBool("isWarrantyEnabled")), $"receipt-{s.master_tracking_no}.html");
            }, auth: false);

            // The indemnity bond PDF (no token), at the address PrintIndemnityBond answers: ?id&customerId.
            Api.Map(app, store, "GET", "/BookingHistoryMVC/IndemnityBond", c =>
            {
                Shipment s = Document(c, true);
                if (s == null || !Shipments.NeedsCustoms(s))
                    return NotFound("This indemnity bond was not found.");
                return Results.File(Documents.IndemnityBondPdf(c.Store, s), "application/pdf", $"indemnity-bond-{s.master_tracking_no}.pdf");
            }, auth: false);

            // The proof-of-delivery signature (no token; the app's image loader fetches it): ?id&customerId, a PNG.
            Api.Map(app, store, "GET", "/BookingHistory/SignatureImage", c =>
            {
                Shipment s = Document(c, true);
                if (s == null || s.is_shipment_delivered != true || string.IsNullOrEmpty(s.signed_by))
                    return NotFound("No signature was taken for this shipment.");
                return Results.Bytes(Documents.SignaturePng(s.signed_by), "image/png");
            }, auth: false);

            // EODManifestReportApiCall (no token): ?customerId&serviceName&serviceDate&trackingId&shipmentCompleted: the end-of-day
            // manifest as HTML: the one shipment, or the customer's shipments of the service (carrier) booked on the date (dd/MM/yyyy, today when empty).
            Api.Map(app, store, "GET", "/EODManifest/EODManifestReport", c =>
            {
                Account account = int.TryParse(c.Query("customerId"), out int customerId) ? c.Store.Data.Accounts.FirstOrDefault(a => a.Id == customerId) : null;
                if (account == null)
                    return NotFound("This customer was not found.");
                List<Shipment> shipments;
                string title;
                if (int.TryParse(c.Query("trackingId"), out int trackingId))
                {
                    Shipment one = c.Store.Data.Shipments.FirstOrDefault(s => s.id == trackingId && s.customer_id == account.Id);
                    if (one == null)
                        return NotFound("This shipment was not found.");
                    if (one.voided == true)
                        return NotFound($"Shipment {one.master_tracking_no} has been voided and is on no manifest.");
                    // The manifest the shipment is on: its carrier's shipments booked the same day.
                    shipments = c.Store.Data.Shipments.Where(s => s.customer_id == account.Id && s.carrier == one.carrier && s.bookedin_date.Date == one.bookedin_date.Date
                        && s.voided != true).OrderBy(s => s.bookedin_date).ToList();
                    title = $"{one.carrier}, {one.bookedin_date.ToString("dddd dd MMM yyyy", Invariant)}";
                }
                else
                {
                    DateTime day = DateTime.TryParseExact(c.Query("serviceDate"), DateFormat, Invariant, DateTimeStyles.None, out DateTime d) ? d : DateTime.Today;
                    string service = c.Query("serviceName");
                    shipments = c.Store.Data.Shipments.Where(s => s.customer_id == account.Id && s.voided != true && s.bookedin_date.Date == day.Date
                        && (string.IsNullOrEmpty(service) || string.Equals(s.carrier, service, StringComparison.OrdinalIgnoreCase)
                            || string.Equals(s.service_type, service, StringComparison.OrdinalIgnoreCase)))
                        .OrderBy(s => s.bookedin_date).ToList();
                    title = (string.IsNullOrEmpty(service) ? "All carriers" : service) + ", " + day.ToString("dddd dd MMM yyyy", Invariant);
                }
                if (c.QueryBool("shipmentCompleted"))
                    shipments = shipments.Where(s => Shipments.IsCollected(s)).ToList();
                if (shipments.Count == 0)
                    return NotFound("No shipment is on this manifest.");
                shipments.ForEach(s => Shipments.Complete(c.Store, s));
                return Html(c, Documents.ManifestHtml(c.Store, account, title, shipments), "manifest.html");
            }, auth: false);

            // PrintViewLabelApiCall: ?trackingId=; the label PDF's address.
            Api.Map(app, store, "GET", "/PalletShippingCompleted/PrintViewLabel", c =>
            {
                Shipment s = int.TryParse(c.Query("trackingId"), out int id) ? Shipments.Find(c.Store, c.Account, id) : null;
                if (s == null)
                    return Fail<PrintViewLabelOutputModel>(ResponseStatusEnum.NO_RECORD_FOUND, "This shipment was not found.");
                if (s.voided == true)
                    return Fail<PrintViewLabelOutputModel>(ResponseStatusEnum.ERROR, $"Shipment {s.master_tracking_no} has been voided; its label is no longer valid.");
                return Ok(new PrintViewLabelOutputModel
                {
                    FilePath = $"{c.BaseUrl}/BookingHistoryMVC/ViewLabel/label-{s.master_tracking_no}.pdf?id={s.id}&customerId={s.customer_id}&prepareLabel=true",
                    UrlReferrer = c.BaseUrl,
                    PrinterName = "Label printer",
                    IsUKMailRegularCollection = true
                });
            });

            // GetExtendedDescriptionApiCall: ?trackingId=; the PDF itself (the app writes the bytes to a file).
            Api.Map(app, store, "GET", "/BookingHistory/GetExtendedDescription", c =>
            {
                Shipment s = int.TryParse(c.Query("trackingId"), out int id) ? Shipments.Find(c.Store, c.Account, id) : null;
                if (s == null || !Shipments.NeedsCustoms(s))
                    return NotFound(s == null ? "This shipment was not found." : $"Shipment {s.master_tracking_no} does not cross a border and has no extended description.");
                return Results.File(Documents.ExtendedDescriptionPdf(c.Store, s), "application/pdf", $"extended-description-{s.master_tracking_no}.pdf");
            });

            // PrintIndemnityBondApiCall: ?trackingId=; Data.Data is the bond PDF's address (goods crossing a border only).
            Api.Map(app, store, "GET", "/BookingHistory/PrintIndemnityBond", c =>
            {
                Shipment s = int.TryParse(c.Query("trackingId"), out int id) ? Shipments.Find(c.Store, c.Account, id) : null;
                if (s == null)
                    return Fail<ResponseDTO<string>>(ResponseStatusEnum.NO_RECORD_FOUND, "This shipment was not found.");
                if (!Shipments.NeedsCustoms(s))
                    return Ok(new ResponseDTO<string> { Status = ResponseStatusEnum.NO_RECORD_FOUND, Message = $"Shipment {s.master_tracking_no} does not cross a border and needs no indemnity bond." });
                string url = $"{c.BaseUrl}/BookingHistoryMVC/IndemnityBond?id={s.id}&customerId={s.customer_id}";
                return Ok(new ResponseDTO<string> { Data = url, IsSuccess = true, Status = ResponseStatusEnum.SUCCESS });
            });
        }

        /// <summary>A refusal that carries an empty answer: the app's wrappers put a generic message over any answer without data.</summary>
        private static ResponseDTO<T> Refuse<T>(ResponseStatusEnum status, string message) where T : new() =>
            new ResponseDTO<T> { Data = new T(), Message = message, Status = status, IsSuccess = false };

        private static IResult NotFound(string message) => Results.Content(message, "text/plain; charset=utf-8", statusCode: 404);

        private static IResult Html(Call c, string html, string fileName)
        {
            if (c.QueryBool("isAttachment"))
                c.Http.Response.Headers.ContentDisposition = $"attachment; filename=\"{fileName}\"";
            return Results.Content(html, "text/html; charset=utf-8");
        }

        /// <summary>The shipment a document route names by ?id (and ?customerId, which must be its customer's, when asked).</summary>
        private static Shipment Document(Call c, bool needsCustomer)
        {
            if (!int.TryParse(c.Query("id"), out int id))
                return null;
            Shipment s = c.Store.Data.Shipments.FirstOrDefault(x => x.id == id);
            if (s == null || needsCustomer && c.Query("customerId") != s.customer_id?.ToString(Invariant))
                return null;
            Shipments.Complete(c.Store, s);
            return s;
        }

        /// <summary>The account's shipment by id, or by tracking number when no id is given.</summary>
        private static Shipment Locate(Call c, int trackingId, string trackingNumber)
        {
            if (trackingId > 0)
                return Shipments.Find(c.Store, c.Account, trackingId);
            Shipment s = c.Store.Data.Shipments.FirstOrDefault(x => x.customer_id == c.Account.Id && !string.IsNullOrEmpty(trackingNumber)
                && string.Equals(x.master_tracking_no, trackingNumber.Trim(), StringComparison.OrdinalIgnoreCase));
            if (s != null)
                Shipments.Complete(c.Store, s);
            return s;
        }

        private static bool Has(string value, string text) => (value ?? "").Contains(text, StringComparison.OrdinalIgnoreCase);

        private static string Norm(string value) => (value ?? "").Replace(" ", "").ToUpperInvariant();

        /// <summary>Does the shipment match the search text by the criterion (TrackingViewModel.GetBookingHistorySearchCriteriaList)?</summary>
        private static bool Matches(Store store, Shipment s, int criterion, string text)
        {
            Shipments.Complete(store, s);
            ShippingAddressDTO from = Shipments.Shipper(store, s), to = Shipments.Receiver(store, s);
            bool Country(string code) => Has(code, text) || Has(store.Country(code)?.Name, text);
            switch (criterion)
            {
                case 0: return Has(s.master_tracking_no, text);
                case 1: return Has(s.shipment_reference, text);
                case 2: return Has(s.carrier, text) || Has(s.service_type, text);
                case 3: return Norm(to.PostalCode).Contains(Norm(text));
                case 4: return Has(Shipments.StatusCode(s), text) || Has(Shipments.StatusText(s), text);
                case 5: return Has(to.Company, text);
                case 6: return Has(from.Company, text);
                case 7: return Has(to.ContactName, text);
                case 8: return Has(from.ContactName, text);
                case 9: return Has(s.paymentmode, text) || Has(s.payment_method_used, text);
                case 11: return Country(s.origin_country);
                case 12: return Country(s.destination_country);
                case 13: return Has(s.customer_invoice_no, text);
                case 14: return Has(s.plugin, text);
                case 15: return Has(s.alternate_tracking_no, text);
                default:
                    return Has(s.master_tracking_no, text) || Has(s.shipment_reference, text) || Has(s.carrier, text) || Has(to.Company, text)
                        || Has(to.ContactName, text) || Has(to.City, text) || Norm(to.PostalCode).Contains(Norm(text));
            }
        }

        private static BillingDetailDTO CollectionChoices(Rate rate, DateTime min) => new BillingDetailDTO
        {
            DateCollection = min,
            ReadyTimeList = Enumerable.Range(8, 9).Select(h => new ListItemDTO { Name = $"{h:00}:00", Value = $"{h:00}:00" }).ToList(),
            CloseTimeList = Enumerable.Range(12, 8).Select(h => new ListItemDTO { Name = $"{h:00}:00", Value = $"{h:00}:00" }).ToList(),
            ReadyTime = "09:00",
            CloseTime = "17:00",
            LocationPickUpList = new List<ListItemDTO>
            {
                new ListItemDTO { Name = "Reception", Value = "RECEPTION" }, new ListItemDTO { Name = "Front door", Value = "FRONT_DOOR" },
                new ListItemDTO { Name = "Loading bay", Value = "LOADING_BAY" }
            },
            LocationPickUp = "RECEPTION",
            LocationDescriptionMaxLength = 35,
            CollectionScheduleList = new List<CollectionOptionItemDTO>
            {
                new CollectionOptionItemDTO
                {
                    Name = min == DateTime.Today ? "Collect today" : "Collect on " + min.ToString("dddd dd MMM", Invariant),
                    Value = ((int)CollectionType.ToBeCollectedToday).ToString(Invariant), CanCollectToday = min == DateTime.Today, IsRecommended = true,
                    AdditionalText = "Book by " + Pricing.CutOff(rate).ToString(@"hh\:mm", Invariant)
                }
            },
            CollectionSchedule = ((int)CollectionType.ToBeCollectedToday).ToString(Invariant)
        };

        private static TrackStatusDetailExtended Status(Call c, Shipment s)
        {
            string code = Shipments.StatusCode(s);
            ShipmentEvent delivered = Shipments.DeliveredEvent(s);
            ShipmentEvent pickup = Shipments.Events(s).FirstOrDefault(Shipments.IsPickupEvent) ?? Shipments.Events(s).FirstOrDefault();
            ShippingAddressDTO to = Shipments.Receiver(c.Store, s);
            var activities = Shipments.Events(s).Reverse().Select(e => new TrackStatusDetail.ActivityDetail
            {
                Dt = e.date.ToString(DateTimeFormat, Invariant), Activity = e.status, Location = e.location
            }).ToList();
            activities.Add(new TrackStatusDetail.ActivityDetail
            {
                Dt = s.bookedin_date.ToString(DateTimeFormat, Invariant),
                Activity = $"Booked in with {s.carrier} {s.service_type}",
                Location = string.Join(", ", new[] { Shipments.Shipper(c.Store, s).City, s.origin_country }.Where(x => !string.IsNullOrEmpty(x)))
            });
            if (s.voided == true)
                activities.Insert(0, new TrackStatusDetail.ActivityDetail { Dt = s.bookedin_date.ToString(DateTimeFormat, Invariant), Activity = "Shipment voided", Location = "" });
            else if (!Shipments.IsCollected(s) && s.collection_at.HasValue)
                activities.Insert(0, new TrackStatusDetail.ActivityDetail
                {
                    Dt = s.bookedin_date.ToString(DateTimeFormat, Invariant),
                    Activity = "Collection booked for " + s.collection_at.Value.ToString("dd/MM/yyyy HH:mm", Invariant), Location = Shipments.Shipper(c.Store, s).City
                });

            string deliveredTo = null;
            if (delivered != null)
            {
                int at = (delivered.status ?? "").IndexOf("delivered to ", StringComparison.OrdinalIgnoreCase);
                string place = at >= 0 ? delivered.status.Substring(at + 13).Trim() : null;
                deliveredTo = !string.IsNullOrEmpty(place) ? char.ToUpperInvariant(place[0]) + place.Substring(1)
                    : string.Join(", ", new[] { string.IsNullOrEmpty(to.Company) ? to.ContactName : to.Company, to.City }.Where(x => !string.IsNullOrEmpty(x)));
            }
            bool signature = delivered != null && !string.IsNullOrEmpty(s.signed_by);
            return new TrackStatusDetailExtended
            {
                TrackStatusDetail = new TrackStatusDetail
                {
                    Status = code,
                    ShipDate = pickup?.date ?? s.bookedin_date,
                    DeliveryDate = delivered?.date ?? Shipments.ExpectedDelivery(c.Store, s) ?? default,
                    DeliveredTo = deliveredTo,
                    SignedBy = s.signed_by,
                    ActivityDetails = activities
                },
                ErrMsg = code == "EXCEPTION" ? s.shipment_status_error : null,
                ShowSignature = signature,
                SignatureImageURL = signature ? $"{c.BaseUrl}/BookingHistory/SignatureImage?id={s.id}&customerId={s.customer_id}" : null
            };
        }

        /// <summary>A new shipping order from a booked one: the same again (rebook), or its return (the parties swapped).</summary>
        private static string Again(Call c, Shipment s, bool isReturn, out ShippingOrderModel order, out ShippingQuoteDTO summary)
        {
            order = null;
            summary = null;
            ShippingAddressDTO from = Shipments.Shipper(c.Store, s), to = Shipments.Receiver(c.Store, s);
            if (isReturn)
                (from, to) = (to, from);
            Rate original = Pricing.ByServiceId(c.Store, s.service_id ?? 0, Pricing.Zone(c.Store, s.origin_country, s.destination_country));
            if (original == null)
                return $"{s.carrier} {s.service_type} is no longer offered.";
            string zone = Pricing.Zone(c.Store, from.CountryCode, to.CountryCode);
            Rate rate = Pricing.Find(c.Store, original.Carrier, original.ServiceCode, zone)
                ?? c.Store.Data.Rates.FirstOrDefault(r => Pricing.Carrier(c.Store, r.Carrier)?.Id == Pricing.Carrier(c.Store, original.Carrier)?.Id
                    && string.Equals(r.Zone, zone, StringComparison.OrdinalIgnoreCase));
            if (rate == null)
                return $"{s.carrier} has no service from {from.CountryName} to {to.CountryName}.";
            ServiceDTO carrier = Pricing.Carrier(c.Store, rate.Carrier);
            PackageTypeDTO package = Booking.PackageType(c.Store, Shipments.IsDocuments(s) ? "01" : "02");
            List<PackageDetailDTO> packages = Shipments.Packages(s).Select(p => new PackageDetailDTO
            {
                SNo = p.SNo, Quantity = p.Quantity, Weight = p.Weight, Length = p.Length, Width = p.Width, Height = p.Height
            }).ToList();
            bool customs = !string.Equals(from.CountryCode, to.CountryCode, StringComparison.OrdinalIgnoreCase) && !Shipments.IsDocuments(s);
            if (customs && s.declared_value > 0)
            {
                int pieces = packages.Sum(p => p.Quantity);
                foreach (PackageDetailDTO p in packages)
                    p.CustomValue = Math.Round(s.declared_value * p.Quantity / Math.Max(1, pieces), 2);
            }
            PackageShipmentDetailDTO old = s.order?.shippingOrder?.PackageShipmentDetail;
            order = new ShippingOrderModel
            {
                customerDetail = Booking.Detail(c.Store, from, c.Account.Id),
                recipientDetail = Booking.Detail(c.Store, to),
                shippingDetail = new ShippingDetail
                {
                    ShipmentMode = Booking.ModeOf(c.Account, from.CountryCode, to.CountryCode),
                    Service = carrier.Name, ServiceId = carrier.Id, ServiceType = rate.ServiceCode, ServiceTypeName = rate.ServiceName,
                    CustomerReference = isReturn ? "RETURN " + s.shipment_reference : s.shipment_reference,
                    Description = isReturn ? "Return: " + s.shipment_contents : s.shipment_contents,
                    PackageTypeId = package.Id, PackageType = package.Code.Split('#').Last(), PackageTypeDescription = package.Name,
                    CollectionType = rate.DropOff ? (int)CollectionType.Drop_off_or_Collection_Point : (int)CollectionType.ToBeCollectedToday
                },
                shippingOrder = new ShippingOrderDTO()
            };
            PackageShipmentDetailDTO d = order.shippingOrder.PackageShipmentDetail;
            d.Service = carrier;
            d.ServiceType = new ServiceTypeDTO { Code = rate.ServiceCode, Name = rate.ServiceName };
            d.Package = package;
            d.PackageDetail = packages;
            d.Description = order.shippingDetail.Description;
            d.CustomerReference = order.shippingDetail.CustomerReference;
            d.AllowATL = old?.AllowATL ?? false;
            d.SpecialInstruction = old?.SpecialInstruction;
            d.InsuranceType = old?.InsuranceType ?? 0;
            d.EnhancedCover = old?.EnhancedCover;
            Booking.Fill(c.Store, c.Account, order);
            if (customs)
            {
                order.additionalShipment = s.customs != null ? JsonConvert.DeserializeObject<AdditionalShipmentDTO>(JsonConvert.SerializeObject(s.customs)) : new AdditionalShipmentDTO();
                order.additionalShipment.AdditionalPackageDescription = Shipments.Goods(c.Store, s).Select(l => JsonConvert.DeserializeObject<CommodityDescriptionDTO>(JsonConvert.SerializeObject(l))).ToList();
                order.additionalShipment.InvoiceNumber = null;
                if (isReturn)
                {
                    order.additionalShipment.ReasonForExport = "RETURN";
                    order.additionalShipment.SoldToAddress = null;
                }
                order.additionalShipment = Booking.Customs(c.Store, c.Account, order);
            }
            string problem = Booking.Price(c.Store, c.Account, order, out Rate priced, out Lane lane, out var quote);
            if (problem != null)
                return problem;
            order.quoteDetail = quote;
            Booking.Describe(order, priced, carrier);
            if (!isReturn)
            {
                // The rebook goes straight on past the packaging screen: to customs (2) or to billing (3).
                order.ResponseRedirectPageCode = customs ? "2" : "3";
                summary = Booking.QuoteSummary(lane, quote, priced);
            }
            return null;
        }
    }
}
