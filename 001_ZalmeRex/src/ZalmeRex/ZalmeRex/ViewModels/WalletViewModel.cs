/*
 * Wraps the wallet endpoints and shapes their inputs and outputs for display. Each of the three
 * API methods runs the same steps: it checks connectivity, reads the stored auth token, gets an
 * API client for the base URL and makes the call. It then turns a missing payload into an error
 * status on the same response object. The remaining methods build request objects, turn history
 * rows into a flat list with optional month headers, map picker positions to search-type codes,
 * and build the top-up payment form and the add-funds info text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DortaRen.TopUpCreditSystem;
using ZalmeRex.Constants;
using ZalmeRex.Data;
using ZalmeRex.Model.Common.GlobalTypes;
using ZalmeRex.Model.DBTables;
using ZalmeRex.Model.Enums;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Model.Utility;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;

namespace ZalmeRex.ViewModels
{
    /// <summary>
    /// The injected data service is passed to the base class and also kept here for API client
    /// creation and the payment-mode preference.
    /// </summary>
    public class WalletViewModel : BaseViewModel
    {
        private IData _data;
        public WalletViewModel(IData data) : base(data)
        {
            _data = data;
        }

        public async Task<ResponseDTO<TopUpCreditSystemResponse>> GetTopUpCreditInfoApiCall(TopUpCreditSystemRequest topUpCreditSystemRequest, CancellationToken token)
        {
            ResponseDTO<TopUpCreditSystemResponse> response = new ResponseDTO<TopUpCreditSystemResponse>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                // token2 is the stored auth token sent with the request, while token is the
                // cancellation token for the HTTP call itself.
                string token2 = await GetAuthTokenFromPreference();

                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).GetTopUpCreditInfoApiCall(topUpCreditSystemRequest, token2, token);



                // A response counts as successful only when it carries Data; the server's status
                // is returned untouched in that case.
                if (response != null && response.Data != null)
                {
                    return response;

                }
                else
                {
                    // A null response from the client is passed back to the caller as null rather
                    // than replaced, since only a non-null object gets the error status and
                    // message.
                    if (response != null)
                    {
                        response.Status = ResponseStatusEnum.ErrorFromWebApi;
                        response.Message = ZalmeRexStringResource.ApiCallGetTopUpCreditInfoNoDataMsg;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including cancellation through token, replaces the response with
                // whatever HandleError builds from the exception and the method-specific message.
                response = HandleError(ex, ZalmeRexStringResource.ApiCallGetTopUpCreditInfoErrorMsg, response);
            }
            return response;
        }

        public async Task<ResponseDTO<CreditBalanceResponse>> GetCreditBalanceApiCall(CancellationToken token)
        {
            ResponseDTO<CreditBalanceResponse> response = new ResponseDTO<CreditBalanceResponse>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                string token2 = await GetAuthTokenFromPreference();

                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).GetCreditBalanceApiCall(token2, token);

                // Same success rule as the top-up info call: a non-null response whose Data is
                // null is marked ErrorFromWebApi with the balance-specific message.
                if (response != null && response.Data != null)
                {
                    return response;

                }
                else
                {
                    if (response != null)
                    {
                        response.Status = ResponseStatusEnum.ErrorFromWebApi;
                        response.Message = ZalmeRexStringResource.ApiCallGetCreditBalanceNoDataMsg;
                    }
                }
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallGetCreditBalanceErrorMsg, response);
            }
            return response;
        }


        public async Task<ResponseDTO<TopHistoryResDTO>> GetTopUpHistoryApiCall(TopUpHistoryRequest topUpHistoryRequest, CancellationToken token)
        {
            ResponseDTO<TopHistoryResDTO> response = new ResponseDTO<TopHistoryResDTO>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                string token2 = await GetAuthTokenFromPreference();

                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).GetTopUpHistoryApiCall(topUpHistoryRequest, token2, token);



                // Same success rule again, with the history-specific no-data message.
                if (response != null && response.Data != null)
                {
                    return response;

                }
                else
                {
                    if (response != null)
                    {
                        response.Status = ResponseStatusEnum.ErrorFromWebApi;
                        response.Message = ZalmeRexStringResource.ApiCallGetTopUpHistoryNoDataMsg;
                    }
                }
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallGetTopUpHistoryErrorMsg, response);
            }
            return response;
        }

        public TopUpCreditSystemRequest CreateGetTopUpCreditInfoRequest(string returnCode, string errorMessage, string shipmentAmount)
        {
            return new TopUpCreditSystemRequest
            {
                ReturnCode = returnCode,
                ErrorMessage = errorMessage,
                ShipmentAmount = shipmentAmount
            };
        }

        /// <summary>
        /// skipCount and pageSize are narrowed to short, so callers must keep them within short
        /// range (at most 32767).
        /// </summary>
        public TopUpHistoryRequest CreateGetTopUpHistoryRequest(int skipCount, int pageSize, string sortType, short searchBy, string serachText, bool includeDate, DateTime fromdate, DateTime toDate)
        {
            return new TopUpHistoryRequest
            {
                Skip = (short)skipCount,
                PageSize = (short)pageSize,
                Sort = sortType,
                SearchBy = searchBy,
                SearchText = serachText,
                FromDate = fromdate,
                ToDate = toDate,
                IncludeDate = includeDate,
            };
        }

        /// <summary>
        /// Builds the list a history view binds to. With grouping, each month/year gets one header
        /// item followed by that month's rows. Without grouping, it gives only row items and drops
        /// null entries.
        /// </summary>
        public List<TopUpHistoryItem> InitTopUpHistoryItems(List<GetTopUpHistoryResult> topUpHistoryResults, bool groupItems)
        {
            if (groupItems)
            {
                // GroupBy keeps the order in which each month first appears and the input order
                // within a group. Rows from months A, A, B therefore give header A, two rows,
                // header B, one row. Input sorted by date keeps the months in sequence.
                List<List<GetTopUpHistoryResult>> groupHistoryResults = topUpHistoryResults.GroupBy(
                    u => new { u.transaction_date.Month, u.transaction_date.Year }).Select(grp => grp.ToList()).ToList();
                List<TopUpHistoryItem> topUpHistoryItems = new List<TopUpHistoryItem>();
                for (int i = 0; i < groupHistoryResults.Count(); i++)
                {
                    if (groupHistoryResults[i].Count > 0)
                    {
                        var header = new TopUpHistoryGroupItem();
                        // The header label comes from the first row of the group; all rows in a
                        // group share month and year, so any row would give the same label.
                        DateTime orderDay = groupHistoryResults[i][0].transaction_date;
                        string dayString = ApplicationUtility.GetDateTime(orderDay.Date, "MMM yyyy");
                        header.ItemGroupName = dayString;
                        topUpHistoryItems.Add(header);
                        for (int j = 0; j < groupHistoryResults[i].Count(); j++)
                        {
                            var generalItem = new TopUpHistoryGeneralItem();
                            generalItem.TopUpHistoryResult = groupHistoryResults[i][j];
                            topUpHistoryItems.Add(generalItem);
                        }
                    }
                }

                return topUpHistoryItems;
            }
            else
            {
                List<TopUpHistoryItem> topUpHistoryItems = new List<TopUpHistoryItem>();
                // Only this ungrouped path skips null rows.
                for (int j = 0; j < topUpHistoryResults.Count(); j++)
                {
                    if (topUpHistoryResults[j] != null)
                    {
                        var generalItem = new TopUpHistoryGeneralItem();
                        generalItem.TopUpHistoryResult = topUpHistoryResults[j];
                        topUpHistoryItems.Add(generalItem);
                    }
                }
                return topUpHistoryItems;
            }
        }

        /// <summary>
        /// Returns the enum member names in the order Enum.GetValues yields them, which is by
        /// underlying value, not declaration order.
        /// </summary>
        public List<string> GetTopUpSearchTypes()
        {
            var TopUpSearchtypesList = Enum.GetValues(typeof(TopUpSearchType)).Cast<TopUpSearchType>().ToList();
            List<string> strListTypes = new List<string>();

            foreach (var item in TopUpSearchtypesList)
            {
                strListTypes.Add(item.ToString());
            }

            return strListTypes;
        }

        /// <summary>
        /// Maps a picker position to the search code sent as SearchBy. Position 0 and any position
        /// other than 1 or 2 give -1, 1 gives Credit and 2 gives Debit.
        /// </summary>
        public short GetSelectedTopUpSearchType(int position)
        {
            short searchType = -1;
            if (position == 0)
            {
                searchType = -1;
            }
            else if (position == 1)
            {
                searchType = (short)TopUpSearchType.Credit;
            }
            else if (position == 2)
            {
                searchType = (short)TopUpSearchType.Debit;
            }
            return searchType;
        }

        /// <summary>
        /// The payment form request of a wallet top-up of the amount: the return code the top-up info gave (a new one
        /// when it gave none), the gateway and the customer's payment mode; the web payment comes back to the payment
        /// response page under the API base URL. Null when the amount is not above zero.
        /// </summary>
        public PaymentFormRequest CreatePaymentFormRequestForTopUp(decimal amount, string returnCode, GlobalTypes.PaymentGateway paymentGateway)
        {
            if (amount <= 0)
            {
                return null;
            }

            // Trailing slashes are stripped so the base URL is used as-is for RequestUrl and has
            // the response page path appended directly for ReturnUrl.
            string apiBaseURL = GetApiBaseURL().TrimEnd('/');
            // The amount is rounded to two decimals through the base helper. A fresh return code
            // is a GUID in "N" format, 32 hex digits with no hyphens. PaymentMode is parsed
            // case-insensitively from the stored preference and becomes null when the stored text
            // names no PaymentMode value.
            return new PaymentFormRequest
            {
                TotalPayableAmont = GetRoundedTwoDecimalDigitalValue(amount),
                ReturnCode = !string.IsNullOrEmpty(returnCode) ? returnCode : Guid.NewGuid().ToString("N"),
                RequestUrl = apiBaseURL,
                ReturnUrl = apiBaseURL + ApplicationConstants.PAYMENT_RESPONSE_PAGE_PATH,
                InvoiceNumber = "",
                IsInvoicePayment = false,
                PaymentGateway = paymentGateway,
                PaymentMode = Enum.TryParse(_data.GetPaymentModeFromPreference(), true, out GlobalTypes.PaymentMode paymentMode) ? paymentMode : (GlobalTypes.PaymentMode?)null,
                ShipmentMode = null
            };
        }

        /// <summary>
        /// A null currency is treated as empty, so only the symbol in parentheses remains.
        /// </summary>
        public string GetWalletAddInfoText(string currency)
        {
            if (currency == null)
            {
                currency = "";
            }
            // The CURRENCY_SYMBOL placeholder becomes the currency followed by the stored symbol
            // in parentheses; for example "USD" with symbol "$" gives "USD($)". Literal
            // backslash-r and backslash-n sequences in the resource text are then turned into real
            // carriage returns and line feeds.
            return ZalmeRexStringResource.WalletAddFundsInfoText.Replace("CURRENCY_SYMBOL", currency + "(" + GetCurrencySymbolFromPreference() + ")").Replace("\\r", "\r").Replace("\\n", "\n");
        }

    }
}
