using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZalmeRex.Data;
using ZalmeRex.Model.DBTables;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Resources;
using ZalmeRex.SharedUtilities;
using GarroLix.Invoice;
using Xamarin.Essentials;
using ZalmeRex.Model.Utility;
using System;
using static ZalmeRex.ViewModels.MyShipmentsViewModel;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Enums;

namespace ZalmeRex.ViewModels
{
    public class InvoiceViewModel : BaseViewModel
    {
        IData _data;
        public InvoiceViewModel(IData data) : base(data)
        {
            _data = data;
        }

        public async Task<ResponseDTO<List<ExportedCustomerInvoice>>> BindInvoiceReportApiCall(string invoiceNumber, bool includeDate, string fromDate, string toDate, string status, CancellationToken token)
        {
            var response = new ResponseDTO<List<ExportedCustomerInvoice>>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                var authToken = await GetAuthTokenFromPreference();

                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).BindInvoiceReportApiCall(invoiceNumber, includeDate, fromDate, toDate, status, authToken, token);
                if (response != null && (response.Data != null))
                {
                    return response;
                }
                else if (response != null)
                {
                    response.Status = Model.Enums.ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallBindInvoiceReportNoDataMsg;
                }
            }
            catch (Exception exp)
            {
                response = HandleError(exp, ZalmeRexStringResource.ApiCallBindInvoiceReportErrorMsg, response);
            }

