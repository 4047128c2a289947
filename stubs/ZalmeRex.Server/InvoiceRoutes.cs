// The ZalmeRex server stand-in: invoices (load initial data, the invoice report with its Due / Late / Paid status, an
// invoice's shipments, the invoice document). An invoice bills the shipments it names: its totals are computed from them
// (VAT 20%); its dates are days before today in the seed; it is Paid once settled (see PaymentRoutes).
using System.Globalization;
using System.Text;
using GarroLix.Invoice;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.DBTables;
using ZalmeRex.Model.Enums;
using ZalmeRex.Model.NetworkModels;
using static ZalmeRex.Server.Api;

namespace ZalmeRex.Server
{
    /// <summary>An invoice of the seed: the app's ExportedCustomerInvoice plus the shipments it bills and relative dates.</summary>
    public class Invoice : ExportedCustomerInvoice
    {
        public int days_ago { get; set; }
        /// <summary>Days from the invoice date to its due date.</summary>
        public int due_days { get; set; } = 30;
        /// <summary>Days before today it was paid; null while unpaid.</summary>
        public int? paid_days_ago { get; set; }
        public List<int> shipment_ids { get; set; } = new List<int>();
    }

    public partial class Store
    {
        public const decimal VatRate = 0.20m;

        /// <summary>Gives the seed's invoices their dates (relative to today) and their totals (from their shipments).</summary>
        private void PrepareInvoices()
        {
            DateTime today = DateTime.Today;
            foreach (Invoice invoice in Data.Invoices)
            {
                invoice.invoice_date = today.AddDays(-invoice.days_ago);
                invoice.invoice_due_date = invoice.invoice_date.Value.AddDays(invoice.due_days);
                invoice.settlement_date = invoice.paid_days_ago.HasValue ? today.AddDays(-invoice.paid_days_ago.Value).AddHours(10) : (DateTime?)null;
                InvoiceRoutes.ComputeTotals(this, invoice);
            }
        }

        /// <summary>The invoice's status as the app names it: Paid (settled), Late (unpaid, past its due date) or Due.</summary>
        public static string InvoiceStatus(ExportedCustomerInvoice invoice) =>
            invoice.settlement_date.HasValue ? "Paid" : invoice.invoice_due_date.HasValue && invoice.invoice_due_date.Value.Date < DateTime.Today ? "Late" : "Due";
    }

    public static class InvoiceRoutes
    {
        private static readonly string[] Statuses = { "Due", "Late", "Paid" };

