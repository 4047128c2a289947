using System.Threading.Tasks;
using ZalmeRex.Data.Network;
using Xamarin.Essentials;

namespace ZalmeRex.Network
{
    public interface INetwork
    {
        IZalmeRexAPI GetZalmeRexRefitAPIInstance(string baseURL);

        Task<Location> GetCoordinatesFromLocationAddress(string address);

        /// <summary>
        /// API used to upload a file in server
        /// </summary>
        /// <param name="authToken">Pass null for no authorization header</param>
        /// <param name="fileBytes">Byte[] of that file</param>
        /// <param name="fileName">Name of the file with extension</param>
        Task<string> UploadFile(string url, string authToken, byte[] fileBytes, string fileName);
        /// <summary>
        /// API used to download a file from url
        /// </summary>
        Task<byte[]> DownloadFile(string url);
    }
}
