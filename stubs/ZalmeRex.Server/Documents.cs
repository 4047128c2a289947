// The ZalmeRex server stand-in: the shipment documents (label, commercial invoice, receipt, manifest, extended description,
// indemnity bond, proof-of-delivery signature), made from the stored shipment as HTML, PDF or PNG.
using System.Globalization;
using System.IO.Compression;
using System.Net;
using System.Text;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.Customer.ShippingOrder;

namespace ZalmeRex.Server
{
    /// <summary>The documents of a shipment. Every one is made anew from what the store holds when it is asked for.</summary>
    public static class Documents
    {
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        private static string H(string text) => WebUtility.HtmlEncode(text ?? "");

        private static string Money(Store store, Shipment s, decimal value) =>
            Shipments.CurrencySymbol(store, s) + value.ToString("0.00", Invariant);

        private static IEnumerable<string> AddressLines(ShippingAddressDTO a) =>
            new[] { a.Company, a.ContactName, a.Address1, a.Address2, a.Address3, a.City, a.StateCode, a.PostalCode, a.CountryName }
                .Where(x => !string.IsNullOrWhiteSpace(x));

        private static string AddressHtml(ShippingAddressDTO a) => string.Join("<br/>", AddressLines(a).Select(H));

        private static string Page(string title, string body) =>
            "<!DOCTYPE html><html><head><meta charset=\"utf-8\"/><title>" + H(title) + "</title>" +
            "<style>body{font-family:Arial,Helvetica,sans-serif;font-size:13px;margin:16px}table{border-collapse:collapse;width:100%}" +
            "td,th{border:1px solid #999;padding:4px;text-align:left}th{background:#eee}.r{text-align:right}.box{border:2px solid #000;padding:8px;margin:6px 0}" +
            "h1{font-size:18px}h2{font-size:15px}</style></head><body>" + body + "</body></html>";

        // ---------- Label ----------

        /// <summary>The shipping label as an HTML page: both addresses, service, pieces, weight and the tracking number as a Code 39 barcode.</summary>
        public static string LabelHtml(Store store, Shipment s)
        {
            ShippingAddressDTO from = Shipments.Shipper(store, s), to = Shipments.Receiver(store, s);
            var body = new StringBuilder();
            body.Append("<h1>").Append(H(s.carrier)).Append(" &ndash; ").Append(H(s.service_type)).Append("</h1>");
            if (s.voided == true)
                body.Append("<p><b>VOIDED &ndash; this label must not be used.</b></p>");
            body.Append("<div class=\"box\"><b>FROM</b><br/>").Append(AddressHtml(from)).Append("</div>");
            body.Append("<div class=\"box\"><b>TO</b><br/>").Append(AddressHtml(to));
            if (!string.IsNullOrEmpty(to.Phone))
                body.Append("<br/>Tel: ").Append(H(Shipments.Phone(to)));
            body.Append("</div>");
            body.Append("<p>Pieces: ").Append(s.pieces).Append(" &nbsp; Weight: ").Append(s.total_weight.ToString("0.##", Invariant))
                .Append(" kg &nbsp; Booked: ").Append(s.bookedin_date.ToString("dd/MM/yyyy", Invariant))
                .Append(" &nbsp; Ref: ").Append(H(s.shipment_reference)).Append("</p>");
            body.Append(BarcodeSvg(s.master_tracking_no));
            body.Append("<p style=\"font-size:16px;letter-spacing:2px\"><b>").Append(H(s.master_tracking_no)).Append("</b></p>");
            return Page("Label " + s.master_tracking_no, body.ToString());
        }

