// The ZalmeRex server stand-in: the prepaid wallet (credit balance, top-up credit info, top-up history). The balance is
// the sum of the account's wallet history: "Cr" entries add, "Dr" entries take away; each entry keeps the balance after it.
using System.Globalization;
using DortaRen.TopUpCreditSystem;
using ZalmeRex.Model.DBTables;
using ZalmeRex.Model.Enums;
using ZalmeRex.Model.NetworkModels;
using static ZalmeRex.Server.Api;
using TopUpSearchType = ZalmeRex.Model.Common.GlobalTypes.TopUpSearchType;

namespace ZalmeRex.Server
{
    public partial class Store
    {
        public const string Credit = "Cr", Debit = "Dr";

        public decimal WalletBalance(int customerId) =>
            Data.Wallet.Where(w => w.customer_id == customerId).Sum(w => w.transaction_type == Credit ? w.amount : -w.amount);

        /// <summary>Adds a wallet entry (a top-up, or a shipment paid from the wallet) and answers it. Call under Api.Gate.</summary>
        public GetTopUpHistoryResult AddWalletEntry(Account account, decimal amount, bool credit, string typeCode, string typeName,
            string serviceCode = null, string serviceName = null, Shipment shipment = null)
        {
            amount = decimal.Round(amount, 2) + 0.00m; // money is kept with two decimals, as in the seed
            var entry = new GetTopUpHistoryResult
            {
                id = Data.Wallet.Select(w => w.id).DefaultIfEmpty(600).Max() + 1,
                customer_id = account.Id,
                topup_customer_id = account.Id,
                topup_type_id = credit ? 1 : 2,
                topup_type_code = typeCode,
                topup_type = typeName,
                topup_service_id = serviceCode == null ? 0 : 1,
                topup_service_code = serviceCode,
                topup_service_name = serviceName,
                amount = amount,
                tracking_id = shipment?.id,
                tracking_number = shipment?.master_tracking_no,
                service_id = shipment?.service_id,
                carrier = shipment?.carrier,
                transaction_type = credit ? Credit : Debit,
                transaction_date = DateTime.Now,
                color_code = credit ? "#2E7D32" : "#C62828",
                current_credit_balance = WalletBalance(account.Id) + (credit ? amount : -amount)
            };
            Data.Wallet.Add(entry);
            return entry;
        }
    }

    public static class WalletRoutes
    {
        /// <summary>The top-up amounts the wallet screen offers.</summary>
        private static readonly decimal[] PrepaidAmounts = { 25m, 50m, 100m, 250m, 500m };

