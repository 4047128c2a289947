// The ZalmeRex server stand-in: the seed file's shapes and the data kept in memory while the server runs.
using System.Security.Cryptography;
using DortaRen;
using DortaRen.Admin;
using GarroLix.Customer.Preference;
using Newtonsoft.Json;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Common.CommodityProduct;
using ZalmeRex.Model.Common.UserPanelPages;
using ZalmeRex.Model.Customer.Recipient;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.DBTables;
using CustomerDetailDTO = ZalmeRex.Model.Common.CustomerDetail.CustomerDetail;

namespace ZalmeRex.Server
{
    /// <summary>A customer login with what the login answer and the profile are made from.</summary>
    public class Account
    {
        public int Id { get; set; }
        public string RefId { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Email { get; set; }
        public string Country { get; set; }
        public string Culture { get; set; }
        public string Currency { get; set; }
        /// <summary>The next login must go through ResetPassword first (LoginResDTO.isPasswordChangeRequired).</summary>
        public bool PasswordChangeRequired { get; set; }
        public bool ForcefullyUpdatePassword { get; set; }
        public bool IsTicketingAllowed { get; set; }
        public string ProfilePicURL { get; set; }
        public string SignatureUrl { get; set; }
        public CustomerDetailDTO CustomerDetail { get; set; }
        public PreferenceDTO Preference { get; set; }
    }

    public class SeedCountry
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public bool IsEuropean { get; set; }
        public string DialCode { get; set; }
        public List<StatesDTO> States { get; set; } = new List<StatesDTO>();

        public CountryDTO ToDTO() => new CountryDTO { Id = Id, Code = Code, Name = Name, IsEuropean = IsEuropean };
    }

    /// <summary>A booked shipment (the booking history's shape) with its tracking events; dates are days before today.</summary>
    public partial class Shipment : TrackingsHistoryData
    {
        public int days_ago { get; set; }
        public bool exception_handled { get; set; }
        public List<ShipmentEvent> events { get; set; } = new List<ShipmentEvent>();

        public bool IsException => !string.IsNullOrEmpty(shipment_status_error) && is_shipment_delivered != true && voided != true;
    }

    public class ShipmentEvent
    {
        public int days_ago { get; set; }
        public string time { get; set; }
        public DateTime date { get; set; }
        public string status { get; set; }
        public string location { get; set; }
    }

    public class Ticket
    {
        public long TicketId { get; set; }
        public int CustomerId { get; set; }
        public int TrackingId { get; set; }
        public string Subject { get; set; }
        public string TicketType { get; set; }
        public int TicketStatus { get; set; }
        public bool IsHidden { get; set; }
        /// <summary>The ticket type's detail (TicketTypeDetails.Id and Name) and the invoice an invoice query is about.</summary>
        public int SubTypeId { get; set; }
        public string SubTypeName { get; set; }
        public long ExportedCustomerInvoiceId { get; set; }
        public List<TicketNotes> Notes { get; set; } = new List<TicketNotes>();
    }

    /// <summary>A price line: base + per kg, plus fuel, for a carrier's service into a zone (domestic, europe, world).</summary>
    public partial class Rate
    {
        public string Carrier { get; set; }
        public string ServiceCode { get; set; }
        public string ServiceName { get; set; }
        public string Zone { get; set; }
        public decimal Base { get; set; }
        public decimal PerKg { get; set; }
        public decimal FuelPercent { get; set; }
        public int TransitDays { get; set; }
    }

