/*
 * Builds the requests behind the product catalogue screen and sends them to the server. Each of
 * the four API methods follows the same steps. It checks connectivity first, then reads the stored
 * auth token, then calls the data layer's Refit instance for the configured base URL. Finally it
 * turns a successful answer that has no data into NoData with its own message. Exceptions go
 * through the base class's HandleError, so every method returns a response instead of throwing.
 * CreateSaveProductRequest builds the list that SaveProductsApiCall takes, and
 * ValidateSaveProdctInputData gives the screen a message, or null, for its one required field.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZalmeRex.Data;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Common.CommodityProduct;
using ZalmeRex.Model.Enums;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;

namespace ZalmeRex.ViewModels
{
    /// <summary>
    /// The customer's product catalogue: list, add, edit and delete products
    /// </summary>
    public class ProductsViewModel : BaseViewModel
    {
        /// <summary>
        /// Data layer handed to the base class as well; every API method asks it for a fresh API
        /// instance per call.
        /// </summary>
        IData _data;

        public ProductsViewModel(IData data) : base(data)
        {
            _data = data;
        }

        #region Api calls

        // An answer without data keeps the server's own status and message when it reports a failure

        public async Task<ResponseDTO<ProductListResDTO>> GetProductListApiCall(CancellationToken token)
        {
            // Starts as an empty response so the offline and exception paths have an object to
            // fill and return.
            ResponseDTO<ProductListResDTO> response = new ResponseDTO<ProductListResDTO>();
            try
            {
                // Checked before the token is read, so no preference read and no request happens
                // while offline.
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                string authToken = await GetAuthTokenFromPreference();
                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).GetProductListApiCall(authToken, token);

                // An answer carrying data is returned as the server sent it, whatever its status.
                if (response != null && response.Data != null)
                {
                    return response;
                }
                else if (response != null && response.Status == ResponseStatusEnum.SUCCESS)
                {
                    // Only a SUCCESS answer without data is relabelled; any other status keeps the
                    // server's message, and a null answer is returned as null.
                    response.Status = ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallGetProductListNoDataMsg;
                }
            }
            catch (Exception ex)
            {
                // HandleError gets the current response, which is the empty one when the call
                // itself threw.
                response = HandleError(ex, ZalmeRexStringResource.ApiCallGetProductListErrorMsg, response);
            }
            return response;
        }

        /// <summary>
        /// Same steps as GetProductListApiCall; the products are named by their ids.
        /// </summary>
        public async Task<ResponseDTO<List<CommodityProduct>>> DeleteProductsApiCall(List<int> itemsToDelete, CancellationToken token)
        {
            ResponseDTO<List<CommodityProduct>> response = new ResponseDTO<List<CommodityProduct>>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                string authToken = await GetAuthTokenFromPreference();
                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).DeleteProductsApiCall(itemsToDelete, authToken, token);

                if (response != null && response.Data != null)
                {
                    return response;
                }
                else if (response != null && response.Status == ResponseStatusEnum.SUCCESS)
                {
                    response.Status = ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallDeleteProductNoDataMsg;
                }
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallDeleteProductErrorMsg, response);
            }
            return response;
        }

        /// <summary>
        /// Sends the list built by CreateSaveProductRequest; the server's answer carries the saved
        /// products.
        /// </summary>
        public async Task<ResponseDTO<List<CommodityProduct>>> SaveProductsApiCall(List<CommodityProduct> itemsToUpdateAdded, CancellationToken token)
        {
            ResponseDTO<List<CommodityProduct>> response = new ResponseDTO<List<CommodityProduct>>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                string authToken = await GetAuthTokenFromPreference();
                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).SaveProductsApiCall(itemsToUpdateAdded, authToken, token);

                if (response != null && response.Data != null)
                {
                    return response;
                }
                else if (response != null && response.Status == ResponseStatusEnum.SUCCESS)
                {
                    response.Status = ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallSaveProductNoDataMsg;
                }
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallSaveProductErrorMsg, response);
            }
            return response;
        }

        /// <summary>
        /// Same steps as the other calls, for the list of countries.
        /// </summary>
        public async Task<ResponseDTO<List<Country>>> GetCountriesApiCall(CancellationToken token)
        {
            ResponseDTO<List<Country>> response = new ResponseDTO<List<Country>>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                string authToken = await GetAuthTokenFromPreference();
                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).GetCountriesApiCall(authToken, token);

                if (response != null && response.Data != null)
                {
                    return response;
                }
                else if (response != null && response.Status == ResponseStatusEnum.SUCCESS)
                {
                    response.Status = ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallGetCountriesNoDataMsg;
                }
            }
            catch (Exception ex)
            {
                response = HandleError(ex, ZalmeRexStringResource.ApiCallGetCountriesErrorMsg, response);
            }
            return response;
        }

        #endregion

        #region Requests And Validation

        /// <summary>
        /// The save request of one product: the selected product with the screen's values, or a new product (id 0)
        /// when none is selected. The declared value is read as a number, without its currency symbol.
        /// </summary>
        public List<CommodityProduct> CreateSaveProductRequest(CommodityProduct selectedCommodityProduct, string productName, string commodityCode, string countryOfOrigin,
            string sku, string declaredValue, string whatIsTheProduct, string whatIsItMadeOf, string whatIsItUsedFor, string partNumber, string modelNumber, string serialNumber)
        {
            // Keeping the selected product's id lets the server tell an edit from an add.
            CommodityProduct commodityProduct = new CommodityProduct
            {
                id = selectedCommodityProduct != null ? selectedCommodityProduct.id : 0,
                product_name = productName,
                HTS_number = commodityCode,
                country = countryOfOrigin,
                sku = sku,
                declared_value = ParseDeclaredValue(declaredValue),
                description = whatIsTheProduct,
                made_of = whatIsItMadeOf,
                used_for = whatIsItUsedFor,
                part_number = partNumber,
                model_number = modelNumber,
                serial_number = serialNumber
            };

            // Wrapped in a one-item list because the save call takes a list.
            return new List<CommodityProduct> { commodityProduct };
        }

        /// <summary>
        /// The declared value typed on the screen as a number: its digits, with "." or ","
        /// as the decimal separator (the last of them when both are there; a lone one followed by three digits groups thousands)
        /// </summary>
        private decimal ParseDeclaredValue(string declaredValue)
        {
            // Keeps only digits and the two separators, so a currency symbol, spaces or a minus
            // sign are dropped: "£1,234.50" becomes "1,234.50".
            string value = new string((declaredValue ?? "").Where(c => char.IsDigit(c) || c == '.' || c == ',').ToArray());
            // The last separator is taken as the decimal point; -1 means the value has none.
            int lastSeparatorIndex = value.LastIndexOfAny(new[] { '.', ',' });
            if (lastSeparatorIndex >= 0)
            {
                // Separators before the last one are grouping and are removed: for "1,234.50" the
                // integer part is "1234".
                string integerPart = value.Substring(0, lastSeparatorIndex).Replace(".", "").Replace(",", "");
                string fractionPart = value.Substring(lastSeparatorIndex + 1);
                // A single separator followed by exactly three digits groups thousands: "1,234"
                // gives 1234, while "1.5" gives 1.5 and "12.345,6" gives 12345.6.
                bool isLoneThousandsSeparator = value.IndexOfAny(new[] { '.', ',' }) == lastSeparatorIndex && fractionPart.Length == 3;
                value = isLoneThousandsSeparator ? integerPart + fractionPart : integerPart + "." + fractionPart;
            }
            // Parsed with the invariant culture because the value now uses "." as its decimal
            // point; empty input or a bare "." fails to parse and leaves 0.
            decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal declaredValueNumber);
            return declaredValueNumber;
        }

        /// <summary>
        /// The message the screen shows when the product cannot be saved, or null: the country of origin is required
        /// </summary>
        public string ValidateSaveProdctInputData(string countryOfOrigin)
        {
            // A null result means the input may be saved.
            string errorMessage = null;
            // Whitespace alone counts as no country.
            if (string.IsNullOrWhiteSpace(countryOfOrigin))
            {
                errorMessage = ZalmeRexStringResource.ProductCountryOfOriginEmptyValidationMsg;
            }
            return errorMessage;
        }

        #endregion
    }
}
