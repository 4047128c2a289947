/*
 * Makes the app's HTTP traffic. It builds Refit clients for the server's API at a given base URL,
 * geocodes addresses through Xamarin.Essentials, and posts or fetches raw files through one
 * HttpClient shared by every instance.
 */
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Refit;
using Xamarin.Essentials;
using ZalmeRex.Data.Network;

namespace ZalmeRex.Network
{
    /// <summary>
    /// Reaches the ZalmeRex servers over HTTP: the Refit API, file upload and download, geocoding
    /// </summary>
    public class ZalmeRexNetworkImplementation : INetwork
    {
        private static readonly HttpClient _httpClient = new HttpClient();

        public IZalmeRexAPI GetZalmeRexRefitAPIInstance(string baseURL)
        {
            // Each call makes a new HttpClient bound to the base URL, with Newtonsoft.Json for
            // request and response bodies.
            return RestService.For<IZalmeRexAPI>(new HttpClient { BaseAddress = new System.Uri(baseURL) }, new RefitSettings(new NewtonsoftJsonContentSerializer()));
        }

        public async Task<Location> GetCoordinatesFromLocationAddress(string address)
        {
            // Null when the geocoder returns no list or an empty one.
            return (await Geocoding.GetLocationsAsync(address))?.FirstOrDefault();
        }

        public async Task<string> UploadFile(string url, string authToken, byte[] fileBytes, string fileName)
        {
            using (var content = new MultipartFormDataContent())
            using (var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = content })
            {
                content.Add(new ByteArrayContent(fileBytes), "file", fileName);
                // Without a token, the request goes out with no Authorization header; a token is
                // sent exactly as stored, with no scheme prefix added.
                if (authToken != null)
                {
                    request.Headers.TryAddWithoutValidation("Authorization", authToken);
                }
                using (var response = await _httpClient.SendAsync(request))
                {
                    // The body is returned as text whatever the response's status code is.
                    return await response.Content.ReadAsStringAsync();
                }
            }
        }

        public Task<byte[]> DownloadFile(string url)
        {
            // GetByteArrayAsync throws HttpRequestException on a non-success status, so failures
            // reach callers as exceptions, not as empty arrays.
            return _httpClient.GetByteArrayAsync(url);
        }
    }
}
