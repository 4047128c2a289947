// Stand-in for ZXing.Net.Mobile's MobileBarcodeScanner: Scan() returns what CameraStandIn.ReadBarcode reads, or null (cancelled).
using System.Threading.Tasks;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner
    {
        public MobileBarcodeScanner()
        {
        }

        /// <summary>The barcode the camera read, or null when the scan was cancelled (nothing to read).</summary>
        public Task<Result> Scan()
        {
            var read = CameraStandIn.ReadBarcode;
            var text = read?.Invoke();
            return Task.FromResult(text == null ? null : new Result(text));
        }
    }
}