        /// <summary>The shipping label as a 4x6 inch PDF, one page per piece.</summary>
        public static byte[] LabelPdf(Store store, Shipment s)
        {
            ShippingAddressDTO from = Shipments.Shipper(store, s), to = Shipments.Receiver(store, s);
            var pdf = new Pdf(288, 432);
            int pieces = Math.Max(1, s.pieces);
            for (int piece = 1; piece <= pieces; piece++)
            {
                if (piece > 1)
                    pdf.NewPage();
                pdf.Text(14, 26, 14, (s.carrier ?? "") + " - " + (s.service_type ?? ""), true);
                pdf.Text(210, 26, 10, $"Piece {piece}/{pieces}");
                pdf.Line(10, 34, 278, 34);
                pdf.Text(14, 48, 8, "FROM", true);
                float y = 60;
                foreach (string line in AddressLines(from).Take(6)) { pdf.Text(14, y, 8, line); y += 10; }
                pdf.Line(10, 124, 278, 124);
                pdf.Text(14, 138, 9, "TO", true);
                y = 154;
                foreach (string line in AddressLines(to).Take(8)) { pdf.Text(14, y, 12, line, y == 154); y += 15; }
                if (!string.IsNullOrEmpty(to.Phone))
                    pdf.Text(14, y, 9, "Tel: " + Shipments.Phone(to));
                pdf.Line(10, 290, 278, 290);
                pdf.Text(14, 304, 9, $"Weight {s.total_weight.ToString("0.##", Invariant)} kg   Ref {s.shipment_reference}   {s.bookedin_date.ToString("dd/MM/yyyy", Invariant)}");
                if (s.voided == true)
                    pdf.Text(14, 318, 12, "VOIDED - DO NOT SHIP", true);
                pdf.Barcode(20, 330, 248, 60, s.master_tracking_no);
                pdf.Text(40, 408, 12, s.master_tracking_no, true);
            }
            return pdf.ToBytes();
        }

        // ---------- Commercial invoice ----------

        public static string CommercialInvoiceHtml(Store store, Shipment s)
        {
            ShippingAddressDTO from = Shipments.Shipper(store, s), to = Shipments.Receiver(store, s);
            List<CommodityDescriptionDTO> goods = Shipments.Goods(store, s);
            var body = new StringBuilder();
            body.Append("<h1>Commercial invoice</h1>");
            body.Append("<p>Invoice number: ").Append(H(Shipments.InvoiceNumber(s))).Append("<br/>Date: ").Append(s.bookedin_date.ToString("dd/MM/yyyy", Invariant))
                .Append("<br/>Air waybill: ").Append(H(s.master_tracking_no)).Append(" (").Append(H(s.carrier)).Append(")")
                .Append("<br/>Reason for export: ").Append(H(s.customs?.ReasonForExport ?? "Sale")).Append("</p>");
            body.Append("<table><tr><th>Shipper / exporter</th><th>Consignee</th></tr><tr><td>").Append(AddressHtml(from))
                .Append(string.IsNullOrEmpty(s.customs?.EORINumber) ? "" : "<br/>EORI: " + H(s.customs.EORINumber))
                .Append("</td><td>").Append(AddressHtml(to))
                .Append(string.IsNullOrEmpty(s.customs?.ReceiverTaxId) ? "" : "<br/>Tax id: " + H(s.customs.ReceiverTaxId))
                .Append("</td></tr></table><br/>");
            body.Append("<table><tr><th>Description</th><th>Commodity code</th><th>Origin</th><th class=\"r\">Qty</th><th class=\"r\">Unit value</th><th class=\"r\">Weight (kg)</th><th class=\"r\">Line total</th></tr>");
            decimal total = 0;
            foreach (CommodityDescriptionDTO line in goods)
            {
                decimal qty = Shipments.Dec(line.Quantity), price = Shipments.Dec(line.UnitPrice);
                total += qty * price;
                body.Append("<tr><td>").Append(H(line.Description)).Append("</td><td>").Append(H(line.HTSNo)).Append("</td><td>").Append(H(line.CountryCode))
                    .Append("</td><td class=\"r\">").Append(qty.ToString("0.##", Invariant)).Append("</td><td class=\"r\">").Append(Money(store, s, price))
                    .Append("</td><td class=\"r\">").Append(H(line.Weight)).Append("</td><td class=\"r\">").Append(Money(store, s, qty * price)).Append("</td></tr>");
            }
            body.Append("<tr><th colspan=\"6\" class=\"r\">Total value</th><th class=\"r\">").Append(Money(store, s, total)).Append("</th></tr></table>");
            body.Append("<p>Pieces: ").Append(s.pieces).Append(" &nbsp; Total weight: ").Append(s.total_weight.ToString("0.##", Invariant)).Append(" kg</p>");
            body.Append("<p>I declare that the information above is true and correct.<br/>Signed: ").Append(H(from.ContactName)).Append("</p>");
            return Page("Commercial invoice " + s.master_tracking_no, body.ToString());
        }

        // ---------- Receipt ----------

        public static string ReceiptHtml(Store store, Shipment s, bool hidePrice, bool warranty)
        {
            ShippingAddressDTO from = Shipments.Shipper(store, s), to = Shipments.Receiver(store, s);
            var body = new StringBuilder();
            body.Append("<h1>Shipment receipt</h1>");
            body.Append("<p>Tracking number: <b>").Append(H(s.master_tracking_no)).Append("</b><br/>Carrier: ").Append(H(s.carrier)).Append(" &ndash; ").Append(H(s.service_type))
                .Append("<br/>Booked: ").Append(s.bookedin_date.ToString("dd/MM/yyyy HH:mm", Invariant))
                .Append("<br/>Reference: ").Append(H(s.shipment_reference)).Append("<br/>Contents: ").Append(H(s.shipment_contents))
                .Append("<br/>Status: ").Append(H(Shipments.StatusText(s))).Append("</p>");
            body.Append("<table><tr><th>Collection</th><th>Delivery</th></tr><tr><td>").Append(AddressHtml(from)).Append("</td><td>").Append(AddressHtml(to)).Append("</td></tr></table><br/>");
            body.Append("<table><tr><th>Pieces</th><th>Weight (kg)</th><th>Volumetric weight (kg)</th></tr><tr><td>").Append(s.pieces).Append("</td><td>")
                .Append(s.total_weight.ToString("0.##", Invariant)).Append("</td><td>").Append(s.total_dim_weight.ToString("0.##", Invariant)).Append("</td></tr></table><br/>");
            if (!hidePrice)
            {
                body.Append("<table><tr><th>Charge</th><th class=\"r\">Amount</th></tr>");
                foreach ((string name, decimal value) in Shipments.Charges(s))
                    body.Append("<tr><td>").Append(H(name)).Append("</td><td class=\"r\">").Append(Money(store, s, value)).Append("</td></tr>");
                body.Append("<tr><th>Total</th><th class=\"r\">").Append(Money(store, s, s.quoted_total)).Append("</th></tr></table>");
                body.Append("<p>Paid by: ").Append(H(s.payment_method_used ?? s.paymentmode)).Append("</p>");
            }
            if (warranty)
                body.Append("<p>Warranty: goods in this shipment are covered by the carrier's standard liability.</p>");
            return Page("Receipt " + s.master_tracking_no, body.ToString());
        }

        // ---------- End-of-day manifest ----------

        public static string ManifestHtml(Store store, Account account, string title, IReadOnlyList<Shipment> shipments)
        {
            var body = new StringBuilder();
            body.Append("<h1>End of day manifest</h1><p>").Append(H(account.CustomerDetail?.CompanyName)).Append(" (").Append(H(account.RefId)).Append(")<br/>")
                .Append(H(title)).Append("<br/>Printed: ").Append(DateTime.Now.ToString("dd/MM/yyyy HH:mm", Invariant)).Append("</p>");
            body.Append("<table><tr><th>#</th><th>Tracking number</th><th>Service</th><th>Reference</th><th>Consignee</th><th>Destination</th><th class=\"r\">Pieces</th><th class=\"r\">Weight (kg)</th></tr>");
            int n = 0;
            foreach (Shipment s in shipments)
            {
                ShippingAddressDTO to = Shipments.Receiver(store, s);
                body.Append("<tr><td>").Append(++n).Append("</td><td>").Append(H(s.master_tracking_no)).Append("</td><td>").Append(H(s.carrier + " " + s.service_type))
                    .Append("</td><td>").Append(H(s.shipment_reference)).Append("</td><td>").Append(H(string.IsNullOrEmpty(to.Company) ? to.ContactName : to.Company))
                    .Append("</td><td>").Append(H(string.Join(", ", new[] { to.City, to.PostalCode, to.CountryCode }.Where(x => !string.IsNullOrEmpty(x)))))
                    .Append("</td><td class=\"r\">").Append(s.pieces).Append("</td><td class=\"r\">").Append(s.total_weight.ToString("0.##", Invariant)).Append("</td></tr>");
            }
            body.Append("<tr><th colspan=\"6\">Total: ").Append(shipments.Count).Append(" shipment(s)</th><th class=\"r\">").Append(shipments.Sum(x => x.pieces))
                .Append("</th><th class=\"r\">").Append(shipments.Sum(x => x.total_weight).ToString("0.##", Invariant)).Append("</th></tr></table>");
            body.Append("<p>Driver signature: ____________________ &nbsp; Time: ________</p>");
            return Page("Manifest", body.ToString());
        }

        // ---------- Extended description (PDF) ----------

        /// <summary>The goods of the shipment described line by line, for customs (A4 PDF).</summary>
        public static byte[] ExtendedDescriptionPdf(Store store, Shipment s)
        {
            ShippingAddressDTO from = Shipments.Shipper(store, s), to = Shipments.Receiver(store, s);
            var pdf = new Pdf(595, 842);
            pdf.Text(40, 50, 16, "Extended description of goods", true);
            pdf.Text(40, 72, 10, $"Tracking number {s.master_tracking_no} ({s.carrier} {s.service_type}), booked {s.bookedin_date.ToString("dd/MM/yyyy", Invariant)}");
            pdf.Text(40, 86, 10, $"From {from.Company ?? from.ContactName}, {from.City}, {from.CountryName}  to  {to.Company ?? to.ContactName}, {to.City}, {to.CountryName}");
            float y = 116;
            pdf.Text(40, y, 9, "Description", true); pdf.Text(250, y, 9, "Commodity code", true); pdf.Text(340, y, 9, "Origin", true);
            pdf.Text(390, y, 9, "Qty", true); pdf.Text(430, y, 9, "Unit value", true); pdf.Text(500, y, 9, "Weight", true);
            pdf.Line(40, y + 4, 555, y + 4);
            y += 18;
            decimal total = 0;
            foreach (CommodityDescriptionDTO line in Shipments.Goods(store, s))
            {
                if (y > 800) { pdf.NewPage(); y = 50; }
                decimal qty = Shipments.Dec(line.Quantity), price = Shipments.Dec(line.UnitPrice);
                total += qty * price;
                pdf.Text(40, y, 9, Clip(line.Description, 40)); pdf.Text(250, y, 9, line.HTSNo ?? ""); pdf.Text(340, y, 9, line.CountryCode ?? "");
                pdf.Text(390, y, 9, qty.ToString("0.##", Invariant)); pdf.Text(430, y, 9, Money(store, s, price)); pdf.Text(500, y, 9, (line.Weight ?? "") + " kg");
                y += 14;
            }
            pdf.Line(40, y, 555, y);
            pdf.Text(40, y + 16, 10, "Total declared value: " + Money(store, s, total), true);
            return pdf.ToBytes();
        }

        // ---------- Indemnity bond (PDF) ----------

        /// <summary>The shipper's indemnity to the carrier for the declared contents and value (A4 PDF).</summary>
        public static byte[] IndemnityBondPdf(Store store, Shipment s)
        {
            ShippingAddressDTO from = Shipments.Shipper(store, s), to = Shipments.Receiver(store, s);
            decimal value = Shipments.Goods(store, s).Sum(g => Shipments.Dec(g.Quantity) * Shipments.Dec(g.UnitPrice));
            var pdf = new Pdf(595, 842);
            pdf.Text(40, 50, 16, "Indemnity bond", true);
            pdf.Text(40, 74, 10, $"Date: {DateTime.Today.ToString("dd/MM/yyyy", Invariant)}");
            pdf.Text(40, 88, 10, $"Air waybill: {s.master_tracking_no}   Carrier: {s.carrier} {s.service_type}");
            string[] text =
            {
                $"We, {from.Company ?? from.ContactName}, {from.Address1}, {from.City} {from.PostalCode}, {from.CountryName},",
                $"declare that the consignment of {s.pieces} piece(s), {s.total_weight.ToString("0.##", Invariant)} kg, described as \"{s.shipment_contents}\"",
                $"and addressed to {to.Company ?? to.ContactName}, {to.City}, {to.CountryName}, contains no dangerous, prohibited",
                "or restricted goods, and that its declared value is " + Money(store, s, value) + ".",
                "",
                $"We undertake to indemnify {s.carrier} and ZalmeRex against any loss, penalty or claim arising from",
                "an incorrect declaration of the contents or value of this consignment.",
                "",
                "Signed for and on behalf of the shipper:",
                "",
                $"Name: {from.ContactName}",
                "Signature: ______________________________"
            };
            float y = 120;
            foreach (string line in text) { pdf.Text(40, y, 11, line); y += 16; }
            return pdf.ToBytes();
        }

        private static string Clip(string text, int length) => string.IsNullOrEmpty(text) || text.Length <= length ? text ?? "" : text.Substring(0, length - 1) + "…";

        // ---------- Barcode ----------

        private static readonly Dictionary<char, string> Code39 = new Dictionary<char, string>
        {
            ['0'] = "000110100", ['1'] = "100100001", ['2'] = "001100001", ['3'] = "101100000", ['4'] = "000110001",
            ['5'] = "100110000", ['6'] = "001110000", ['7'] = "000100101", ['8'] = "100100100", ['9'] = "001100100",
            ['A'] = "100001001", ['B'] = "001001001", ['C'] = "101001000", ['D'] = "000011001", ['E'] = "100011000",
            ['F'] = "001011000", ['G'] = "000001101", ['H'] = "100001100", ['I'] = "001001100", ['J'] = "000011100",
            ['K'] = "100000011", ['L'] = "001000011", ['M'] = "101000010", ['N'] = "000010011", ['O'] = "100010010",
            ['P'] = "001010010", ['Q'] = "000000111", ['R'] = "100000110", ['S'] = "001000110", ['T'] = "000010110",
            ['U'] = "110000001", ['V'] = "011000001", ['W'] = "111000000", ['X'] = "010010001", ['Y'] = "110010000",
            ['Z'] = "011010000", ['-'] = "010000101", ['.'] = "110000100", [' '] = "011000100", ['*'] = "010010100"
        };

        /// <summary>The Code 39 bars of a text as (start, width) in narrow-bar units, with the start and stop characters.</summary>
        public static List<(int Start, int Width)> Code39Bars(string text)
        {
            var bars = new List<(int, int)>();
            int x = 0;
            foreach (char c in "*" + (text ?? "").ToUpperInvariant() + "*")
            {
                if (!Code39.TryGetValue(c, out string pattern))
                    continue;
                for (int i = 0; i < 9; i++)
                {
                    int width = pattern[i] == '1' ? 3 : 1;
                    if (i % 2 == 0)
                        bars.Add((x, width));
                    x += width;
                }
                x += 1; // the gap between characters
            }
            return bars;
        }

        private static string BarcodeSvg(string text)
        {
            List<(int Start, int Width)> bars = Code39Bars(text);
            int length = bars.Count == 0 ? 1 : bars.Max(b => b.Start + b.Width);
            var svg = new StringBuilder();
            svg.Append("<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"").Append(length * 2).Append("\" height=\"60\" viewBox=\"0 0 ").Append(length).Append(" 60\" preserveAspectRatio=\"none\">");
            foreach ((int start, int width) in bars)
                svg.Append("<rect x=\"").Append(start).Append("\" y=\"0\" width=\"").Append(width).Append("\" height=\"60\"/>");
            return svg.Append("</svg>").ToString();
        }

        // ---------- Signature (PNG) ----------

        /// <summary>A handwritten-looking signature of the name, drawn as a PNG (240x80, grey scale).</summary>
        public static byte[] SignaturePng(string name)
        {
            const int width = 240, height = 80;
            var pixels = new byte[width * height];
            Array.Fill(pixels, (byte)255);
            string letters = string.IsNullOrWhiteSpace(name) ? "X" : name.Trim();
            var points = new List<(double X, double Y)>();
            double step = (width - 30.0) / Math.Max(1, letters.Length);
            for (int i = 0; i < letters.Length; i++)
            {
                int code = letters[i];
                double x0 = 15 + i * step;
                // Each letter is a loop whose height and slant follow its character code.
                for (int k = 0; k <= 8; k++)
                {
                    double t = k / 8.0 * Math.PI * 2;
                    double amplitude = 10 + code % 17;
                    points.Add((x0 + step * k / 8.0 + Math.Sin(t) * 3, height / 2.0 - Math.Sin(t + code % 5) * amplitude * 0.8));
                }
            }
            for (int i = 1; i < points.Count; i++)
                DrawLine(pixels, width, height, points[i - 1], points[i]);
            DrawLine(pixels, width, height, (10, height - 14), (width - 10, height - 16));
            return Png(width, height, pixels);
        }

        private static void DrawLine(byte[] pixels, int width, int height, (double X, double Y) a, (double X, double Y) b)
        {
            int steps = (int)Math.Max(Math.Abs(b.X - a.X), Math.Abs(b.Y - a.Y)) * 2 + 1;
            for (int i = 0; i <= steps; i++)
            {
                double x = a.X + (b.X - a.X) * i / steps, y = a.Y + (b.Y - a.Y) * i / steps;
                for (int dx = 0; dx < 2; dx++)
                    for (int dy = 0; dy < 2; dy++)
                    {
                        int px = (int)x + dx, py = (int)y + dy;
                        if (px >= 0 && px < width && py >= 0 && py < height)
                            pixels[py * width + px] = 20;
                    }
            }
        }

        /// <summary>An 8-bit grey-scale PNG of the pixels (row by row).</summary>
        public static byte[] Png(int width, int height, byte[] pixels)
        {
            var raw = new MemoryStream();
            for (int y = 0; y < height; y++)
            {
                raw.WriteByte(0); // filter: none
                raw.Write(pixels, y * width, width);
            }
            var compressed = new MemoryStream();
            using (var z = new ZLibStream(compressed, CompressionLevel.Optimal, leaveOpen: true))
                raw.WriteTo(z);

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            WriteBigEndian(header, 0, width);
            WriteBigEndian(header, 4, height);
            header[8] = 8; // bit depth
            header[9] = 0; // colour type: grey scale
            PngChunk(png, "IHDR", header);
            PngChunk(png, "IDAT", compressed.ToArray());
            PngChunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        private static void PngChunk(Stream png, string type, byte[] data)
        {
            var length = new byte[4];
            WriteBigEndian(length, 0, data.Length);
            png.Write(length);
            byte[] typeBytes = Encoding.ASCII.GetBytes(type);
            png.Write(typeBytes);
            png.Write(data);
            var crc = new byte[4];
            WriteBigEndian(crc, 0, (int)Crc32(typeBytes.Concat(data)));
            png.Write(crc);
        }

        private static void WriteBigEndian(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static uint Crc32(IEnumerable<byte> bytes)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in bytes)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return ~crc;
        }
    }

