/*
 * Android renderer for the Xamarin.Forms WebView, registered by the assembly attribute. It
 * switches off caching and wires in the app's own client, chrome client and download listener.
 * Settings are applied when a new element is attached, and the user agent gains an app and OS
 * version suffix.
 */
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(WebView), typeof(Torrilor.Droid.Render.WebViewRender))]

namespace Torrilor.Droid.Render
{
    public class WebViewRender : WebViewRenderer
    {
        public WebViewRender(Context context) : base(context)
        {
            AutoPackage = false;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            if (Control == null)
                return;

            // Cache is cleared and disabled on every element change, so pages are fetched from the
            // network.
            Control.ClearCache(true);
            Control.Settings.SetAppCacheEnabled(false);
            Control.Settings.CacheMode = Android.Webkit.CacheModes.NoCache;

            // Setup runs only when an element is attached, not when one is removed.
            if (Control != null && e.NewElement != null)
            {
                SetupControlSettings();
            }
        }

        void SetupControlSettings()
        {   
            // Make pop-up windows work
            Control.Settings.SetSupportMultipleWindows(true);
            // With multiple-window support on, window.open reaches
            // MyWebChromeClient.OnCreateWindow.
            Control.Settings.JavaScriptCanOpenWindowsAutomatically = true;
            Control.Settings.BuiltInZoomControls = true;
            Control.Settings.SetSupportZoom(true);

            // Sätter upp Android-specifika inställningar för WebView: WebViewClient, javascript, webbläsarfunktioner
            Control.SetWebViewClient(new MyWebViewClient());
            Control.Settings.JavaScriptEnabled = true;
            Control.Settings.SetGeolocationEnabled(true);
            Control.SetWebChromeClient(new MyWebChromeClient());
            Control.SetDownloadListener(new MyDownloadListener());

            // Append custom user agent, lägger till defaultvärde för att skilja appens webview från vår Android WebView
            Context context = global::Android.App.Application.Context;
            string versionName = context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
            // The leading space separates the suffix from the default agent; app version 2.1 on OS
            // 11 ends in _2.1_Android_11.
            var customUserAgent = " evmenix-appen_" + versionName + "_" + "Android_" + Xamarin.Essentials.DeviceInfo.Version?.ToString() ;
            Control.Settings.UserAgentString += customUserAgent;

            // A minimum of 0 means small text is never enlarged.
            Control.Settings.MinimumFontSize = 0;

            // Wide viewport is set only on releases before Lollipop.
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
                Control.Settings.UseWideViewPort = true;

            
        }
    }
}
