// Android stand-in: Android.Webkit: WebView.LoadUrl does a real GET, reporting redirects to ShouldOverrideUrlLoading and the end to OnPageFinished.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.Content;
using Android.StandIn;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Webkit
{
    public abstract class WebSettings : Java.Lang.Object
    {
        public abstract bool JavaScriptEnabled { get; set; }
        public abstract bool LoadWithOverviewMode { get; set; }
        public abstract bool UseWideViewPort { get; set; }
        public abstract string UserAgentString { get; set; }
        public abstract bool DomStorageEnabled { get; set; }
        public abstract bool BuiltInZoomControls { get; set; }
        public abstract bool DisplayZoomControls { get; set; }
        public abstract bool AllowFileAccess { get; set; }
        public abstract bool JavaScriptCanOpenWindowsAutomatically { get; set; }
        public abstract bool LoadsImagesAutomatically { get; set; }
        public abstract void SetSupportZoom(bool support);
    }

    internal sealed class StandInWebSettings : WebSettings
    {
        public override bool JavaScriptEnabled { get; set; }
        public override bool LoadWithOverviewMode { get; set; }
        public override bool UseWideViewPort { get; set; }
        public override string UserAgentString { get; set; } = "Mozilla/5.0 (Linux; Android 9; ZalmeRex Device) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/56.0 Mobile Safari/537.36";
        public override bool DomStorageEnabled { get; set; }
        public override bool BuiltInZoomControls { get; set; }
        public override bool DisplayZoomControls { get; set; }
        public override bool AllowFileAccess { get; set; }
        public override bool JavaScriptCanOpenWindowsAutomatically { get; set; }
        public override bool LoadsImagesAutomatically { get; set; } = true;
        public override void SetSupportZoom(bool support) { }
    }

    public interface IValueCallback : Android.Runtime.IJavaObject
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    public class WebView : FrameLayout
    {
        private static readonly CookieContainer Cookies = new CookieContainer();
        private static readonly HttpClient Http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = Cookies, UseCookies = true })
        {
            Timeout = TimeSpan.FromSeconds(60)
        };

        private readonly StandInWebSettings _settings = new StandInWebSettings();
        private WebViewClient _client = new WebViewClient();
        private int _loadVersion;

        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public WebView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public WebSettings Settings => _settings;
        public string Url { get; private set; }
        public string OriginalUrl { get; private set; }
        public string Title { get; private set; }
        public int Progress { get; private set; }
        /// <summary>The text of the loaded page (tags removed), for the screen.</summary>
        internal string PageText { get; private set; }
        internal string Error { get; private set; }
        public WebViewClient WebViewClient => _client;
        public WebChromeClient WebChromeClient { get; private set; }

        public void SetWebViewClient(WebViewClient client) => _client = client ?? new WebViewClient();
        public void SetWebChromeClient(WebChromeClient client) => WebChromeClient = client;
        public void ClearCache(bool includeDiskFiles) { }
        public void ClearHistory() { }
        public void ClearFormData() { }
        public void StopLoading() => _loadVersion++;
        public void Reload() { if (Url != null) LoadUrl(Url); }
        /// <summary>
        /// No history is kept: CanGoBack is always false and GoBack does nothing.
        /// </summary>
        public bool CanGoBack() => false;
        public void GoBack() { }
        /// <summary>
        /// The object is never exposed to page scripts.
        /// </summary>
        public void AddJavascriptInterface(Java.Lang.Object @object, string name) { }
        /// <summary>
        /// No script runs; the callback gets null instead of the script's result.
        /// </summary>
        public void EvaluateJavascript(string script, IValueCallback resultCallback) => MainThread.Current.Post(() => resultCallback?.OnReceiveValue(null));
        public void Destroy() => _loadVersion++;
        public void OnPause() { }
        public void OnResume() { }

        /// <summary>
        /// The extra headers are ignored.
        /// </summary>
        public void LoadUrl(string url, IDictionary<string, string> additionalHttpHeaders) => LoadUrl(url);

        /// <summary>Shows the given HTML (no network): OnPageFinished follows on the main thread.</summary>
        public void LoadData(string data, string mimeType, string encoding) => LoadDataWithBaseURL(null, data, mimeType, encoding, null);

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            var version = ++_loadVersion;
            var url = baseUrl ?? "about:blank";
            Url = url;
            OriginalUrl = url;
            Title = null;
            Error = null;
            Progress = 0;
            var client = _client;
            MainThread.Current.Post(() =>
            {
                if (version != _loadVersion) return;
                client.OnPageStarted(this, url, null);
                Finish(version, url, data ?? "", null);
            });
        }

        /// <summary>
        /// Loads the page: a GET without following redirects by itself; each redirect goes to ShouldOverrideUrlLoading
        /// (true stops this load), and OnPageFinished is called on the main thread at the end (also after an error).
        /// </summary>
        public void LoadUrl(string url)
        {
            var version = ++_loadVersion;
            Url = url;
            OriginalUrl = url;
            Title = null;
            PageText = null;
            Error = null;
            Progress = 0;
            var client = _client;
            MainThread.Current.Post(() => { if (version == _loadVersion) client.OnPageStarted(this, url, null); });
            // A URL that is not http or https (for example file: or an asset path) loads nothing
            // and finishes without an error, where the real WebView would load it.
            if (!(url ?? "").StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !(url ?? "").StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                MainThread.Current.Post(() => Finish(version, url, null, null));
                return;
            }
            var work = MainThread.Current.TrackBackgroundWork();
            var userAgent = _settings.UserAgentString;
            Task.Run(async () =>
            {
                try
                {
                    var current = url;
                    for (var hop = 0; hop < 20; hop++)
                    {
                        HttpResponseMessage response;
                        try
                        {
                            using var request = new HttpRequestMessage(HttpMethod.Get, current);
                            if (!string.IsNullOrEmpty(userAgent)) request.Headers.TryAddWithoutValidation("User-Agent", userAgent);
                            response = await Http.SendAsync(request).ConfigureAwait(false);
                        }
                        catch (Exception e)
                        {
                            var failed = current;
                            MainThread.Current.Post(() => Finish(version, failed, null, e.Message));
                            return;
                        }
                        using (response)
                        {
                            var status = (int)response.StatusCode;
                            if (status >= 300 && status < 400 && response.Headers.Location != null)
                            {
                                var location = response.Headers.Location;
                                var next = location.IsAbsoluteUri ? location.OriginalString : new Uri(new Uri(current), location).ToString();
                                var overridden = MainThread.Current.Invoke(() => version != _loadVersion || client.ShouldOverrideUrlLoading(this, next));
                                if (overridden) return;
                                current = next;
                                MainThread.Current.Invoke(() => { if (version == _loadVersion) Url = next; });
                                continue;
                            }
                            var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                            var final = current;
                            var error = response.IsSuccessStatusCode ? null : "HTTP " + status;
                            MainThread.Current.Post(() => Finish(version, final, body, error));
                            return;
                        }
                    }
                    var last = current;
                    MainThread.Current.Post(() => Finish(version, last, null, "too many redirects"));
                }
                finally
                {
                    work.Dispose();
                }
            });
        }

        private void Finish(int version, string url, string body, string error)
        {
            if (version != _loadVersion) return;
            Url = url;
            Progress = 100;
            Error = error;
            if (body != null)
            {
                var title = Regex.Match(body, "<title[^>]*>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                Title = title.Success ? WebUtility.HtmlDecode(title.Groups[1].Value.Trim()) : null;
                var text = Regex.Replace(body, "<(script|style|head)[^>]*>.*?</\\1>", " ", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                text = Regex.Replace(text, "<[^>]+>", " ");
                PageText = Regex.Replace(WebUtility.HtmlDecode(text), "\\s+", " ").Trim();
            }
            if (error != null)
            {
                AndroidDevice.Log("WebView", "error loading " + url + ": " + error);
                // Any failure, an HTTP error status included, is reported here as
                // ClientError.Unknown. The real WebView gives specific codes and reports HTTP
                // status errors through a separate callback.
                _client.OnReceivedError(this, ClientError.Unknown, error, url);
            }
            // Progress is only reported once, as 100, and OnReceivedTitle is never called even
            // when a title was found.
            WebChromeClient?.OnProgressChanged(this, 100);
            _client.OnPageFinished(this, url);
        }
    }

    public enum ClientError { Unknown = -1, HostLookup = -2, Connect = -6, Timeout = -8, Redirect = -9, BadUrl = -12 }

    public interface IWebResourceRequest : Android.Runtime.IJavaObject
    {
        Android.Net.Uri Url { get; }
        string Method { get; }
        bool IsForMainFrame { get; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public WebViewClient() { }

        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => ShouldOverrideUrlLoading(view, request?.Url?.ToString());
        public virtual void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
        public virtual void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl) { }
        /// <summary>
        /// Never called by this WebView.
        /// </summary>
        public virtual void OnLoadResource(WebView view, string url) { }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual void OnProgressChanged(WebView view, int newProgress) { }
        public virtual void OnReceivedTitle(WebView view, string title) { }
    }

    public sealed class CookieManager : Java.Lang.Object
    {
        private static readonly CookieManager Single = new CookieManager();
        public static CookieManager Instance => Single;
        public void SetAcceptCookie(bool accept) { }
        public void RemoveAllCookie() { }
        /// <summary>
        /// Nothing is removed, but the callback still gets true; cookies live in WebView's own
        /// container, which this manager never touches.
        /// </summary>
        public void RemoveAllCookies(IValueCallback callback) => callback?.OnReceiveValue(Java.Lang.Object.Box(true));
        public void RemoveSessionCookie() { }
        public void Flush() { }
    }

    public class MimeTypeMap : Java.Lang.Object
    {
        private static readonly MimeTypeMap Single = new MimeTypeMap();
        /// <summary>
        /// Only the extensions listed here are known; any other extension gives null, unlike the
        /// real map, which knows many more types.
        /// </summary>
        private static readonly Dictionary<string, string> Types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["jpg"] = "image/jpeg", ["jpeg"] = "image/jpeg", ["png"] = "image/png", ["gif"] = "image/gif", ["bmp"] = "image/bmp",
            ["webp"] = "image/webp", ["pdf"] = "application/pdf", ["doc"] = "application/msword",
            ["docx"] = "application/vnd.openxmlformats-officedocument.wordprocessingml.document", ["xls"] = "application/vnd.ms-excel",
            ["xlsx"] = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", ["txt"] = "text/plain", ["csv"] = "text/csv",
            ["html"] = "text/html", ["htm"] = "text/html", ["json"] = "application/json", ["zip"] = "application/zip", ["mp4"] = "video/mp4",
        };

        public static MimeTypeMap Singleton => Single;

        internal static string MimeTypeOfExtension(string extension) => extension != null && Types.TryGetValue(extension, out var t) ? t : null;

        public string GetMimeTypeFromExtension(string extension) => MimeTypeOfExtension(extension);
        public string GetExtensionFromMimeType(string mimeType) { foreach (var kv in Types) if (kv.Value == mimeType) return kv.Key; return null; }
        public bool HasExtension(string extension) => extension != null && Types.ContainsKey(extension);

        public static string GetFileExtensionFromUrl(string url)
        {
            if (string.IsNullOrEmpty(url)) return "";
            var end = url.IndexOfAny(new[] { '?', '#' });
            if (end >= 0) url = url.Substring(0, end);
            var name = url.Substring(url.LastIndexOf('/') + 1);
            var dot = name.LastIndexOf('.');
            return dot >= 0 ? name.Substring(dot + 1) : "";
        }
    }
}