        public static void Map(WebApplication app, Store store)
        {
            // LoadInitialDataApiCall: body InvoicePaymentRequest {ErrorMsg, Enc}. The report's default period (the last 90 days,
            // in the account's date format), every invoice, the amount still to pay; with Enc, the payment whose return code it is.
            Api.Map(app, store, "POST", "/Invoice/LoadInitialData", async c =>
            {
                var request = await c.Body<InvoicePaymentRequest>() ?? new InvoicePaymentRequest();
                List<Invoice> mine = Mine(c).ToList();
                string format = DateFormat(c.Account);
                var answer = new InvoiceLoadInitialDataResDTO
                {
                    FromDate = DateTime.Today.AddDays(-90).ToString(format, CultureInfo.InvariantCulture),
                    ToDate = DateTime.Today.ToString(format, CultureInfo.InvariantCulture),
                    InvoiceFolderDateFormat = "dd-MM-yyyy",
                    InvoiceData = mine.OrderByDescending(i => i.invoice_date).Select(ToInvoiceData).ToList(),
                    IsStopCustomer = !string.Equals(c.Account.CustomerDetail?.AccountStatus ?? "Active", "Active", StringComparison.OrdinalIgnoreCase),
                    InvoicePaymentResponse = new InvoicePaymentResponse
                    {
                        ExtendedQueryTime = 0,
                        TotalPayableAmont = mine.Where(i => !i.settlement_date.HasValue).Sum(i => i.total_amount_with_vat ?? 0)
                    }
                };
                if (!string.IsNullOrWhiteSpace(request.Enc))
                {
                    Payment payment = c.Store.PaymentByReturnCode(c.Account.Id, request.Enc.Trim());
                    if (payment == null)
                        return Fail(ResponseStatusEnum.NO_RECORD_FOUND, "No payment has this return code.", answer);
                    answer.InvoicePaymentResponse.PaymentRequest = payment.ToRequestDTO();
                    answer.InvoicePaymentResponse.ErrorMsg = payment.Paid ? null : payment.ErrorMessage ?? "The payment is " + payment.Status.ToLowerInvariant() + ".";
                }
                return Ok(answer);
            });

            // BindInvoiceReportApiCall: ?invoiceNumber= (part of it) &includeDate= &fromDate= &toDate= (account's date format) &status= (Due, Late, Paid; empty: all).
            Api.Map(app, store, "GET", "/Invoice/BindInvoiceReport", c =>
            {
                string number = c.Query("invoiceNumber").Trim();
                string status = c.Query("status").Trim();
                if (status.Length > 0 && !status.Equals("All", StringComparison.OrdinalIgnoreCase) && !Statuses.Contains(status, StringComparer.OrdinalIgnoreCase))
                    return Fail<List<ExportedCustomerInvoice>>(ResponseStatusEnum.ERROR, "Unknown invoice status '" + status + "' (Due, Late or Paid).");
                DateTime from = DateTime.MinValue, to = DateTime.MaxValue;
                if (c.QueryBool("includeDate"))
                {
                    if (!TryParseDate(c.Account, c.Query("fromDate"), out from) || !TryParseDate(c.Account, c.Query("toDate"), out to))
                        return Fail<List<ExportedCustomerInvoice>>(ResponseStatusEnum.ERROR, "The dates must be written " + DateFormat(c.Account) + ".");
                    if (from > to)
                        return Fail<List<ExportedCustomerInvoice>>(ResponseStatusEnum.ERROR, "The start date is after the end date.");
                }
                List<ExportedCustomerInvoice> found = Mine(c)
                    .Where(i => number.Length == 0 || (i.document_number ?? "").Contains(number, StringComparison.OrdinalIgnoreCase))
                    .Where(i => i.invoice_date.HasValue && i.invoice_date.Value.Date >= from.Date && i.invoice_date.Value.Date <= to.Date)
                    .Where(i => status.Length == 0 || status.Equals("All", StringComparison.OrdinalIgnoreCase) || Store.InvoiceStatus(i).Equals(status, StringComparison.OrdinalIgnoreCase))
                    .OrderByDescending(i => i.invoice_date)
                    .Select(ToExported)
                    .ToList();
                return Ok(found, found.Count == 0 ? "No invoices match." : null);
            });

            // BindShipmentReportApiCall: ?exportedInvoiceId=; the shipments the invoice bills, each saying whether an invoice query is open on it.
            Api.Map(app, store, "GET", "/Invoice/BindShipmentReport", c =>
            {
                Invoice invoice = long.TryParse(c.Query("exportedInvoiceId"), out long id) ? Mine(c).FirstOrDefault(i => i.id == id) : null;
                if (invoice == null)
                    return Fail<BindShipmentReportResDTO>(ResponseStatusEnum.NO_RECORD_FOUND, "No invoice " + c.Query("exportedInvoiceId") + " was found for this account.");
                DateTime now = DateTime.Now;
                return Ok(new BindShipmentReportResDTO
                {
                    InvoiceTrackingDetails = BilledShipments(c.Store, invoice).Select(s => new InvoiceTrackingDetails
                    {
                        TrackingId = s.id,
                        isTicketExists = c.Store.Data.Tickets.Any(t => t.TrackingId == s.id && t.CustomerId == c.Account.Id && t.TicketType == nameof(DortaRen.Admin.TicketTypes.Invoice_Queries)),
                        TrackingNumber = s.master_tracking_no,
                        ShipmentDate = s.bookedin_date,
                        Carrier = s.carrier,
                        Route = Route(s),
                        Pieces = s.pieces,
                        Quoted = s.quoted_total,
                        Billed = Billed(s),
                        CurrentDate = now
                    }).ToList(),
                    IsTicketTrue = c.Account.IsTicketingAllowed
                });
            });

            // DownloadInvoiceApiCall: ?date= (dd-MM-yyyy, the invoice date) &invoiceNumber= &invoiceFormat= (1 PDF, 2 CSV);
            // the document is made from the invoice now and its address answered.
            Api.Map(app, store, "GET", "/Invoice/DownloadInvoice", c =>
            {
                string number = c.Query("invoiceNumber").Trim();
                Invoice invoice = Mine(c).FirstOrDefault(i => string.Equals(i.document_number, number, StringComparison.OrdinalIgnoreCase));
                if (invoice == null)
                    return Fail<string>(ResponseStatusEnum.NO_RECORD_FOUND, "No invoice " + number + " was found for this account.");
                string date = c.Query("date").Trim();
                if (date.Length > 0 && (!DateTime.TryParseExact(date, "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime asked)
                    || asked.Date != invoice.invoice_date?.Date))
                    return Fail<string>(ResponseStatusEnum.NO_RECORD_FOUND, $"Invoice {invoice.document_number} is not dated {date}.");
                string format = c.Query("invoiceFormat");
                if (format == "1")
                    return Ok(StoredFiles.Put(c, "invoice", invoice.document_number + ".pdf", PdfOf(Document(c, invoice)), "application/pdf"));
                if (format == "2")
                    return Ok(StoredFiles.Put(c, "invoice", invoice.document_number + ".csv", Encoding.UTF8.GetBytes(Csv(c.Store, invoice)), "text/csv"));
                return Fail<string>(ResponseStatusEnum.ERROR, "Unknown invoice format '" + format + "' (1 PDF, 2 CSV).");
            });
        }

        /// <summary>Net (the shipments billed), VAT and total.</summary>
        internal static void ComputeTotals(Store store, Invoice invoice)
        {
            List<Shipment> billed = BilledShipments(store, invoice).ToList();
            decimal net = billed.Sum(Billed);
            decimal vat = Math.Round(net * Store.VatRate, 2, MidpointRounding.AwayFromZero);
            invoice.total_shipments = billed.Count;
            invoice.adjusted_billed_total = net;
            invoice.total_amount_without_vat = net;
            invoice.adjusted_billed_vat = vat;
            invoice.total_amount_with_vat = net + vat;
        }

        internal static IEnumerable<Invoice> Mine(Call c)
        {
            foreach (Invoice invoice in c.Store.Data.Invoices.Where(i => i.customer_id == c.Account.Id))
            {
                ComputeTotals(c.Store, invoice);
                yield return invoice;
            }
        }

        private static IEnumerable<Shipment> BilledShipments(Store store, Invoice invoice) =>
            invoice.shipment_ids.Select(id => store.Data.Shipments.FirstOrDefault(s => s.id == id && s.customer_id == invoice.customer_id && s.voided != true))
                .Where(s => s != null);

        /// <summary>What the shipment is billed: its quoted total.</summary>
        private static decimal Billed(Shipment shipment) => shipment.quoted_total;

        private static string Route(Shipment s) =>
            $"{s.origin_city}, {s.origin_country} - {s.destination_city}, {s.destination_country}";

        private static ExportedCustomerInvoice ToExported(Invoice i) => new ExportedCustomerInvoice
        {
            id = i.id, customer_id = i.customer_id, document_number = i.document_number, invoice_date = i.invoice_date,
            invoice_due_date = i.invoice_due_date, total_shipments = i.total_shipments, adjusted_billed_total = i.adjusted_billed_total,
            woref = i.woref, is_pdf_generated = 1, franchise_id = i.franchise_id, settlement_date = i.settlement_date,
            adjusted_billed_vat = i.adjusted_billed_vat, total_amount_with_vat = i.total_amount_with_vat,
            total_amount_without_vat = i.total_amount_without_vat, invoice_type = i.invoice_type, customer_role = i.customer_role
        };

        private static InvoiceData ToInvoiceData(Invoice i) => new InvoiceData
        {
            id = i.id, document_number = i.document_number, invoice_date = i.invoice_date, invoice_due_date = i.invoice_due_date,
            total_shipments = i.total_shipments, adjusted_billed_total = i.adjusted_billed_total, woref = i.woref, is_pdf_generated = 1,
            franchise_id = i.franchise_id, settlement_date = i.settlement_date, adjusted_billed_vat = i.adjusted_billed_vat,
            total_amount_with_vat = i.total_amount_with_vat, total_amount_without_vat = i.total_amount_without_vat,
            invoice_type = i.invoice_type, customer_role = i.customer_role
        };

        /// <summary>The date format the app writes for the account's culture (ApplicationUtility.GetDateFormatAccordingToCulture).</summary>
        internal static string DateFormat(Account account) => account.Culture switch
        {
            "en-US" => "M/dd/yyyy",
            "nl-NL" => "dd-M-yyyy",
            _ => "dd/MM/yyyy"
        };

        internal static bool TryParseDate(Account account, string text, out DateTime date)
        {
            text = (text ?? "").Trim();
            string[] formats = { DateFormat(account), "dd/MM/yyyy", "M/dd/yyyy", "dd-M-yyyy", "dd-MM-yyyy", "yyyy-MM-dd" };
            return DateTime.TryParseExact(text, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                || DateTime.TryParse(text, CultureInfo.GetCultureInfo(account.Culture ?? "en-GB"), DateTimeStyles.None, out date);
        }

        private static List<string> Document(Call c, Invoice invoice)
        {
            var customer = c.Account.CustomerDetail;
            string money(decimal? v) => c.Account.Currency + (v ?? 0).ToString("0.00", CultureInfo.InvariantCulture);
            var lines = new List<string>
            {
                "ZalmeRex - Invoice " + invoice.document_number,
                "",
                "Customer: " + (customer?.CompanyName ?? customer?.Name) + " (" + invoice.woref + ")",
                "Billing address: " + string.Join(", ", new[] { customer?.B_Address1, customer?.B_City, customer?.B_PostalCode, customer?.B_Country }.Where(s => !string.IsNullOrEmpty(s))),
                "Invoice date: " + invoice.invoice_date?.ToString("dd MMM yyyy", CultureInfo.InvariantCulture),
                "Due date: " + invoice.invoice_due_date?.ToString("dd MMM yyyy", CultureInfo.InvariantCulture),
                "Status: " + Store.InvoiceStatus(invoice) + (invoice.settlement_date.HasValue ? " on " + invoice.settlement_date.Value.ToString("dd MMM yyyy", CultureInfo.InvariantCulture) : ""),
                "",
                "Shipments:"
            };
            foreach (Shipment s in BilledShipments(c.Store, invoice))
                lines.Add($"  {s.bookedin_date:dd/MM/yyyy}  {s.carrier} {s.master_tracking_no}  {Route(s)}  {s.pieces} pc  {money(Billed(s))}");
            lines.Add("");
            lines.Add("Net: " + money(invoice.adjusted_billed_total));
            lines.Add("VAT (20%): " + money(invoice.adjusted_billed_vat));
            lines.Add("Total: " + money(invoice.total_amount_with_vat));
            return lines;
        }

        private static string Csv(Store store, Invoice invoice)
        {
            static string cell(object v) => "\"" + Convert.ToString(v, CultureInfo.InvariantCulture)?.Replace("\"", "\"\"") + "\"";
            var csv = new StringBuilder("invoice_number,shipment_date,carrier,tracking_number,route,pieces,billed\n");
            foreach (Shipment s in BilledShipments(store, invoice))
                csv.AppendLine(string.Join(",", cell(invoice.document_number), cell(s.bookedin_date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)),
                    cell(s.carrier), cell(s.master_tracking_no), cell(Route(s)), cell(s.pieces), cell(Billed(s).ToString("0.00", CultureInfo.InvariantCulture))));
            csv.AppendLine(string.Join(",", cell(invoice.document_number), cell(""), cell(""), cell(""), cell("VAT"), cell(""), cell(invoice.adjusted_billed_vat?.ToString("0.00", CultureInfo.InvariantCulture))));
            csv.AppendLine(string.Join(",", cell(invoice.document_number), cell(""), cell(""), cell(""), cell("Total"), cell(""), cell(invoice.total_amount_with_vat?.ToString("0.00", CultureInfo.InvariantCulture))));
            return csv.ToString();
        }

        /// <summary>A one-page PDF 1.4 of text lines (Helvetica 10pt, WinAnsi).</summary>
        internal static byte[] PdfOf(IEnumerable<string> lines)
        {
            Encoding latin1 = Encoding.Latin1;
            var text = new StringBuilder("BT /F1 10 Tf 14 TL 50 800 Td\n");
            foreach (string line in lines.Take(54))
            {
                string safe = new string(line.Select(ch => ch > 255 ? '?' : ch).ToArray()).Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
                text.Append('(').Append(safe).Append(") Tj T*\n");
            }
            text.Append("ET");
            byte[] stream = latin1.GetBytes(text.ToString());
            string[] objects =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                null
            };
            using var pdf = new MemoryStream();
            void write(string s) { byte[] b = latin1.GetBytes(s); pdf.Write(b, 0, b.Length); }
            write("%PDF-1.4\n");
            var offsets = new List<long>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Position);
                if (objects[i] != null)
                {
                    write($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
                }
                else
                {
                    write($"{i + 1} 0 obj\n<< /Length {stream.Length} >>\nstream\n");
                    pdf.Write(stream, 0, stream.Length);
                    write("\nendstream\nendobj\n");
                }
            }
            long xref = pdf.Position;
            write($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
            foreach (long offset in offsets)
                write(offset.ToString("D10", CultureInfo.InvariantCulture) + " 00000 n \n");
            write($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return pdf.ToArray();
        }
    }
}
