/*
 * Decides which URLs stay in the WebView and which go to outside apps. It also exposes back
 * navigation and history clearing to shared code through WebPage callbacks. The WebView is
 * remembered from a finished page, so GoBack and ClearHistory do nothing before the first page
 * loads. Approved hosts load in place, except PDF links, and anything else is launched externally.
 */
using System;
using System.Linq;
using Android.Webkit;
using Torrilor.Customization;
using Java.Lang;
using Xamarin.Essentials;

namespace Torrilor.Droid.Render
{
	public class MyWebViewClient : WebViewClient
	{
        WebView _WebView;

        public MyWebViewClient()
        {
            // These are static, so they reach whichever client was constructed last.
            WebPage.GoBackCallback = GoBack;
            WebPage.ClearHistoryCallback = ClearHistory;
        }
        /// <summary>
        /// Returns whether a back step happened, letting a caller fall back to its own back
        /// handling on false.
        /// </summary>
        protected bool GoBack()
        {
            if (_WebView == null)
                return false;

            bool result = _WebView.CanGoBack();
            if (result)
                _WebView.GoBack();
            
            return result;       
        }
        protected void ClearHistory()
        {
            _WebView?.ClearHistory();
        }
        public override void OnPageFinished(WebView view, string url)
        {
            this._WebView = view;

            Torrilor.WebPage.Instance?.OnPageFinished(view.Url);
        }
        [System.Obsolete]
        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            var uri = new Uri(url);
            return HandleUrl(uri, view);
        }
        public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            var uri = new Uri(request.Url.ToString());

            // A logout URL ends the session and navigates to start, yet the URL itself still
            // passes through HandleUrl.
            if (uri.ToString().Contains(UrlConfiguration.TRANINGSPROGRAM_LOGOUT) || uri.ToString().Contains(UrlConfiguration.TRANINGSPROGRAM_TEST_LOGOUT))
            {
                Torrilor.SessionSingleton.Instance.Logout();
                Torrilor.AppNavigation.GoToStart(Xamarin.Forms.Application.Current.MainPage.Navigation);
            }

            return HandleUrl(uri, view);
        }

        bool HandleUrl(Uri uri, WebView view)
        {
            var host = uri.Host;

            if (UrlConfiguration.approvedDomains.Any(s => host == s || host.EndsWith("." + s)))
            {
                if (uri.OriginalString.ToLower().EndsWith(".pdf"))
                {
                    // Om det är en PDF, så ska den öppnas i en app i telefonen.
                    try {
                        Launcher.OpenAsync(uri);
                    } catch { }
                    // True stops the WebView from loading the URL itself.
                    return true;
                }
                return false;
            }
            // Länken ska öppnas i ett annat program, t.ex. en PDF-läsare
            try {
                Launcher.OpenAsync(uri);
            } catch { }
            return true;
        }
    }
}
