/*
 * Serves as the app's single IData object by joining the preference store it inherits with a
 * network object it creates for itself. Settings and the auth token come from the base class. API
 * instances, geocoding and file transfers are handed straight to that network object. It also
 * carries the event that view models raise when the server rejects the auth token.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using ZalmeRex.Data.Network;
using ZalmeRex.Data.SharedPreferences;
using ZalmeRex.Network;

namespace ZalmeRex.Data
{
    /// <summary>
    /// The app's data: its preferences, and the network through ZalmeRexNetworkImplementation
    /// </summary>
    public class ZalmeRexDataImplementation : ZalmeRexPrefImplementation, IData
    {
        /// <summary>
        /// Created with this object, so each data instance has its own network object.
        /// </summary>
        private readonly INetwork _network = new ZalmeRexNetworkImplementation();

        public event EventHandler<string> AuthenticationFailed;

        public void RegisterAuthenticationFailedEvent(EventHandler<string> authenticationFailed)
        {
            AuthenticationFailed += authenticationFailed;
        }

        /// <summary>
        /// Raises the event with this object as sender; does nothing when no handler is registered.
        /// </summary>
        public void OnAuthenticationFailed(string message)
        {
            AuthenticationFailed?.Invoke(this, message);
        }

        public IZalmeRexAPI GetZalmeRexRefitAPIInstance(string baseURL) => _network.GetZalmeRexRefitAPIInstance(baseURL);

        public Task<Location> GetCoordinatesFromLocationAddress(string address) => _network.GetCoordinatesFromLocationAddress(address);

        public Task<string> UploadFile(string url, string authToken, byte[] fileBytes, string fileName) => _network.UploadFile(url, authToken, fileBytes, fileName);

        public Task<byte[]> DownloadFile(string url) => _network.DownloadFile(url);
    }
}