    public class Place
    {
        public string Name { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    /// <summary>The lists the profile and booking screens choose from.</summary>
    public class Catalogue
    {
        public List<ServiceDTO> Carriers { get; set; } = new List<ServiceDTO>();
        public List<ServiceTypeDTO> Services { get; set; } = new List<ServiceTypeDTO>();
        public List<PackageTypeDTO> Packages { get; set; } = new List<PackageTypeDTO>();
        public List<TransportationPayorDTO> TransportationPayors { get; set; } = new List<TransportationPayorDTO>();
        public List<UserPanelPages> StartPages { get; set; } = new List<UserPanelPages>();
        public List<string> Currencies { get; set; } = new List<string>();
        /// <summary>Terms documents: key (what serviceName names) to title and text.</summary>
        public Dictionary<string, string[]> Terms { get; set; } = new Dictionary<string, string[]>();
    }

    public partial class Seed
    {
        public List<Account> Accounts { get; set; } = new List<Account>();
        public List<SeedCountry> Countries { get; set; } = new List<SeedCountry>();
        public Catalogue Catalogue { get; set; } = new Catalogue();
        public List<RecipientDTO> Recipients { get; set; } = new List<RecipientDTO>();
        public List<Shipment> Shipments { get; set; } = new List<Shipment>();
        public List<Invoice> Invoices { get; set; } = new List<Invoice>();
        public List<Ticket> Tickets { get; set; } = new List<Ticket>();
        public List<TicketNotes> Notifications { get; set; } = new List<TicketNotes>();
        public List<Product> Products { get; set; } = new List<Product>();
        public List<GetTopUpHistoryResult> Wallet { get; set; } = new List<GetTopUpHistoryResult>();
        public List<Rate> Rates { get; set; } = new List<Rate>();
        public List<DropOffDetail> DropOffPoints { get; set; } = new List<DropOffDetail>();
        public List<Place> Places { get; set; } = new List<Place>();
    }

    public class StoredFile
    {
        public byte[] Bytes { get; set; }
        public string ContentType { get; set; }
        public string Signature { get; set; }
    }

    /// <summary>Everything the server knows: the seed, the tokens it issued, the codes it mailed, the files uploaded to it.</summary>
    public partial class Store
    {
        private readonly Dictionary<string, int> _tokens = new Dictionary<string, int>();
        private readonly Dictionary<int, string> _codes = new Dictionary<int, string>();
        private readonly List<string> _outbox = new List<string>();

        public Store(Seed seed)
        {
            Data = seed;
            DateTime today = DateTime.Today;
            foreach (Shipment shipment in seed.Shipments)
            {
                shipment.bookedin_date = today.AddDays(-shipment.days_ago).AddHours(9);
                foreach (ShipmentEvent e in shipment.events)
                    e.date = today.AddDays(-e.days_ago).Add(TimeSpan.TryParse(e.time, out TimeSpan t) ? t : TimeSpan.FromHours(12));
            }
            PrepareInvoices();
        }

        public Seed Data { get; }
        public Dictionary<string, StoredFile> Files { get; } = new Dictionary<string, StoredFile>();

        /// <summary>Every mail sent, one line each: "MAIL to x: your code is 123456" (a temporary password likewise ends the line).</summary>
        public IReadOnlyList<string> Outbox { get { lock (_outbox) return _outbox.ToList(); } }

        public static Store Load(string seedPath) =>
            new Store(JsonConvert.DeserializeObject<Seed>(File.ReadAllText(seedPath)));

        public Account AccountByToken(string token) =>
            !string.IsNullOrEmpty(token) && _tokens.TryGetValue(token, out int id) ? Data.Accounts.FirstOrDefault(a => a.Id == id) : null;

        public Account AccountByUserName(string userName) =>
            Data.Accounts.FirstOrDefault(a => string.Equals(a.UserName, userName?.Trim(), StringComparison.OrdinalIgnoreCase));

        public SeedCountry Country(string code) =>
            Data.Countries.FirstOrDefault(c => string.Equals(c.Code, code?.Trim(), StringComparison.OrdinalIgnoreCase));

        public string IssueToken(Account account)
        {
            string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();
            _tokens[token] = account.Id;
            return token;
        }

        /// <summary>Mails a fresh six-digit code to the account (written to the log) and remembers it until it is used.</summary>
        public void MailCode(Account account)
        {
            string code = RandomNumberGenerator.GetInt32(100000, 1000000).ToString();
            _codes[account.Id] = code;
            Mail(account, "your code is " + code);
        }

        /// <summary>Gives the account a new temporary password, mailed to it (written to the log); the next login must change it.</summary>
        public void MailTemporaryPassword(Account account)
        {
            account.Password = "Zr" + RandomNumberGenerator.GetInt32(100000, 1000000) + "!";
            account.ForcefullyUpdatePassword = true;
            Mail(account, "your temporary password is " + account.Password);
        }

        private void Mail(Account account, string text)
        {
            string line = $"MAIL to {account.Email}: {text}";
            lock (_outbox) _outbox.Add(line);
            Console.WriteLine(line);
        }

        /// <summary>True once for the code last mailed to the account.</summary>
        public bool UseCode(Account account, string code)
        {
            if (string.IsNullOrWhiteSpace(code) || !_codes.TryGetValue(account.Id, out string expected) || expected != code.Trim())
                return false;
            _codes.Remove(account.Id);
            return true;
        }
    }
}