    /// <summary>
    /// A small PDF 1.4 writer: pages of a fixed size with text (Helvetica, WinAnsi), lines and filled boxes.
    /// Positions are in points from the top-left corner of the page.
    /// </summary>
    public sealed class Pdf
    {
        private readonly float _width, _height;
        private readonly List<StringBuilder> _pages = new List<StringBuilder>();

        public Pdf(float width, float height)
        {
            _width = width;
            _height = height;
            NewPage();
        }

        private StringBuilder Current => _pages[_pages.Count - 1];

        private static string N(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);

        public void NewPage() => _pages.Add(new StringBuilder());

        public void Text(float x, float y, float size, string text, bool bold = false)
        {
            var escaped = new StringBuilder();
            foreach (char c in text ?? "")
            {
                if (c == '(' || c == ')' || c == '\\')
                    escaped.Append('\\').Append(c);
                else if (c == '€')
                    escaped.Append("\\200");
                else if (c == '…')
                    escaped.Append("\\205");
                else if (c == '–')
                    escaped.Append("\\226");
                else if (c < 32)
                    escaped.Append(' ');
                else if (c > 255)
                    escaped.Append('?');
                else if (c > 126)
                    escaped.Append('\\').Append(Convert.ToString(c, 8).PadLeft(3, '0'));
                else
                    escaped.Append(c);
            }
            Current.Append("BT /").Append(bold ? "F2" : "F1").Append(' ').Append(N(size)).Append(" Tf ")
                .Append(N(x)).Append(' ').Append(N(_height - y)).Append(" Td (").Append(escaped).Append(") Tj ET\n");
        }

