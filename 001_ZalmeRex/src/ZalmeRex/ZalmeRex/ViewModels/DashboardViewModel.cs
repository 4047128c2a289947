/*
 * Fetches dashboard graph data and updates a tracking history status through the API instance that
 * IData hands out, and shapes graph data for the view. Both API methods check connectivity first,
 * read the auth token from preferences and call the API at GetApiBaseURL. Any exception they meet
 * becomes a response built by the base class's HandleError. The other methods are synchronous
 * helpers: a request builder, a filter over graph items and a fixed color list.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using ZalmeRex.Model.NetworkModels;
using ZalmeRex.Data;
using ZalmeRex.Model.Common;
using ZalmeRex.Resources;
using Xamarin.Essentials;
using ZalmeRex.SharedUtilities;
using ZalmeRex.Model.Enums;
using System.Collections.Generic;
using System;

namespace ZalmeRex.ViewModels
{
    public class DashboardViewModel : BaseViewModel
    {
        /// <summary>
        /// Data layer from the constructor, also passed to the base; both API methods get their API
        /// instance from it.
        /// </summary>
        IData _data;
        public DashboardViewModel(IData data) : base(data)
        {
            _data = data;
        }

        public async Task<ResponseDTO<DashboardGraphs>> GetGraphDataApiCall(CancellationToken token)
        {
            var response = new ResponseDTO<DashboardGraphs>();
            try
            {
                // Offline, no request is sent, and the response comes from
                // PrepareNoInternetAvailableResponse.
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                var authToken = await GetAuthTokenFromPreference();

                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).GetGraphDataApiCall(authToken, token);
                // Graph data is passed through as sent. Null data is marked NoData with the graph
                // no-data message, and a null answer from the API is returned as null.
                if (response != null && response.Data != null)
                {
                    return response;
                }
                else if (response != null)
                {
                    response.Status = ResponseStatusEnum.NoData;
                    response.Message = ZalmeRexStringResource.ApiCallGetGraphDataNoDataMsg;
                }
            }
            catch (Exception exp)
            {
                // Any exception is caught, and the caller gets whatever HandleError builds from
                // it.
                response = HandleError(exp, ZalmeRexStringResource.ApiCallGetGraphDataErrorMsg, response);
            }

            return response;
        }

        public TrackingHistoryStatus CreateUpdateTrackingStatusApiCallRequest(int trackingId, bool status)
        {
            return new TrackingHistoryStatus()
            {
                TrackingId = trackingId,
                Status = status
            };
        }

        public async Task<ResponseDTO<bool>> UpdateTrackingHistoryStatusApiCall(TrackingHistoryStatus trackingHistoryStatus, CancellationToken token)
        {
            var response = new ResponseDTO<bool>();
            try
            {
                if (!ApplicationUtility.IsNetworkConnectivityAvailable())
                {
                    return PrepareNoInternetAvailableResponse(response);
                }

                var authToken = await GetAuthTokenFromPreference();

                response = await _data.GetZalmeRexRefitAPIInstance(GetApiBaseURL()).UpdateTrackingHistoryStatusApiCall(trackingHistoryStatus, authToken, token);
                // Only an answer with Data true returns here. A false answer falls through and is
                // returned unchanged, with no NoData marking.
                if (response != null && response.Data == true)
                {
                    return response;
                }
            }
            catch (Exception exp)
            {
                response = HandleError(exp, ZalmeRexStringResource.ApiCallUpdateTrackingHistoryStatusErrorMsg, response);
            }

            return response;
        }

        public List<GraphMaker> GetShipmentsByServiceType(GraphMaker serviceTypeInfoItem, List<GraphMaker> ShipmentsByServiceTypeList)
        {
            // Items match when their provider, upper-cased, ends with the given provider in
            // parentheses: "abc" gives "(ABC)", which matches "Express (abc)" but not plain "abc".
            // Neither provider is null-checked.
            var serviceTypeCompareStr = "(" + serviceTypeInfoItem.ServiceProvider.ToUpper() + ")";
            return ShipmentsByServiceTypeList.Where(s => s.ServiceProvider.ToUpper().EndsWith(serviceTypeCompareStr)).ToList();
        }

        public List<string> GetBarChartColors()
        {
            // Seven fixed hex colors, in a new list on each call.
            return new List<string>()
            {
                "#F2C819",
                "#391F0C",
                "#F85C08",
                "#DB2912",
                "#5111AC",
                "#2556DB",
                "#E3BB14"
            };
        }
    }
}