        public static void Map(WebApplication app, Store store)
        {
            // GetCreditBalanceApiCall: the balance and the amounts to top up by.
            Api.Map(app, store, "GET", "/TopUpCreditSystem/GetCreditBalance", c => Ok(new CreditBalanceResponse
            {
                CreditBalance = c.Store.WalletBalance(c.Account.Id).ToString("0.00", CultureInfo.InvariantCulture),
                PrepaidCreditAmounts = PrepaidAmounts.Select(a => new CreditBalanceAmount { Amount = a.ToString("0", CultureInfo.InvariantCulture) }).ToList()
            }));

            // GetTopUpCreditInfoApiCall: body TopUpCreditSystemRequest {ReturnCode, ErrorMessage, ShipmentAmount}. With a shipment
            // amount above the balance, the exact top-up it needs; with a return code, that payment's outcome.
            Api.Map(app, store, "POST", "/TopUpCreditSystem/GetTopUpCreditInfo", async c =>
            {
                var request = await c.Body<TopUpCreditSystemRequest>() ?? new TopUpCreditSystemRequest();
                decimal balance = c.Store.WalletBalance(c.Account.Id);
                var answer = new TopUpCreditSystemResponse
                {
                    CustomerId = c.Account.Id,
                    CurrencyUnits = c.Account.Currency switch { "€" => "eur", "$" => "usd", _ => "gbp" },
                    ReturnCode = string.IsNullOrWhiteSpace(request.ReturnCode) ? Guid.NewGuid().ToString("N") : request.ReturnCode.Trim(),
                    ErrorMessage = string.IsNullOrWhiteSpace(request.ErrorMessage) ? null : request.ErrorMessage
                };
                if (!string.IsNullOrWhiteSpace(request.ShipmentAmount))
                {
                    if (!decimal.TryParse(request.ShipmentAmount.Trim().TrimStart('£', '€', '$'), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal shipmentAmount) || shipmentAmount < 0)
                        return Fail(ResponseStatusEnum.ERROR, "The shipment amount '" + request.ShipmentAmount + "' is not a number.", answer);
                    if (shipmentAmount > balance)
                    {
                        answer.AllowExactAmount = true;
                        answer.ExactAmount = Math.Ceiling((shipmentAmount - balance) * 100) / 100;
                    }
                }
                if (!string.IsNullOrWhiteSpace(request.ReturnCode))
                {
                    Payment payment = c.Store.PaymentByReturnCode(c.Account.Id, request.ReturnCode);
                    if (payment != null && !payment.Paid)
                        answer.ErrorMessage ??= payment.ErrorMessage ?? "The top-up is " + payment.Status.ToLowerInvariant() + ".";
                }
                return Ok(answer);
            });

            // GetTopUpHistoryApiCall: body TopUpHistoryRequest {Skip, PageSize (or Page, Take), Sort ("transaction_date desc"),
            // SearchBy (-1 All, 1 Reference, 2 Type, 3 Credit, 4 Debit), SearchText, IncludeDate, FromDate, ToDate}.
            Api.Map(app, store, "POST", "/TopUpCreditSystem/GetTopUpHistory", async c =>
            {
                var request = await c.Body<TopUpHistoryRequest>() ?? new TopUpHistoryRequest();
                int searchBy = request.SearchBy ?? (int)TopUpSearchType.All;
                if (!Enum.IsDefined(typeof(TopUpSearchType), searchBy))
                    return Fail<TopHistoryResDTO>(ResponseStatusEnum.ERROR, "Unknown search type " + searchBy + ".");
                string text = request.SearchText?.Trim() ?? "";
                bool InReference(GetTopUpHistoryResult w) => (w.tracking_number ?? "").Contains(text, StringComparison.OrdinalIgnoreCase);
                bool InType(GetTopUpHistoryResult w) => new[] { w.topup_type, w.topup_service_name, w.topup_type_code, w.carrier }
                    .Any(s => s != null && s.Contains(text, StringComparison.OrdinalIgnoreCase));

                IEnumerable<GetTopUpHistoryResult> found = c.Store.Data.Wallet.Where(w => w.customer_id == c.Account.Id);
                found = (TopUpSearchType)searchBy switch
                {
                    TopUpSearchType.Credit => found.Where(w => w.transaction_type == Store.Credit),
                    TopUpSearchType.Debit => found.Where(w => w.transaction_type == Store.Debit),
                    _ => found
                };
                if (text.Length > 0)
                {
                    found = (TopUpSearchType)searchBy switch
                    {
                        TopUpSearchType.Reference => found.Where(InReference),
                        TopUpSearchType.Type => found.Where(InType),
                        _ => found.Where(w => InReference(w) || InType(w))
                    };
                }
                if (request.IncludeDate)
                {
                    if (request.FromDate.Date > request.ToDate.Date)
                        return Fail<TopHistoryResDTO>(ResponseStatusEnum.ERROR, "The start date is after the end date.");
                    found = found.Where(w => w.transaction_date.Date >= request.FromDate.Date && w.transaction_date.Date <= request.ToDate.Date);
                }
                found = Sort(found, request.Sort);

                List<GetTopUpHistoryResult> all = found.ToList();
                int pageSize = request.PageSize ?? request.Take ?? 10;
                if (pageSize <= 0)
                    pageSize = 10;
                int skip = request.Skip ?? ((request.Page ?? 1) - 1) * pageSize;
                List<GetTopUpHistoryResult> page = all.Skip(Math.Max(0, skip)).Take(pageSize).Select((w, i) => new GetTopUpHistoryResult
                {
                    rowIndex = Math.Max(0, skip) + i + 1, id = w.id, customer_id = w.customer_id, current_credit_balance = w.current_credit_balance,
                    topup_customer_id = w.topup_customer_id, topup_type_id = w.topup_type_id, topup_type_code = w.topup_type_code,
                    topup_service_id = w.topup_service_id, topup_service_code = w.topup_service_code, amount = w.amount, tracking_id = w.tracking_id,
                    tracking_number = w.tracking_number, service_id = w.service_id, carrier = w.carrier, transaction_type = w.transaction_type,
                    transaction_date = w.transaction_date, topup_type = w.topup_type, topup_service_name = w.topup_service_name,
                    color_code = w.color_code, TotalCount = all.Count
                }).ToList();
                return Ok(new TopHistoryResDTO { TopHistoryData = page, TotalCount = all.Count });
            });
        }

        /// <summary>"field [asc|desc]" on transaction_date or amount; newest first otherwise.</summary>
        private static IEnumerable<GetTopUpHistoryResult> Sort(IEnumerable<GetTopUpHistoryResult> entries, string sort)
        {
            string[] parts = (sort ?? "").Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            bool descending = parts.Length < 2 || !parts[1].Equals("asc", StringComparison.OrdinalIgnoreCase);
            Func<GetTopUpHistoryResult, object> key = parts.Length > 0 && parts[0].Equals("amount", StringComparison.OrdinalIgnoreCase)
                ? w => w.amount : w => w.transaction_date;
            return descending ? entries.OrderByDescending(key).ThenByDescending(w => w.id) : entries.OrderBy(key).ThenBy(w => w.id);
        }
    }
}
