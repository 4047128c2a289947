/*
 * Shows a document in a dialog's web view. A value starting with "http" in any letter case, which
 * also covers "https", is loaded as a URL; anything else is shown as HTML.
 */
using Android.OS;
using Android.Views;
using Android.Webkit;

namespace ZalmeRex.Droid.Source.Views.Fragments.DialogFragments
{
    /// <summary>
    /// Shows a document, given as a URL or as HTML, in a web view on top of the screen
    /// </summary>
    public class DocumentWebViewDialogFragment : Android.Support.V4.App.DialogFragment
    {
        private string _urlOrHtml;

        public static DocumentWebViewDialogFragment NewInstance(string urlOrHtml)
        {
            return new DocumentWebViewDialogFragment { _urlOrHtml = urlOrHtml };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.document_webview_dialog, container, false);
            WebView webView = view.FindViewById<WebView>(Resource.Id.documentWebView);
            webView.Settings.JavaScriptEnabled = true;
            if (_urlOrHtml != null && _urlOrHtml.StartsWith("http", System.StringComparison.OrdinalIgnoreCase))
            {
                webView.LoadUrl(_urlOrHtml);
            }
            else
            {
                // No base URL or history URL is given. A null value loads an empty page.
                webView.LoadDataWithBaseURL(null, _urlOrHtml ?? "", "text/html", "utf-8", null);
            }
            return view;
        }
    }
}
