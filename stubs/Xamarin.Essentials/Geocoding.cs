// Stand-in for Xamarin.Essentials.Geocoding: asks the ZalmeRex server stand-in (ZALMEREX_SERVER_URL) to turn an address into locations.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Geocoding
    {
        internal const string ServerVariable = "ZALMEREX_SERVER_URL";
        internal const string DefaultServer = "http://127.0.0.1:5080";

        private static readonly HttpClient Http = new HttpClient();
        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

        /// <summary>
        /// GET {server}/Geocoding/GetLocations?address=... answering [{"Latitude":..,"Longitude":..}, ...].
        /// An address the server does not know gives an empty list; a failed call throws.
        /// </summary>
        public static async Task<IEnumerable<Location>> GetLocationsAsync(string address)
        {
            if (address == null)
                throw new ArgumentNullException(nameof(address));

            var server = Environment.GetEnvironmentVariable(ServerVariable);
            if (string.IsNullOrWhiteSpace(server))
                server = DefaultServer;
            var url = server.TrimEnd('/') + "/Geocoding/GetLocations?address=" + Uri.EscapeDataString(address);

            using (var response = await Http.GetAsync(url).ConfigureAwait(false))
            {
                response.EnsureSuccessStatusCode();
                var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                var locations = JsonSerializer.Deserialize<List<Location>>(json, JsonOptions);
                return locations ?? new List<Location>();
            }
        }
    }
}