            return response;
        }

        public async Task<ResponseDTO<InvoiceLoadInitialDataResDTO>> LoadInitialDataApiCall(InvoicePaymentRequest invoicePaymentRequest, CancellationToken token)
        {
            var response = new ResponseDTO<InvoiceLoadInitialDataResDTO>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                var authToken = await GetAuthTokenFromPreference();

                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).LoadInitialDataApiCall(invoicePaymentRequest, authToken, token);
                if (response != null && (response.Data != null))
                {
                    return response;
                }
                else if (response != null)
                {
                    response.Status = Model.Enums.ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallLoadInitialDataErrorMsg;
                }
            }
            catch (Exception exp)
            {
                response = HandleError(exp, ZalmeRexStringResource.ApiCallLoadInitialDataErrorMsg, response);
            }

            return response;
        }

        public async Task<ResponseDTO<BindShipmentReportResDTO>> BindShipmentReportApiCall(string exportedInvoiceId, CancellationToken token)
        {
            var response = new ResponseDTO<BindShipmentReportResDTO>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                var authToken = await GetAuthTokenFromPreference();

                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).BindShipmentReportApiCall(exportedInvoiceId, authToken, token);
                if (response != null && (response.Data != null))
                {
                    return response;
                }
                else if (response != null)
                {
                    response.Status = Model.Enums.ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallBindShipmentReportNoDataMsg;
                }
            }
            catch (Exception exp)
            {
                response = HandleError(exp, ZalmeRexStringResource.ApiCallBindShipmentReportErrorMsg, response);
            }

            return response;
        }

        public async Task<ResponseDTO<string>> DownloadInvoiceApiCall(DateTime? date, string invoiceNumber, int invoiceFormat, CancellationToken token)
        {
            var response = new ResponseDTO<string>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                var authToken = await GetAuthTokenFromPreference();

                var d = date.HasValue ? ApplicationUtility.GetDateTime(date.Value, "dd-MM-yyyy") : "";
                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).DownloadInvoiceApiCall(d, invoiceNumber, invoiceFormat, authToken, token);
                if (response != null && (response.Data != null))
                {
                    return response;
                }
                else if (response != null)
                {
                    response.Status = Model.Enums.ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallDownloadInvoiceReportNoDataMsg;
                }
            }
            catch (Exception exp)
            {
                response = HandleError(exp, ZalmeRexStringResource.ApiCallDownloadInvoiceReportErrorMsg, response);
            }

            return response;
        }

        public List<InvoiceItem> InitInvoiceItems(List<ExportedCustomerInvoice> exportedCustomerInvoices)
        {
            if (exportedCustomerInvoices == null || (exportedCustomerInvoices != null && exportedCustomerInvoices.Count == 0))
            {
                return new List<InvoiceItem>();
            }

            List<List<ExportedCustomerInvoice>> sortedExportedCustomerInvoice = (from u in exportedCustomerInvoices.Where(u => u.invoice_date.HasValue)
                                                                                 group u by new
                                                                                 {
                                                                                     u.invoice_date.Value.Month,
                                                                                     u.invoice_date.Value.Year
                                                                                 } into grp
                                                                                 select grp.ToList()).ToList();
            var items = new List<InvoiceItem>();
            for (int i = 0; i < sortedExportedCustomerInvoice.Count(); i++)
            {
                if (sortedExportedCustomerInvoice[i].Count > 0)
                {
                    var orderGroupHeader = new InvoiceGroupItem();

                    var invoiceDate = sortedExportedCustomerInvoice[i][0].invoice_date;
                    var monthStr = invoiceDate.HasValue ? ApplicationUtility.GetDateTime(invoiceDate.Value.Date, "MMM yyyy") : "N/A";
                    orderGroupHeader.ItemGroupName = monthStr;
                    items.Add(orderGroupHeader);

                    for (int j = 0; j < sortedExportedCustomerInvoice[i].Count(); j++)
                    {
                        var invoiceGeneralItem = new InvoiceGeneralItem();
                        invoiceGeneralItem.ExportedCustomerInvoice = sortedExportedCustomerInvoice[i][j];
                        items.Add(invoiceGeneralItem);
                    }
                }
            }

            return items;
        }

        public bool ShouldAllowInvoiceQuery(ExportedCustomerInvoice exportedCustomerInvoice, InvoiceTrackingDetails invoiceTrackingDetails, InvoiceLoadInitialDataResDTO invoiceLoadInitialDataResDTO, out string validationMsg)
        {
            if (exportedCustomerInvoice == null || invoiceTrackingDetails == null)
            {
                validationMsg = "";
                return false;
            }

            // Acceptable time to have the invoice tracking information: (the day of invoice date + extended query time days) + 14 days
            // Example: invoice_date (July 2) + 14 days + extended query time (0 days) 
            //          The information is available until July 16.
            if (invoiceTrackingDetails.TrackingId > 0)
            {
                var invoiceDateTimestamp = exportedCustomerInvoice.invoice_date.HasValue ? exportedCustomerInvoice.invoice_date.Value : ApplicationUtility.GetCurrentDateTimeOfUnspecifiedKind();
                var currentTimestamp = invoiceTrackingDetails.CurrentDate;
                var timeInMSToOneDay = (1000 * 60 * 60 * 24);
                var diffTimestamp = currentTimestamp.Ticks / 10000 - invoiceDateTimestamp.Ticks / 10000;
                var extendedQueryTimeInDays = invoiceLoadInitialDataResDTO?.InvoicePaymentResponse?.ExtendedQueryTime ?? 0;

                if ((diffTimestamp / timeInMSToOneDay) < (extendedQueryTimeInDays + 14))
                {
                    validationMsg = "";
                    return true;
                }
                else
                {
                    validationMsg = ZalmeRexStringResource.InvoiceQueryTimeValidationMsg;
                    return false;
                }
            }
            else
            {
                validationMsg = "";
                return false;
            }
        }

        public bool ShouldAllowSelectInvoiceForPayment(ExportedCustomerInvoice exportedCustomerInvoice)
        {
            return exportedCustomerInvoice != null ? !exportedCustomerInvoice.settlement_date.HasValue : false;
        }

        public bool ShouldShowPayBtn(List<InvoiceItem> invoiceItems)
        {
            if (invoiceItems == null)
            {
                return false;
            }

            var unpaidInvoiceItems = invoiceItems.Where(i => i.GetInvoiceItemType() == (int)GroupItemTypeEnum.General && !((InvoiceGeneralItem)i).ExportedCustomerInvoice.settlement_date.HasValue).ToList();
            return unpaidInvoiceItems == null || (unpaidInvoiceItems != null && unpaidInvoiceItems.Count() <= 0) ? false : true;
        }

        public bool ShouldShowPayButtonBasedOnLocalisationCurrentCountry()
        {
            if (GetCultureCodeFromPreference() == "en-GB" || GetCultureCodeFromPreference() == "en-US")
            {
                return true;
            }

            return false;
        }
    }
}
