/*
 * Backs the quick-quote screens with two kinds of members. Async API wrappers load setup data,
 * states, prices, saved quotes and quote references, and submit quotes and bookings. Synchronous
 * helpers validate input, map the package choices made in the UI, classify the shipment and copy
 * quote data into booking and shipping-order models. Every wrapper follows one path: check
 * connectivity, read the auth token from preferences, ask the data layer for a Refit client at the
 * API base URL, and let HandleError turn any exception into the response. Several helpers take the
 * QuickQuoteInitialize by ref and change its QuoteVM in place, and SetQuoteModel must run before
 * GetServiceCodes, which reads the ShipmentMode that SetQuoteModel writes. Culture and country
 * codes read from preferences drive unit conversion, validation and shipment classification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using ZalmeRex.Data;
using ZalmeRex.Model.Common.AvailableServicesAndRates;
using ZalmeRex.Model.Common.CustomerDetail;
using ZalmeRex.Model.Common.GlobalTypes;
using ZalmeRex.Model.Common.QuoteDetail;
using ZalmeRex.Model.Customer.Quote;
using ZalmeRex.Model.Customer.ShippingOrder.ShippingOrderModel;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.Enums;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;

namespace ZalmeRex.ViewModels
{
    /// <summary>
    /// Declares no state of its own besides _data; every method works only on its arguments and on
    /// preference values read through the base class.
    /// </summary>
    public class QuickQuoteViewModel : BaseViewModel
    {
        /// <summary>
        /// Data layer entry point; each API wrapper asks it for a Refit client on every call
        /// instead of holding one, so the base URL is read again on each request.
        /// </summary>
        IData _data;

        /// <summary>
        /// The same data instance goes to the base class and is also kept here for the API
        /// wrappers.
        /// </summary>
        public QuickQuoteViewModel(IData data) : base(data)
        {
            _data = data;
        }

        /// <summary>
        /// Loads the initial quick-quote data. A new empty response is created first so that the
        /// no-network branch and the error branch both have an object to fill; when there is no
        /// connection the request is never sent.
        /// </summary>
        public async Task<ResponseDTO<QuickQuoteInitialize>> GetQuickQuotesApiCall(CancellationToken token)
        {
            ResponseDTO<QuickQuoteInitialize> responseModel = new ResponseDTO<QuickQuoteInitialize>();
            try
            {
                // Checking connectivity first skips the token read and the network attempt when
                // the device is offline.
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(responseModel);
                }

                var authToken = await GetAuthTokenFromPreference();
                // The cancellation token is passed through to the client call.
                responseModel = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).GetQuickQuotesApiCall(authToken, token);
            }
            catch (Exception e)
            {
                // Every exception lands here, including one raised by cancelling the token;
                // HandleError receives the message for this operation and the response to fill.
                responseModel = HandleError(e, ZalmeRexStringResource.ApiCallGetQuickQuotesErrorMsg, responseModel);
            }
            return responseModel;
        }

        /// <summary>
        /// Same flow as GetQuickQuotesApiCall; the country code is forwarded to the client
        /// unchanged.
        /// </summary>
        public async Task<ResponseDTO<List<StatesDTO>>> GetStatesApiCall(string countryCode, CancellationToken token)
        {
            ResponseDTO<List<StatesDTO>> responseModel = new ResponseDTO<List<StatesDTO>>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(responseModel);
                }

                var authToken = await GetAuthTokenFromPreference();
                responseModel = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).GetStatesApiCall(countryCode, authToken, token);
            }
            catch (Exception e)
            {
                responseModel = HandleError(e, ZalmeRexStringResource.ApiCallGetStatesErrorMsg, responseModel);
            }
            return responseModel;
        }

        /// <summary>
        /// Sends the whole quotation to the price endpoint; the QuickQuotePrice it returns is the
        /// input that FillQuoteVMServiceRateListFromGetPriceApiCallResponse takes.
        /// </summary>
        public async Task<ResponseDTO<QuickQuotePrice>> GetPriceApiCall(QuotationDTO quotation, CancellationToken token)
        {
            ResponseDTO<QuickQuotePrice> responseModel = new ResponseDTO<QuickQuotePrice>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(responseModel);
                }

                var authToken = await GetAuthTokenFromPreference();
                responseModel = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).GetPriceApiCall(quotation, authToken, token);
            }
            catch (Exception e)
            {
                responseModel = HandleError(e, ZalmeRexStringResource.ApiCallGetPriceErrorMsg, responseModel);
            }
            return responseModel;
        }

        /// <summary>
        /// Appends the priced service rates to QuoteVM.ServiceRateList instead of replacing them,
        /// so entries already in the list stay and each call adds to what earlier calls added. A
        /// null price leaves everything untouched; a missing QuoteVM or list is created first so
        /// the append has a target.
        /// </summary>
        public void FillQuoteVMServiceRateListFromGetPriceApiCallResponse(ref QuickQuoteInitialize quickQuoteInitialize, QuickQuotePrice quickQuotePrice) 
        {
            if (quickQuotePrice == null)
                return;

            if (quickQuoteInitialize.QuoteVM == null)
                quickQuoteInitialize.QuoteVM = new QuotationDTO();

            if(quickQuoteInitialize.QuoteVM.ServiceRateList == null)
                quickQuoteInitialize.QuoteVM.ServiceRateList = new List<AvailableServicesAndRates>();

            // A null or empty price list adds nothing, but the QuoteVM and list created above
            // remain. AddRange is reached through a cast to List<AvailableServicesAndRates>, so
            // ServiceRateList must hold that concrete type.
            if (quickQuotePrice.ServiceRateList != null && quickQuotePrice.ServiceRateList.Count > 0)
                ((List<AvailableServicesAndRates>)quickQuoteInitialize.QuoteVM.ServiceRateList).AddRange((IEnumerable<AvailableServicesAndRates>)quickQuotePrice.ServiceRateList);
        }

        /// <summary>
        /// Saves the quotation on the server; the response carries a string payload and the flow
        /// matches the other wrappers.
        /// </summary>
        public async Task<ResponseDTO<String>> SaveQuotationApiCall(QuotationDTO quotation, CancellationToken token)
        {
            ResponseDTO<String> responseModel = new ResponseDTO<String>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(responseModel);
                }

                var authToken = await GetAuthTokenFromPreference();
                responseModel = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).SaveQuotationApiCall(quotation, authToken, token);
            }
            catch (Exception e)
            {
                responseModel = HandleError(e, ZalmeRexStringResource.ApiCallSaveQuotationErrorMsg, responseModel);
            }
            return responseModel;
        }

        /// <summary>
        /// Builds a booking request from the quote currently on screen. The given rates object is
        /// first filled with addresses, contacts, states and residential flags from QuoteVM, and
        /// that filled object is the one the request carries; package, pallet and package type come
        /// straight from QuoteVM.
        /// </summary>
        public BookQuoteRequest CreateBookQuoteApiCallReq(QuickQuoteInitialize quickQuoteInitialize,ref AvailableServicesAndRates availableServicesAndRates)
        {
            SetAvailableServicesAndRatesModel(ref availableServicesAndRates, quickQuoteInitialize.QuoteVM);
            // The stored integer ShipmentMode is turned back into the enum with Enum.ToObject,
            // which yields an enum value even for an integer that matches no named member.
            BookQuoteRequest bookQuoteRequest = new BookQuoteRequest()
            {
                AvailableServicesAndRates = availableServicesAndRates,
                PackageDetail = quickQuoteInitialize.QuoteVM.PackageDetail,
                PackageType = quickQuoteInitialize.QuoteVM.PackageType,
                PalletDetail = quickQuoteInitialize.QuoteVM.PalletDetail,
                ShipmentMode = (ShipmentMode)Enum.ToObject(typeof(ShipmentMode), quickQuoteInitialize.QuoteVM.ShipmentMode),
            };
            return bookQuoteRequest;
        }

        
        /// <summary>
        /// Copies five fields of a saved quote's detail into the QuoteDetail type that the booking
        /// request carries; a null input throws.
        /// </summary>
        QuoteDetail FillQuoteDetailFromQuoteDetailDTO(QuoteDetailDTO quoteDetailDTO)
        {
            return new QuoteDetail()
            {
                ChargeableWeight = quoteDetailDTO.ChargeableWeight,
                DeliveryDateTime = quoteDetailDTO.DeliveryDateTime,
                ServiceName = quoteDetailDTO.ServiceName,
                ServiceSurchargeCode = quoteDetailDTO.ServiceSurchargeCode,
                ServiceTypeName = quoteDetailDTO.ServiceTypeName
            };
        }

        /// <summary>
        /// Rebuilds a booking request from a saved quotation instead of the live screen. Shipment
        /// mode is derived from the stored package type name, the culture and the shipment type;
        /// the rates object is filled from the quotation and its quote detail; and each stored
        /// package row becomes both a package row and a pallet row.
        /// </summary>
        public BookQuoteRequest CreateBookQuoteApiCallReqForSavedQuotes(QuoteDetailDTO quoteDetailDTO, QuotationDTO quotation, List<QuotationPackageDetailDTO> quotationPackageDetail)
        {
            // Worked cases: a package type name containing "Pallet" under a culture such as fr-FR
            // gives LTL; the same name under en-US, nl-BE or nl-NL falls through to the shipment
            // type test, where "Export" or "Domestic" gives Domestic and any other value, such as
            // "Import", gives Export. The IndexOf test is case-sensitive, and a null
            // PackageTypeName or ShipmentType throws.
            ShipmentMode shipmentMode = ShipmentMode.Domestic;
            /*Default is 0: Domestic*/
            if (quotation.PackageTypeName.IndexOf("Pallet") >= 0 && !GetCultureCodeFromPreference().Equals("en-US") && !GetCultureCodeFromPreference().Equals("nl-BE") && !GetCultureCodeFromPreference().Equals("nl-NL"))
                shipmentMode = ShipmentMode.LTL;
            else if (quotation.ShipmentType.Equals("Export") || quotation.ShipmentType.Equals("Domestic"))
                shipmentMode = ShipmentMode.Domestic;
            else
                shipmentMode = ShipmentMode.Export;

            // The quote detail is converted first so it can be attached to the rates object below.
            QuoteDetail quoteDetail = FillQuoteDetailFromQuoteDetailDTO(quoteDetailDTO);
            AvailableServicesAndRates availableServicesAndRates = new AvailableServicesAndRates();
            BookQuoteRequest bookQuoteRequest = new BookQuoteRequest();

            availableServicesAndRates.QuoteDetail = quoteDetail;
            availableServicesAndRates.CollectionCity = quotation.CollectionCity;
            availableServicesAndRates.DeliveryCity = quotation.DeliveryCity;
            availableServicesAndRates.CollectionCountryCode = quotation.CollectionCountryCode;
            availableServicesAndRates.DeliveryCountryCode = quotation.DeliveryCountryCode;
            availableServicesAndRates.CollectionPostCode = quotation.CollectionPostCode;
            availableServicesAndRates.DeliveryPostCode = quotation.DeliveryPostCode;
            // A missing state becomes an empty string here, whereas SetQuoteModel writes null for
            // the same case.
            availableServicesAndRates.CollectionState = quotation.CollectionState != null ? quotation.CollectionState.Code : "";
            availableServicesAndRates.DeliveryState = quotation.DeliveryState != null ? quotation.DeliveryState.Code : "";
            // A booking from a saved quote uses recipient id "0" for both ends, where
            // SetQuoteModel uses "1".
            availableServicesAndRates.CollectionRecipientId = "0";
            availableServicesAndRates.DeliveryRecipientId = "0";
            availableServicesAndRates.CollectionAddress1 = quotation.CollectionAddress1;
            availableServicesAndRates.CollectionAddress2 = quotation.CollectionAddress2;
            availableServicesAndRates.CollectionAddress3 = quotation.CollectionAddress3;
            availableServicesAndRates.CollectionCompany = quotation.CollectionCompany;
            availableServicesAndRates.DeliveryAddress1 = quotation.DeliveryAddress1;
            availableServicesAndRates.DeliveryAddress2 = quotation.DeliveryAddress2;
            availableServicesAndRates.DeliveryAddress3 = quotation.DeliveryAddress3;
            availableServicesAndRates.DeliveryCompany = quotation.DeliveryCompany;
            availableServicesAndRates.CollectionPhoneNumber = quotation.CollectionPhoneNumber;
            availableServicesAndRates.CollectionEmail = quotation.CollectionEmail;
            availableServicesAndRates.DeliveryPhoneNumber = quotation.DeliveryPhoneNumber;
            availableServicesAndRates.DeliveryEmail = quotation.DeliveryEmail;
            availableServicesAndRates.IsCollectionResedential = quotation.IsCollectionResidential;
            availableServicesAndRates.IsResidential = quotation.IsDeliveryResidential;
            // Price, VAT, delivery-time flag and service identity come from the saved quote
            // detail, not from the quotation.
            availableServicesAndRates.BPrice = quoteDetailDTO.BasePrice;
            availableServicesAndRates.IsDeliveryTime = quoteDetailDTO.IsDeliveryTime;
            // Keeps the combined form that CreateShippingOrderModelFromQuoteDetails splits on "#"
            // into a service id and a service type code.
            availableServicesAndRates.ServiceId_ServiceTypeCode = quoteDetailDTO.ServiceIdServiceTypeCode;
            availableServicesAndRates.ServiceName = quoteDetailDTO.ServiceName;
            availableServicesAndRates.ServiceTypeName = quoteDetailDTO.ServiceTypeName;
            availableServicesAndRates.Total = quoteDetailDTO.Total;
            availableServicesAndRates.VAT = quoteDetailDTO.Vat;
            availableServicesAndRates.CollectionRecipientId = "0";
            availableServicesAndRates.DeliveryRecipientId = "0";

            // Every stored row is mapped twice, once as a package row with Breath becoming Width
            // and once as a pallet row, so the two lists always have the same length.
            List<PackageDetailDTO> packageDetail = new List<PackageDetailDTO>();
            List<PalletDetailDTO> palletDetail = new List<PalletDetailDTO>();
            for (int i = 0; i < quotationPackageDetail.Count; i++)
            {
                var quote = new PackageDetailDTO();
                quote.Weight = quotationPackageDetail[i].Weight;
                quote.Length = quotationPackageDetail[i].Length;
                quote.Width = quotationPackageDetail[i].Breath;
                quote.Height = quotationPackageDetail[i].Height;
                var pallet = new PalletDetailDTO();
                pallet.Weight = quotationPackageDetail[i].Weight;
                // The pallet counts are turned into strings with ToString to fit PalletDetailDTO;
                // FillPalletDetails parses such strings back with ParserStringToInt.
                pallet.QuarterPallet = quotationPackageDetail[i].QuarterPallet.ToString();
                pallet.HalfPallet = quotationPackageDetail[i].HalfPallet.ToString();
                pallet.FullPallet = quotationPackageDetail[i].FullPallet.ToString();
                packageDetail.Add(quote);
                palletDetail.Add(pallet);
            }

            // The package DTO is rebuilt from the stored name: "Non_Document" and "Document" get
            // the same values GetPackageType assigns them, and every other name, including
            // "Pallet", gets the value "Pallet", which also matches GetPackageType.
            PackageDTO packageType = new PackageDTO();
            packageType.Key = quotation.PackageTypeName;
            if (quotation.PackageTypeName == "Non_Document")
                packageType.Value = "02";
            else if (quotation.PackageTypeName == "Document")
                packageType.Value = "01";
            else
                packageType.Value = "Pallet";

            // The rates object's PackageType is taken from the quote detail and does not depend on
            // the package DTO built above.
            availableServicesAndRates.PackageType = quoteDetailDTO.PackageType;
            bookQuoteRequest.AvailableServicesAndRates = availableServicesAndRates;
            bookQuoteRequest.PackageDetail = packageDetail;
            // Only the first pallet row is sent; with no stored rows the request gets null pallet
            // detail. The list was created above, so only its count decides.
            bookQuoteRequest.PalletDetail = palletDetail != null && palletDetail.Count > 0 ? palletDetail[0] : null;
            bookQuoteRequest.ShipmentMode = shipmentMode;
            bookQuoteRequest.PackageType = packageType;

            return bookQuoteRequest;
        }

        /// <summary>
        /// Submits the booking request and returns the ShippingOrderModel the API responds with,
        /// wrapped in the usual response.
        /// </summary>
        public async Task<ResponseDTO<ShippingOrderModel>> BookNowApiCall(BookQuoteRequest bookQuoteRequest, CancellationToken token)
        {
            ResponseDTO<ShippingOrderModel> responseModel = new ResponseDTO<ShippingOrderModel>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(responseModel);
                }

                var authToken = await GetAuthTokenFromPreference();
                responseModel = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).BookNowApiCall(bookQuoteRequest, authToken, token);
            }
            catch (Exception e)
            {
                responseModel = HandleError(e, ZalmeRexStringResource.ApiCallBookNowErrorMsg, responseModel);
            }
            return responseModel;
        }

        /// <summary>
        /// Unlike the other wrappers, a response whose Data is null is marked NoDataAvailable with
        /// its own message, so an empty result reaches the caller as a status rather than as an
        /// error.
        /// </summary>
        public async Task<ResponseDTO<List<ListItemDTO>>> GetQuoteReferenceListApiCall(CancellationToken token)
        {
            ResponseDTO<List<ListItemDTO>> responseModel = new ResponseDTO<List<ListItemDTO>>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(responseModel);
                }

                var authToken = await GetAuthTokenFromPreference();
                responseModel = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).GetQuoteReferenceListApiCall(authToken, token);
                // If the client returns null, neither branch runs and null is returned.
                if (responseModel != null && responseModel.Data != null)
                    return responseModel;
                else if (responseModel != null)
                {
                    // Status and Message are overwritten, replacing whatever the server put there.
                    responseModel.Status = ResponseStatusEnum.NoDataAvailable;
                    responseModel.Message = ZalmeRexStringResource.ApiCallGetQuoteReferenceListNoDataMsg;
                }
            }
            catch (Exception e)
            {
                responseModel = HandleError(e, ZalmeRexStringResource.ApiCallGetQuoteReferenceListErrorMsg, responseModel);
            }
            return responseModel;
        }

        /// <summary>
        /// Loads one saved quote by its id; the id is sent as given, with no check for zero or
        /// negative values.
        /// </summary>
        public async Task<ResponseDTO<SavedQuoteDetailsResDTO>> GetSavedQuoteDetailApiCall(int quotationId, CancellationToken token)
        {
            ResponseDTO<SavedQuoteDetailsResDTO> responseModel = new ResponseDTO<SavedQuoteDetailsResDTO>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(responseModel);
                }

                var authToken = await GetAuthTokenFromPreference();
                responseModel = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).GetSavedQuoteDetailApiCall(quotationId, authToken, token);
            }
            catch (Exception e)
            {
                responseModel = HandleError(e, ZalmeRexStringResource.ApiCallGetSavedQuoteDetailErrorMsg, responseModel);
            }
            return responseModel;
        }

        // Shared methods
        public string ValidateQuickQuotesPackageDetailsInputs(QuotationDTO quotationDTO)
        {
            // Address rules run as one else-if chain, so only the first failing address rule is
            // reported; package rows are checked only when every address rule passes, and then
            // every failing row field is reported, one per line. Example: collection country set,
            // city empty, Australia culture not set and postcode empty skips both city rules, and
            // the postcode rule needs a non-empty city, so checking moves on to the delivery side.
            string message = null;
            if (quotationDTO.CollectionCountry == null) message = ZalmeRexStringResource.QuickQuotesPackageDetailsEmptyCollectionCountryValidationMsg;
            else if (ShouldShowState(quotationDTO.CollectionCountryCode) && quotationDTO.CollectionState == null) message = ZalmeRexStringResource.QuickQuotesPackageDetailsEmptyCollectionStateValidationMsg;
            else if (string.IsNullOrEmpty(quotationDTO.CollectionCity) && IsAustraliaCultureSet()) message = ZalmeRexStringResource.QuickQuotesPackageDetailsEmptyCollectionCityValidationMsg;
            else if (string.IsNullOrEmpty(quotationDTO.CollectionCity) && !string.IsNullOrEmpty(quotationDTO.CollectionPostCode)) message = ZalmeRexStringResource.QuickQuotesPackageDetailsEmptyCollectionCityValidationMsg;
            else if (!string.IsNullOrEmpty(quotationDTO.CollectionCity) && ShouldShowPostcode(quotationDTO.CollectionCountryCode) && string.IsNullOrEmpty(quotationDTO.CollectionPostCode)) message = ZalmeRexStringResource.QuickQuotesPackageDetailsEmptyCollectionPostcodeValidationMsg;
            else if (quotationDTO.DeliveryCountry == null) message = ZalmeRexStringResource.QuickQuotesPackageDetailsEmptyDeliveryCountryValidationMsg;
            else if (ShouldShowState(quotationDTO.DeliveryCountryCode) && quotationDTO.DeliveryState == null) message = ZalmeRexStringResource.QuickQuotesPackageDetailsEmptyDeliveryStateValidationMsg;
            else if (string.IsNullOrEmpty(quotationDTO.DeliveryCity) && IsAustraliaCultureSet()) message = ZalmeRexStringResource.QuickQuotesPackageDetailsEmptyDeliveryCityValidationMsg;
            else if (string.IsNullOrEmpty(quotationDTO.DeliveryCity) && !string.IsNullOrEmpty(quotationDTO.DeliveryPostCode)) message = ZalmeRexStringResource.QuickQuotesPackageDetailsEmptyDeliveryCityValidationMsg;
            else if (!string.IsNullOrEmpty(quotationDTO.DeliveryCity) && ShouldShowPostcode(quotationDTO.DeliveryCountryCode) && string.IsNullOrEmpty(quotationDTO.DeliveryPostCode)) message = ZalmeRexStringResource.QuickQuotesPackageDetailsEmptyDeliveryPostcodeValidationMsg;
            else
            {
                // PackageDetail must be non-null or the loop throws. Weight is required for every
                // row; length, width and height only when a package type is set and its key is not
                // "Document".
                foreach (var packageDetail in quotationDTO.PackageDetail)
                {
                    // Row numbers are 1-based and found with IndexOf, which returns the first
                    // equal element, so equal entries are all reported under the first one's
                    // number.
                    int index = quotationDTO.PackageDetail.IndexOf(packageDetail) + 1;
                    // A weight whose parsed value equals 0 counts as missing. Example: row 2 with
                    // an empty weight and a zero height adds "<RowText> - 2 : <weight message>"
                    // and then, after a line break, "<RowText> - 2 : <height message>".
                    if (ApplicationUtility.ParserStringToDouble(packageDetail.Weight) == 0)
                    {
                        // The line break is added only once the message already has text, so the
                        // first error starts without a leading break.
                        if (!string.IsNullOrEmpty(message)) message = message + "\n";
                        message = message + ZalmeRexStringResource.RowText + " - " + index + " : " + ZalmeRexStringResource.QuickQuotesPackageDetailsEmptyWeightValidationMsg;
                    }
                    // Key is compared with Equals, so a set PackageType with a null Key throws
                    // here.
                    if (quotationDTO.PackageType != null && !quotationDTO.PackageType.Key.Equals("Document"))
                    {
                        if (ApplicationUtility.ParserStringToDouble(packageDetail.Length) == 0)
                        {
                            if (!string.IsNullOrEmpty(message)) message = message + "\n";
                            message = message + ZalmeRexStringResource.RowText + " - " + index + " : " + ZalmeRexStringResource.QuickQuotesPackageDetailsEmptyLengthValidationMsg;
                        }
                        if (ApplicationUtility.ParserStringToDouble(packageDetail.Width) == 0)
                        {
                            if (!string.IsNullOrEmpty(message)) message = message + "\n";
                            message = message + ZalmeRexStringResource.RowText + " - " + index + " : " + ZalmeRexStringResource.QuickQuotesPackageDetailsEmptyWidthValidationMsg;
                        }
                        if (ApplicationUtility.ParserStringToDouble(packageDetail.Height) == 0)
                        {
                            if (!string.IsNullOrEmpty(message)) message = message + "\n";
                            message = message + ZalmeRexStringResource.RowText + " - " + index + " : " + ZalmeRexStringResource.QuickQuotesPackageDetailsEmptyHeightValidationMsg;
                        }
                    }
                }
            }
            // Null, not an empty string, is returned when every rule passes.
            return message;
        }

        /// <summary>
        /// Builds a summary of the form "&lt;units&gt; &lt;UnitText&gt;, &lt;weight&gt; &lt;default
        /// weight unit&gt;". Each row's weight is multiplied by its quantity, converted to pounds
        /// under the US culture or to kilograms otherwise, and summed with the quantities. Example,
        /// non-US: rows of quantity 2 weighing "1.5" kg and quantity 1 weighing "3" kg give 3 + 3 =
        /// 6 and "3 &lt;UnitText&gt;, 6 &lt;unit&gt;". Any exception, such as text double.Parse
        /// rejects or a null list, returns an empty string.
        /// </summary>
        public string CalculateShipmentTotal(List<PackageDetailDTO> packageDetails)
        {
            try
            {
                int totalUnits = 0;
                double weight = 0, length = 0, width = 0, height = 0;
                foreach (var detail in packageDetails)
                {
                    // Quantity scales every measure of the row, so a quantity of 0 adds nothing to
                    // the totals, though the row's strings are still parsed.
                    int unit = detail.Quantity;
                    string dimension = detail.DimensionUnit.ToString();
                    string weightUnit = detail.WeightUnit.ToString();
                    // Empty strings count as 0; any other non-numeric text makes double.Parse
                    // throw, and the catch below turns that into an empty result.
                    var individualWeight = string.IsNullOrEmpty(detail.Weight) ? 0 : double.Parse(detail.Weight);
                    individualWeight = individualWeight * unit;
                    var individualLength = string.IsNullOrEmpty(detail.Length) ? 0 : double.Parse(detail.Length);
                    individualLength = individualLength * unit;
                    var individualWidth = string.IsNullOrEmpty(detail.Width) ? 0 : double.Parse(detail.Width);
                    individualWidth = individualWidth * unit;
                    var individualHeight = string.IsNullOrEmpty(detail.Height) ? 0 : double.Parse(detail.Height);
                    individualHeight = individualHeight * unit;
                    // Units are compared through their enum names as strings, and conversion is
                    // skipped when the row is already in the target unit.
                    if (IsUnitedStatesOfAmericaCultureSet() && !weightUnit.Equals(WeightUnits.Pound.ToString()))
                    {
                        individualWeight = ApplicationUtility.ConvertToPound(individualWeight, detail.WeightUnit);
                    }
                    else if (!IsUnitedStatesOfAmericaCultureSet() && !weightUnit.Equals(WeightUnits.Kg.ToString()))
                    {
                        individualWeight = ApplicationUtility.ConvertToKilogram(individualWeight, detail.WeightUnit);
                    }
                    // Dimensions follow the same culture rule, converting from the row's own
                    // DimensionUnit to inches or centimetres.
                    if (IsUnitedStatesOfAmericaCultureSet() && !dimension.Equals(DimensionUnits.Inch.ToString()))
                    {
                        individualLength = ApplicationUtility.ConvertToInch(individualLength, detail.DimensionUnit);
                        individualWidth = ApplicationUtility.ConvertToInch(individualWidth, detail.DimensionUnit);
                        individualHeight = ApplicationUtility.ConvertToInch(individualHeight, detail.DimensionUnit);
                    }
                    else if (!IsUnitedStatesOfAmericaCultureSet() && !dimension.Equals(DimensionUnits.Cm.ToString()))
                    {
                        individualLength = ApplicationUtility.ConvertToCentimeter(individualLength, detail.DimensionUnit);
                        individualWidth = ApplicationUtility.ConvertToCentimeter(individualWidth, detail.DimensionUnit);
                        individualHeight = ApplicationUtility.ConvertToCentimeter(individualHeight, detail.DimensionUnit);
                    }
                    // Calculate the Total
                    weight += individualWeight;
                    length += individualLength;
                    width += individualWidth;
                    height += individualHeight;
                    totalUnits += unit;
                }
                // The weight total is joined through the default double-to-string conversion, with
                // no rounding applied.
                return totalUnits + " " + ZalmeRexStringResource.UnitText + ", " + weight + " " + GetDefaultWeightUnit().ToString();
            }
            catch (Exception) { return ""; }
        }

        /// <summary>
        /// The package option types of the quote screen, as GetPackageType and SetQuoteModel know them
        /// </summary>
        public List<string> GetPackageOptionTypes()
        {
            // These three strings are matched by exact, case-sensitive comparison in
            // GetPackageTypes, GetPackageType, IsNonDocumentOrPalletTypePackage, SetQuoteModel and
            // GetServiceCodes, so a change here must be repeated in each.
            return new List<string>() { "Parcel And Docs", "Mail and Packets", "Pallets And Freight" };
        }

        /// <summary>
        /// The package types of a package option type, as GetPackageType knows them
        /// </summary>
        public List<string> GetPackageTypes(string selectedPackageOptionType)
        {
            // Any value other than the two named option types, including null and "Parcel And
            // Docs", gets the parcel list.
            if ("Mail and Packets".Equals(selectedPackageOptionType))
            {
                return new List<string>() { "Large Letter", "Packet" };
            }
            else if ("Pallets And Freight".Equals(selectedPackageOptionType))
            {
                return new List<string>() { "Pallet" };
            }
            return new List<string>() { "Cardboard Boxes", "Carrier Envelopes", "Other" };
        }

        /// <summary>
        /// Maps the UI option and type to a key and value. Worked cases: "Mail and Packets" with
        /// "Large Letter" and "Parcel And Docs" with "Carrier Envelopes" give Document; "Packet",
        /// "Cardboard Boxes" and "Other" under their options give Non_Document; any type under
        /// "Pallets And Freight" gives Pallet. Other combinations return a PackageDTO with neither
        /// key nor value set, and a null option type throws.
        /// </summary>
        public PackageDTO GetPackageType(string selectedPackageOptionType, string selctedPackageType)
        {
            PackageDTO packageType = new PackageDTO();
            if (selectedPackageOptionType.Equals("Mail and Packets") && selctedPackageType.Equals("Large Letter"))
            {
                packageType.Key = "Document";
                packageType.Value = "01";
            }
            else if (selectedPackageOptionType.Equals("Mail and Packets") && selctedPackageType.Equals("Packet"))
            {
                packageType.Key = "Non_Document";
                packageType.Value = "02";
            }
            else if (selectedPackageOptionType.Equals("Parcel And Docs") && (selctedPackageType.Equals("Cardboard Boxes") || selctedPackageType.Equals("Other")))
            {
                packageType.Key = "Non_Document";
                packageType.Value = "02";
            }
            else if (selectedPackageOptionType.Equals("Parcel And Docs") && selctedPackageType.Equals("Carrier Envelopes"))
            {
                packageType.Key = "Document";
                packageType.Value = "01";
            }
            else if (selectedPackageOptionType.Equals("Pallets And Freight"))
            {
                packageType.Key = "Pallet";
                packageType.Value = "Pallet";
            }
            return packageType;
        }

        /// <summary>
        /// Follows the same case table as GetPackageType: true exactly for the combinations it maps
        /// to Non_Document or Pallet, false for Document and for unknown combinations.
        /// </summary>
        public bool IsNonDocumentOrPalletTypePackage(string selectedPackageOptionType, string selctedPackageType)
        {
            if (selectedPackageOptionType.Equals("Mail and Packets") && selctedPackageType.Equals("Large Letter")) { return false; }
            else if (selectedPackageOptionType.Equals("Mail and Packets") && selctedPackageType.Equals("Packet")) { return true; }
            else if (selectedPackageOptionType.Equals("Parcel And Docs") && (selctedPackageType.Equals("Cardboard Boxes") || selctedPackageType.Equals("Other"))) { return true; }
            else if (selectedPackageOptionType.Equals("Parcel And Docs") && selctedPackageType.Equals("Carrier Envelopes")) { return false; }
            else if (selectedPackageOptionType.Equals("Pallets And Freight")) { return true; }
            return false;
        }

        /// <summary>
        /// The non-stackable option is shown only for non-document or pallet packages under the
        /// nl-NL or nl-BE culture; an empty option type returns false without reading the culture.
        /// </summary>
        public bool ShowHideNonStackableAtQuickQuote(string selectedPackageOptionType, string selctedPackageType)
        {
            if (!string.IsNullOrEmpty(selectedPackageOptionType) && IsNonDocumentOrPalletTypePackage(selectedPackageOptionType, selctedPackageType))
            {
                if (GetCultureCodeFromPreference().Equals("nl-NL") || GetCultureCodeFromPreference().Equals("nl-BE"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Fills QuoteVM's package type and its rates object from the screen inputs, then
        /// classifies the shipment by writing ShipmentMode and ShipmentType. Pallets are classified
        /// by culture and route, mail is always Express mode with a country comparison, and parcels
        /// compare countries with an extra zone check under en-GB. Each branch returns once it has
        /// set the pair, and some routes set neither, leaving earlier values in place.
        /// </summary>
        public void SetQuoteModel(ref QuickQuoteInitialize quickQuoteInit, string selectedPackageOptionType, string selctedPackageType, Boolean IsNonStackable)
        {
            quickQuoteInit.QuoteVM.PackageType = GetPackageType(selectedPackageOptionType, selctedPackageType);
            quickQuoteInit.QuoteVM.PackageTypeName = selctedPackageType;
            // An existing rates object is reused, so fields not assigned below, including IsLTL
            // and IsFCL read in the pallet branch, keep their earlier values.
            quickQuoteInit.QuoteVM.ObjAvailableServicesAndRates = (quickQuoteInit.QuoteVM.ObjAvailableServicesAndRates == null) ? new AvailableServicesAndRates() : quickQuoteInit.QuoteVM.ObjAvailableServicesAndRates;
            quickQuoteInit.QuoteVM.ObjAvailableServicesAndRates.CollectionCountryCode = quickQuoteInit.QuoteVM.CollectionCountryCode;
            quickQuoteInit.QuoteVM.ObjAvailableServicesAndRates.DeliveryCountryCode = quickQuoteInit.QuoteVM.DeliveryCountryCode;
            quickQuoteInit.QuoteVM.ObjAvailableServicesAndRates.CollectionCity = quickQuoteInit.QuoteVM.CollectionCity;
            quickQuoteInit.QuoteVM.ObjAvailableServicesAndRates.DeliveryCity = quickQuoteInit.QuoteVM.DeliveryCity;
            quickQuoteInit.QuoteVM.ObjAvailableServicesAndRates.CollectionPostCode = quickQuoteInit.QuoteVM.CollectionPostCode;
            quickQuoteInit.QuoteVM.ObjAvailableServicesAndRates.DeliveryPostCode = quickQuoteInit.QuoteVM.DeliveryPostCode;
            // Quick quotes use recipient id "1" for both ends.
            quickQuoteInit.QuoteVM.ObjAvailableServicesAndRates.CollectionRecipientId = "1";
            quickQuoteInit.QuoteVM.ObjAvailableServicesAndRates.DeliveryRecipientId = "1";
            // A missing state leaves null in the rates object.
            quickQuoteInit.QuoteVM.ObjAvailableServicesAndRates.CollectionState = quickQuoteInit.QuoteVM.CollectionState != null ? quickQuoteInit.QuoteVM.CollectionState.Code : null;
            quickQuoteInit.QuoteVM.ObjAvailableServicesAndRates.DeliveryState = quickQuoteInit.QuoteVM.DeliveryState != null ? quickQuoteInit.QuoteVM.DeliveryState.Code : null;
            quickQuoteInit.QuoteVM.ObjAvailableServicesAndRates.IsCollectionDropOffRequired = true;
            // QuoteVM.PackageDetail must be non-null, since FillPackageDetails loops over it.
            quickQuoteInit.QuoteVM.ObjAvailableServicesAndRates.PackageDetails = FillPackageDetails(quickQuoteInit.QuoteVM.PackageDetail);
            // QuoteVM.PackageType was just set by GetPackageType, so for an unknown combination
            // its Value, and this field, is whatever PackageDTO holds when none is assigned.
            quickQuoteInit.QuoteVM.ObjAvailableServicesAndRates.PackageType = quickQuoteInit.QuoteVM.PackageType.Value;
            if (selectedPackageOptionType.Equals("Pallets And Freight"))
            {
                if (quickQuoteInit.QuoteVM.ObjAvailableServicesAndRates.IsLTL)
                {
                    quickQuoteInit.QuoteVM.ObjAvailableServicesAndRates.PackageType = "LTL";
                }
                else if (quickQuoteInit.QuoteVM.ObjAvailableServicesAndRates.IsFCL)
                {
                    quickQuoteInit.QuoteVM.ObjAvailableServicesAndRates.PackageType = "FCL";
                }
                else
                {
                    quickQuoteInit.QuoteVM.ObjAvailableServicesAndRates.PackageType = "Pallet";
                }

                // Non-stackable, dangerous goods, description, insured value, collection date,
                // delivery time frame and pallet counts are copied only for pallet quotes; the
                // other options leave these fields as they were.
                quickQuoteInit.QuoteVM.ObjAvailableServicesAndRates.IsNonStackable = IsNonStackable;
                quickQuoteInit.QuoteVM.ObjAvailableServicesAndRates.IsDangerousGoods = quickQuoteInit.QuoteVM.IsDangerousGoods;
                quickQuoteInit.QuoteVM.ObjAvailableServicesAndRates.GoodsDescription = quickQuoteInit.QuoteVM.GoodsDescription;
                quickQuoteInit.QuoteVM.ObjAvailableServicesAndRates.InsuranceGoodsValue = quickQuoteInit.QuoteVM.InsuranceGoodsValue;

                DateTime date = quickQuoteInit.QuoteVM.CollectionPointDate;
                quickQuoteInit.QuoteVM.ObjAvailableServicesAndRates.CollectionPointDate = date;                
                quickQuoteInit.QuoteVM.ObjAvailableServicesAndRates.DeliveryTimeFrame = quickQuoteInit.QuoteVM.DeliveryTimeFrame;
                // QuoteVM.PalletDetail must be non-null, since FillPalletDetails reads its fields.
                quickQuoteInit.QuoteVM.ObjAvailableServicesAndRates.PalletDetails = FillPalletDetails(quickQuoteInit.QuoteVM.PalletDetail);
                quickQuoteInit.QuoteVM.ObjAvailableServicesAndRates.PackageType = "04";
                // Under nl-BE, nl-NL and en-US, a route from abroad into the home country becomes
                // Export mode with type Import, and every other pallet route, even a purely
                // domestic one, becomes Domestic mode with type Export. Home is the country code
                // read from preferences, and a null collection or delivery code throws.
                if (GetCultureCodeFromPreference().Equals("nl-BE") ||
                    GetCultureCodeFromPreference().Equals("nl-NL") ||
                    GetCultureCodeFromPreference().Equals("en-US"))
                {
                    if (!quickQuoteInit.QuoteVM.CollectionCountryCode.Equals(GetCountryCodeFromPreference()) && quickQuoteInit.QuoteVM.DeliveryCountryCode.Equals(GetCountryCodeFromPreference()))
                    {
                        quickQuoteInit.QuoteVM.ShipmentMode = (int)ShipmentMode.Export;
                        quickQuoteInit.QuoteVM.ShipmentType = "Import";
                        return;
                    }
                    else
                    {
                        quickQuoteInit.QuoteVM.ShipmentMode = (int)ShipmentMode.Domestic;
                        quickQuoteInit.QuoteVM.ShipmentType = "Export";
                        return;
                    }
                }
                else
                {
                    // Under other cultures, the same collection and delivery country gives LTL
                    // mode with type Domestic, and any cross-border pallet gives Domestic mode
                    // with type Export, whichever side is home.
                    if (quickQuoteInit.QuoteVM.CollectionCountryCode == quickQuoteInit.QuoteVM.DeliveryCountryCode)
                    {
                        /*Domestic - LTL*/
                        quickQuoteInit.QuoteVM.ShipmentMode = (int)ShipmentMode.LTL;
                        quickQuoteInit.QuoteVM.ShipmentType = "Domestic";
                        return;
                    }
                    quickQuoteInit.QuoteVM.ShipmentMode = (int)ShipmentMode.Domestic;
                    quickQuoteInit.QuoteVM.ShipmentType = "Export";
                    return;
                }
            }
            else if (selectedPackageOptionType.Equals("Mail and Packets"))
            {
                /*Express - Document*/
                quickQuoteInit.QuoteVM.ShipmentMode = (int)ShipmentMode.Express;
                // Worked cases with home GB: GB to GB gives Domestic; GB to FR gives Export; FR to
                // GB gives Import; FR to DE sets no type and keeps the previous one, though the
                // mode is still Express.
                if (quickQuoteInit.QuoteVM.CollectionCountryCode == quickQuoteInit.QuoteVM.DeliveryCountryCode)
                {
                    /*Domestic*/
                    quickQuoteInit.QuoteVM.ShipmentType = "Domestic";
                    return;
                }
                if (quickQuoteInit.QuoteVM.CollectionCountryCode.Equals(GetCountryCodeFromPreference()) && !quickQuoteInit.QuoteVM.DeliveryCountryCode.Equals(GetCountryCodeFromPreference()))
                {
                    /*Export*/
                    quickQuoteInit.QuoteVM.ShipmentType = "Export";
                    return;
                }
                else if (!quickQuoteInit.QuoteVM.CollectionCountryCode.Equals(GetCountryCodeFromPreference()) && quickQuoteInit.QuoteVM.DeliveryCountryCode.Equals(GetCountryCodeFromPreference()))
                {
                    /*Import*/
                    quickQuoteInit.QuoteVM.ShipmentType = "Import";
                    return;
                }
            }
            else
            {
                //Parcel and Docs
                if (GetCultureCodeFromPreference().Equals("en-GB"))
                {
                    // Collects the constant values of UKSpecialZones' public fields by reflection
                    // and checks whether the upper-cased collection code is among them;
                    // GetRawConstantValue needs every such field to be a constant. The list is
                    // rebuilt on each call.
                    bool IsCollectionCountryCodeMatched = typeof(UKSpecialZones).GetFields().Select(field => field.GetRawConstantValue().ToString()).ToList().Contains(quickQuoteInit.QuoteVM.CollectionCountryCode.ToUpper());
                    if (IsCollectionCountryCodeMatched)
                    {
                        // Delivery to "GB" from a listed zone is domestic; this comparison is
                        // exact and case-sensitive, while the zone check upper-cases the code.
                        if (quickQuoteInit.QuoteVM.DeliveryCountryCode.Equals("GB"))
                        {
                            quickQuoteInit.QuoteVM.ShipmentMode = (int)ShipmentMode.Domestic;
                            quickQuoteInit.QuoteVM.ShipmentType = "Domestic";
                            return;
                        }
                        bool IsDeliveryCountryCodeMatched = typeof(UKSpecialZones).GetFields().Select(field => field.GetRawConstantValue().ToString()).ToList().Contains(quickQuoteInit.QuoteVM.DeliveryCountryCode.ToUpper());
                        // Delivery between two listed zones is also domestic; any other delivery
                        // falls through to the general rules below.
                        if (IsDeliveryCountryCodeMatched)
                        {
                            quickQuoteInit.QuoteVM.ShipmentMode = (int)ShipmentMode.Domestic;
                            quickQuoteInit.QuoteVM.ShipmentType = "Domestic";
                            return;
                        }
                    }
                }

                /*Domestic - LTL*/
                if (quickQuoteInit.QuoteVM.CollectionCountryCode == quickQuoteInit.QuoteVM.DeliveryCountryCode)
                {
                    quickQuoteInit.QuoteVM.ShipmentMode = (int)ShipmentMode.Domestic;
                    quickQuoteInit.QuoteVM.ShipmentType = "Domestic";
                    return;
                }
                /*Export - Domestic*/
                if (quickQuoteInit.QuoteVM.CollectionCountryCode.Equals(GetCountryCodeFromPreference()) && !quickQuoteInit.QuoteVM.DeliveryCountryCode.Equals(GetCountryCodeFromPreference()))
                {
                    // Export from home keeps Domestic mode, and import into home uses Export mode;
                    // GetServiceCodes depends on this pairing to choose between the export and
                    // import service code lists.
                    quickQuoteInit.QuoteVM.ShipmentMode = (int)ShipmentMode.Domestic;
                    quickQuoteInit.QuoteVM.ShipmentType = "Export";
                    return;
                }
                /*Import - Export*/
                else if (!quickQuoteInit.QuoteVM.CollectionCountryCode.Equals(GetCountryCodeFromPreference()) && quickQuoteInit.QuoteVM.DeliveryCountryCode.Equals(GetCountryCodeFromPreference()))
                {
                    // A route with neither end at home sets nothing and leaves the previous mode
                    // and type.
                    quickQuoteInit.QuoteVM.ShipmentMode = (int)ShipmentMode.Export;
                    quickQuoteInit.QuoteVM.ShipmentType = "Import";
                }
            }
        }

        /// <summary>
        /// Picks a service code list by the mode SetQuoteModel wrote: Domestic mode returns
        /// ExportServicesCode and Export mode returns ImportServicesCode, matching the pairing of
        /// export-from-home with Domestic and import-into-home with Export. Mail quotes in Express
        /// mode, and any mode other than these two, get a new empty list.
        /// </summary>
        public List<string> GetServiceCodes(QuickQuoteInitialize quickQuoteInit, string selectedPackageOptionType)
        {
            List<string> ServiceCodes = new List<string>();
            if (!selectedPackageOptionType.Equals("Mail and Packets") || quickQuoteInit.QuoteVM.ShipmentMode != (int)ShipmentMode.Express)
            {
                if (quickQuoteInit.QuoteVM.ShipmentMode == (int)ShipmentMode.Domestic)
                {
                    // The list held by QuoteVM is returned as that same object, so changes by the
                    // caller show up in QuoteVM.
                    ServiceCodes = quickQuoteInit.QuoteVM.ExportServicesCode;
                }
                else if (quickQuoteInit.QuoteVM.ShipmentMode == (int)ShipmentMode.Export)
                {
                    ServiceCodes = quickQuoteInit.QuoteVM.ImportServicesCode;
                }
            }
            return ServiceCodes;
        }

        /// <summary>
        /// Converts each UI row to the rates model row, keeping SNo as the item number, parsing the
        /// four measures to decimals and mapping Width to Breadth. An empty input gives an empty
        /// list and a null input throws.
        /// </summary>
        public List<AvailableServicesAndRates.PackageDetail> FillPackageDetails(List<PackageDetailDTO> packageDetailDTO)
        {
            List<AvailableServicesAndRates.PackageDetail> packageDetail = new List<AvailableServicesAndRates.PackageDetail>();
            foreach (var Item in packageDetailDTO)
            {
                AvailableServicesAndRates.PackageDetail packageDetailItem = new AvailableServicesAndRates.PackageDetail();
                packageDetailItem.ItemNumber = Item.SNo;
                packageDetailItem.Length = ApplicationUtility.ParserStringToDecimal(Item.Length);
                packageDetailItem.Breadth = ApplicationUtility.ParserStringToDecimal(Item.Width);
                packageDetailItem.Height = ApplicationUtility.ParserStringToDecimal(Item.Height);
                packageDetailItem.Weight = ApplicationUtility.ParserStringToDecimal(Item.Weight);
                packageDetailItem.CustomValue = Item.CustomValue;
                packageDetail.Add(packageDetailItem);
            }
            return packageDetail;
        }

        /// <summary>
        /// Parses the three pallet counts and the weight with ParserStringToInt and stores the
        /// weight as TotalWeight; a null input throws.
        /// </summary>
        public AvailableServicesAndRates.PalletDetail FillPalletDetails(PalletDetailDTO palletDetailDTO)
        {
            AvailableServicesAndRates.PalletDetail palletDetail = new AvailableServicesAndRates.PalletDetail();
            palletDetail.FullPallets = ApplicationUtility.ParserStringToInt(palletDetailDTO.FullPallet);
            palletDetail.HalfPallets = ApplicationUtility.ParserStringToInt(palletDetailDTO.HalfPallet);
            palletDetail.QuarterPallets = ApplicationUtility.ParserStringToInt(palletDetailDTO.QuarterPallet);
            palletDetail.TotalWeight = ApplicationUtility.ParserStringToInt(palletDetailDTO.Weight);
            return palletDetail;
        }

        /// <summary>
        /// Splits a server string on the literal "&lt;br/&gt;" tag: the part before the first tag
        /// becomes the text, the part between the first and second tags the message, and anything
        /// after a second tag is dropped. Example: "Noon&lt;br/&gt;Call first" gives "Noon" and
        /// "Call first"; a string with no tag gives itself and an empty message. Both out values
        /// are assigned on every path, including the catch.
        /// </summary>
        public void GetDeliveryDateTextAndMessage(string deliveryDateTimeInfo,out string deliveryDateTimeText, out string deliveryDateTimeMessage) 
        {
            try
            {
                if (string.IsNullOrEmpty(deliveryDateTimeInfo))
                {
                    deliveryDateTimeText = "";
                    deliveryDateTimeMessage = "";
                }
                else
                {
                    string[] separator = new string[] { "<br/>" };
                    var deliveryDateTexts = deliveryDateTimeInfo.Split(separator, StringSplitOptions.None);
                    deliveryDateTimeText = deliveryDateTexts != null && deliveryDateTexts.Length > 0 ? deliveryDateTexts[0] : "";
                    deliveryDateTimeMessage = deliveryDateTexts != null && deliveryDateTexts.Length > 1 ? deliveryDateTexts[1] : "";
                }
            }
            catch
            {
                deliveryDateTimeText = "";
                deliveryDateTimeMessage = "";
            }            
        }

        /// <summary>
        /// Copies addresses, contact names, phone, dial code, email and residential flags from the
        /// quotation into the rates object. Package, price and service fields are left untouched.
        /// </summary>
        public void SetAvailableServicesAndRatesModel(ref AvailableServicesAndRates availableServicesAndRates,
                                                        QuotationDTO quotationDTO)
        {
            availableServicesAndRates.CollectionCity = quotationDTO.CollectionCity;
            availableServicesAndRates.CollectionContactName = quotationDTO.CollectionContactName;
            availableServicesAndRates.DeliveryCity = quotationDTO.DeliveryCity;
            availableServicesAndRates.CollectionCountryCode = quotationDTO.CollectionCountryCode;
            availableServicesAndRates.DeliveryCountryCode = quotationDTO.DeliveryCountryCode;
            availableServicesAndRates.CollectionPostCode = quotationDTO.CollectionPostCode;
            availableServicesAndRates.DeliveryPostCode = quotationDTO.DeliveryPostCode;

            // States come from the plain CollectionStateCode and DeliveryStateCode fields, not
            // from the state objects that SetQuoteModel reads.
            availableServicesAndRates.CollectionState = quotationDTO.CollectionStateCode;
            availableServicesAndRates.DeliveryState = quotationDTO.DeliveryStateCode;

            availableServicesAndRates.CollectionAddress1 = quotationDTO.CollectionAddress1;
            availableServicesAndRates.CollectionAddress2 = quotationDTO.CollectionAddress2;
            availableServicesAndRates.CollectionAddress3 = quotationDTO.CollectionAddress3;
            availableServicesAndRates.CollectionCompany = quotationDTO.CollectionCompany;
            availableServicesAndRates.DeliveryAddress1 = quotationDTO.DeliveryAddress1;
            availableServicesAndRates.DeliveryContactName = quotationDTO.DeliveryContactName;
            availableServicesAndRates.DeliveryAddress2 = quotationDTO.DeliveryAddress2;
            availableServicesAndRates.DeliveryAddress3 = quotationDTO.DeliveryAddress3;
            availableServicesAndRates.DeliveryCompany = quotationDTO.DeliveryCompany;
            availableServicesAndRates.CollectionPhoneNumber = quotationDTO.CollectionPhoneNumber;
            availableServicesAndRates.CollectionPhoneDialCode = quotationDTO.CollectionPhoneDialCode;
            availableServicesAndRates.CollectionEmail = quotationDTO.CollectionEmail;
            availableServicesAndRates.DeliveryPhoneNumber = quotationDTO.DeliveryPhoneNumber;
            availableServicesAndRates.DeliveryEmail = quotationDTO.DeliveryEmail;
            // The flag names differ between the two types: IsCollectionResidential goes to
            // IsCollectionResedential and IsDeliveryResidential to IsResidential.
            availableServicesAndRates.IsCollectionResedential = quotationDTO.IsCollectionResidential;
            availableServicesAndRates.IsResidential = quotationDTO.IsDeliveryResidential;
        }

        /// <summary>
        /// Prepares a shipping order from a quote. Contact names are written to the customer and
        /// recipient details; service, service type, collection type and package then come from the
        /// order's own shipping detail when present, or else from the chosen rate and the
        /// quotation. Package and pallet rows are always taken from the quotation.
        /// </summary>
        public ShippingOrderModel CreateShippingOrderModelFromQuoteDetails(ShippingOrderModel shippingOrderModel, QuotationDTO quotationDTO, AvailableServicesAndRates availableServicesAndRates)
        {
            // A null order is replaced by a new one, but later lines write through
            // shippingOrder.PackageShipmentDetail, which must be non-null on the model used.
            if (shippingOrderModel == null)
            {
                shippingOrderModel = new ShippingOrderModel();
            }

            /*Shuffle Customer and Recpipient Detail if shipment mode is Export */
            CustomerDetail customerDetail = shippingOrderModel.shippingDetail?.ShipmentMode == ShipmentMode.Export ? shippingOrderModel.recipientDetail : shippingOrderModel.customerDetail;
            CustomerDetail recipientDetail = shippingOrderModel.shippingDetail?.ShipmentMode == ShipmentMode.Export ? shippingOrderModel.customerDetail : shippingOrderModel.recipientDetail;

            // Traced through both selections: in Export mode customerDetail refers to the
            // recipient object, which gets DeliveryContactName, and recipientDetail refers to the
            // customer object, which gets CollectionContactName, so each object ends with the same
            // name as in any other mode.
            if (customerDetail != null)
                customerDetail.Name = shippingOrderModel.shippingDetail?.ShipmentMode == ShipmentMode.Export ? quotationDTO.DeliveryContactName : quotationDTO.CollectionContactName;

            if (recipientDetail != null)
                recipientDetail.Name = shippingOrderModel.shippingDetail?.ShipmentMode == ShipmentMode.Export ? quotationDTO.CollectionContactName : quotationDTO.DeliveryContactName;

            // When the order already has a shipping detail, its values fill the package shipment
            // detail; the package code is built as "<PackageTypeId>#<PackageType>".
            if (shippingOrderModel.shippingDetail != null) {
                ServiceDTO service = new ServiceDTO();
                service.Name = shippingOrderModel.shippingDetail.Service;
                service.Id = shippingOrderModel.shippingDetail.ServiceId;
                shippingOrderModel.shippingOrder.PackageShipmentDetail.Service = service;

                ServiceTypeDTO serviceType = new ServiceTypeDTO();
                serviceType.Name = shippingOrderModel.shippingDetail.ServiceTypeName;
                serviceType.Code = shippingOrderModel.shippingDetail.ServiceType;
                shippingOrderModel.shippingOrder.PackageShipmentDetail.ServiceType = serviceType;

                ListItemDTO collectionType = new ListItemDTO();
                collectionType.Name = shippingOrderModel.shippingDetail.CollectionType.ToString();
                collectionType.Value = shippingOrderModel.shippingDetail.CollectionType.ToString();
                shippingOrderModel.shippingOrder.PackageShipmentDetail.CollectionType = collectionType;

                PackageTypeDTO packageType = new PackageTypeDTO();
                packageType.Id = shippingOrderModel.shippingDetail.PackageTypeId;
                packageType.Name = shippingOrderModel.shippingDetail.PackageTypeDescription;
                packageType.Code = shippingOrderModel.shippingDetail.PackageTypeId + "#" + shippingOrderModel.shippingDetail.PackageType;
                shippingOrderModel.shippingOrder.PackageShipmentDetail.Package = packageType;
            }
            else
            {
                if (availableServicesAndRates != null) {
                    // Without a shipping detail, the service id and type code come from splitting
                    // ServiceId_ServiceTypeCode on "#". Example: "12#P" gives the id parsed from
                    // "12" and code "P"; "12" gives that id and an empty code; a null or empty
                    // value gives id 0 and an empty code.
                    string[] arrSeparator = new string[] { "#" };
                    string[] arrServiceCode = !string.IsNullOrEmpty(availableServicesAndRates.ServiceId_ServiceTypeCode) ? availableServicesAndRates.ServiceId_ServiceTypeCode.Split(arrSeparator, StringSplitOptions.None) : null;
                    int ServiceId = 0;
                    if (arrServiceCode != null && arrServiceCode.Length > 0)
                        ServiceId = ApplicationUtility.ParserStringToInt(arrServiceCode[0]);
                    ServiceDTO service = new ServiceDTO();
                    service.Name = availableServicesAndRates.ServiceName;
                    service.Id = ServiceId;
                    shippingOrderModel.shippingOrder.PackageShipmentDetail.Service = service;

                    string strServiceCode = "";
                    if (arrServiceCode != null && arrServiceCode.Length > 1)
                        strServiceCode = arrServiceCode[1];
                    ServiceTypeDTO serviceType = new ServiceTypeDTO();
                    serviceType.Name = availableServicesAndRates.ServiceTypeName;
                    serviceType.Code = strServiceCode;
                    shippingOrderModel.shippingOrder.PackageShipmentDetail.ServiceType = serviceType;

                    ListItemDTO collectionType = new ListItemDTO();
                    collectionType.Name = availableServicesAndRates.CollectionType.ToString();
                    collectionType.Value = availableServicesAndRates.CollectionType.ToString();
                    shippingOrderModel.shippingOrder.PackageShipmentDetail.CollectionType = collectionType;
                }              
                // The package code here holds only "#" followed by the quotation's package type
                // value, with no id before it, unlike the shipping-detail branch.
                if (quotationDTO.PackageType != null)
                {
                    PackageTypeDTO packageType = new PackageTypeDTO() { Name = quotationDTO.PackageType.Key, Code = "#" + quotationDTO.PackageType.Value };
                    shippingOrderModel.shippingOrder.PackageShipmentDetail.Package = packageType;
                }              
            }            

            // The quote detail is copied only when a rate is given; otherwise the order keeps its
            // existing quoteDetail.
            if (availableServicesAndRates != null) {
                shippingOrderModel.quoteDetail = availableServicesAndRates.QuoteDetail;
            }

            // Package and pallet rows are overwritten from the quotation in both branches; a null
            // quotation throws here even if earlier steps did not reach it.
            shippingOrderModel.shippingOrder.PackageShipmentDetail.PackageDetail = quotationDTO.PackageDetail;
            shippingOrderModel.shippingOrder.PackageShipmentDetail.PalletDetail = quotationDTO.PalletDetail;
            return shippingOrderModel;
        }

        /// <summary>
        /// Converts every package row in place to the culture's units: pounds and inches under the
        /// US culture, kilograms and centimetres otherwise. Each measure is parsed, converted from
        /// its current unit and written back as a string, and the unit field is updated, so a
        /// second call finds nothing to convert. Rows already in the target unit stay as they are,
        /// and a null object, QuoteVM or row list does nothing.
        /// </summary>
        public void ManagePackagingDetailsWeightAndDimentions(ref QuickQuoteInitialize quickQuoteInitialize)
        {
            if (quickQuoteInitialize != null && quickQuoteInitialize.QuoteVM != null && quickQuoteInitialize.QuoteVM.PackageDetail != null)
            {
                foreach (var packageDetail in quickQuoteInitialize.QuoteVM.PackageDetail) {
                    if (IsUnitedStatesOfAmericaCultureSet() && !packageDetail.WeightUnit.ToString().Equals(WeightUnits.Pound.ToString()))
                    {
                        // The weight is converted from the old unit before WeightUnit is
                        // overwritten; swapping these two lines would convert from the new unit
                        // instead.
                        packageDetail.Weight = ApplicationUtility.ConvertToPound(ApplicationUtility.ParserStringToDouble(packageDetail.Weight), packageDetail.WeightUnit).ToString();
                        packageDetail.WeightUnit = WeightUnits.Pound;
                    }
                    else if (!IsUnitedStatesOfAmericaCultureSet() && !packageDetail.WeightUnit.ToString().Equals(WeightUnits.Kg.ToString()))
                    {
                        packageDetail.Weight = ApplicationUtility.ConvertToKilogram(ApplicationUtility.ParserStringToDouble(packageDetail.Weight), packageDetail.WeightUnit).ToString();
                        packageDetail.WeightUnit = WeightUnits.Kg;
                    }

                    if (IsUnitedStatesOfAmericaCultureSet() && !packageDetail.DimensionUnit.ToString().Equals(DimensionUnits.Inch.ToString()))
                    {
                        // All three dimensions are converted from the old DimensionUnit, so the
                        // unit field is only changed after the last of them.
                        packageDetail.Length = ApplicationUtility.ConvertToInch(ApplicationUtility.ParserStringToDouble(packageDetail.Length), packageDetail.DimensionUnit).ToString();
                        packageDetail.Width = ApplicationUtility.ConvertToInch(ApplicationUtility.ParserStringToDouble(packageDetail.Width), packageDetail.DimensionUnit).ToString();
                        packageDetail.Height = ApplicationUtility.ConvertToInch(ApplicationUtility.ParserStringToDouble(packageDetail.Height), packageDetail.DimensionUnit).ToString();
                        packageDetail.DimensionUnit = DimensionUnits.Inch;
                    }
                    else if (!IsUnitedStatesOfAmericaCultureSet() && !packageDetail.DimensionUnit.ToString().Equals(DimensionUnits.Cm.ToString()))
                    {
                        packageDetail.Length = ApplicationUtility.ConvertToCentimeter(ApplicationUtility.ParserStringToDouble(packageDetail.Length), packageDetail.DimensionUnit).ToString();
                        packageDetail.Width = ApplicationUtility.ConvertToCentimeter(ApplicationUtility.ParserStringToDouble(packageDetail.Width), packageDetail.DimensionUnit).ToString();
                        packageDetail.Height = ApplicationUtility.ConvertToCentimeter(ApplicationUtility.ParserStringToDouble(packageDetail.Height), packageDetail.DimensionUnit).ToString();
                        packageDetail.DimensionUnit = DimensionUnits.Cm;
                    }
                }
            }
        }
    }
}