        public void Line(float x1, float y1, float x2, float y2) =>
            Current.Append("0.8 w ").Append(N(x1)).Append(' ').Append(N(_height - y1)).Append(" m ")
                .Append(N(x2)).Append(' ').Append(N(_height - y2)).Append(" l S\n");

        public void Box(float x, float y, float width, float height) =>
            Current.Append(N(x)).Append(' ').Append(N(_height - y - height)).Append(' ').Append(N(width)).Append(' ').Append(N(height)).Append(" re f\n");

        /// <summary>The text as a Code 39 barcode filling the box.</summary>
        public void Barcode(float x, float y, float width, float height, string text)
        {
            List<(int Start, int Width)> bars = Documents.Code39Bars(text);
            if (bars.Count == 0)
                return;
            float unit = width / bars.Max(b => b.Start + b.Width);
            foreach ((int start, int barWidth) in bars)
                Box(x + start * unit, y, barWidth * unit, height);
        }

        public byte[] ToBytes()
        {
            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                null, // the page tree, once the pages are numbered
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>"
            };
            var kids = new List<int>();
            foreach (StringBuilder page in _pages)
            {
                string content = page.ToString();
                objects.Add($"<< /Length {Encoding.Latin1.GetByteCount(content)} >>\nstream\n{content}endstream");
                int contentId = objects.Count;
                objects.Add($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {N(_width)} {N(_height)}] /Resources << /Font << /F1 3 0 R /F2 4 0 R >> >> /Contents {contentId} 0 R >>");
                kids.Add(objects.Count);
            }
            objects[1] = $"<< /Type /Pages /Kids [{string.Join(" ", kids.Select(k => k + " 0 R"))}] /Count {kids.Count} >>";

            var output = new MemoryStream();
            void Write(string s) { byte[] b = Encoding.Latin1.GetBytes(s); output.Write(b, 0, b.Length); }
            Write("%PDF-1.4\n%\u00e2\u00e3\u00cf\u00d3\n");
            var offsets = new List<long>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(output.Position);
                Write($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            long xref = output.Position;
            Write($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
            foreach (long offset in offsets)
                Write(offset.ToString("D10") + " 00000 n \n");
            Write($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return output.ToArray();
        }
    }
}
