// Stand-in for the phone's camera under ZXing.Net.Mobile: THE HOST'S HOOK. The device host sets ReadBarcode; the scanner calls it.
using System;

namespace ZXing.Mobile
{
    /// <summary>
    /// Not part of ZXing: the one place where the device host (stubs/Device, tests) plugs in its camera.
    /// ReadBarcode is called once per Scan(), on the caller's thread (the app's UI thread), so it must not block:
    /// it returns the text the camera reads now, or null when there is nothing to read (the scan is then cancelled).
    /// </summary>
    public static class CameraStandIn
    {
        public static Func<string> ReadBarcode { get; set; }
    }
}
