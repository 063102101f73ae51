/*
 * Connects WebView browser-chrome events to the app: file uploads, geolocation prompts, page
 * titles and new-window requests. A file chooser request stores the page's callback on this
 * instance and on MainActivity, then launches a system chooser through MainActivity.
 * OnActivityResult returns the picked result to the page and clears both references. Geolocation
 * prompts are answered at once unless a runtime request is needed, in which case the callback is
 * parked on MainActivity. Links that would open a new window are sent to an external app instead.
 */
using System;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Webkit;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Torrilor;
using Torrilor.Droid;
using Torrilor.Droid.Render;
using Java.Lang;
using Message = Android.OS.Message;

namespace Torrilor.Droid.Render
{
    public class MyWebChromeClient : WebChromeClient
    {
        readonly MainActivity mainActivity;
        /// <summary>
        /// Used for both the permission request and the chooser launch; OnActivityResult matches on
        /// it.
        /// </summary>
        readonly int FILECHOOSER_RESULTCODE = 1;

        public MyWebChromeClient()
        {
            mainActivity = MainActivity.Instance as MainActivity;
        }

        IValueCallback message;

		public override bool OnShowFileChooser(WebView webView, IValueCallback filePathCallback, FileChooserParams fileChooserParams)
        {

            Context context = global::Android.App.Application.Context;
            var permissionStorage = ContextCompat.CheckSelfPermission(context, global::Android.Manifest.Permission.WriteExternalStorage);

            // Returning false here leaves the page's callback unused; the user must choose again
            // after granting.
            if (permissionStorage != Permission.Granted)
            {
                ActivityCompat.RequestPermissions(MainActivity.Instance, new string[] { global::Android.Manifest.Permission.WriteExternalStorage }, FILECHOOSER_RESULTCODE);
                return false;
            }

            MainActivity.UploadMessage = filePathCallback;
            this.message = filePathCallback;

            Intent intent = fileChooserParams.CreateIntent();

            intent.AddCategory(Intent.CategoryOpenable);
            intent.SetType("*/*");

            intent.PutExtra(Intent.ExtraMimeTypes, new[] { "application/pdf", "image/*" });

			// OnActivityResult is passed along so the chooser's outcome comes back to this
			// instance.
			mainActivity.StartActivity(Intent.CreateChooser(intent, "File Chooser"), FILECHOOSER_RESULTCODE, OnActivityResult);

			return true;
        }

        void OnActivityResult(int requestCode, [GeneratedEnum] Android.App.Result resultCode, Intent data)
        {
            // With no data, as when the chooser is cancelled, the stored callback is neither
            // answered nor cleared.
            if (data == null)
            {
                return;
            }
            if (requestCode == FILECHOOSER_RESULTCODE)
            {
				if (message == null)
                    return;

                // ParseResult turns the result code and intent into the URI array the page
                // expects. Clearing afterwards keeps each callback to one answer.
                message.OnReceiveValue(WebChromeClient.FileChooserParams.ParseResult((int)resultCode, data));
                message = null;
                MainActivity.UploadMessage = null;
            }
        }

		public override void OnGeolocationPermissionsShowPrompt(string origin, GeolocationPermissions.ICallback callback)
        {
			string permissionCoarse = Android.Manifest.Permission.AccessCoarseLocation;
			string permissionfine = Android.Manifest.Permission.AccessFineLocation;

			// Below API 23 permissions are granted at install, so that case, and one where fine
			// location is already held, is answered yes without retaining the choice.
			if (Build.VERSION.SdkInt >= BuildVersionCodes.M && ContextCompat.CheckSelfPermission(MainActivity.Instance, permissionfine) != Permission.Granted)
			{
				// Should we show an explanation?
				if (!ActivityCompat.ShouldShowRequestPermissionRationale(MainActivity.Instance, permissionfine))
				{
					// Origin and callback are kept on MainActivity so they outlive this call while
					// the request, tagged RequestCode.Location, is pending.
					MainActivity.GeolocationCallback = callback;
					MainActivity.GeolocationOrigin = origin;

					// No explanation needed, we can request the permission.
					string[] permissionsNeeded = new string[2] { permissionfine, permissionCoarse };


					ActivityCompat.RequestPermissions(MainActivity.Instance, permissionsNeeded, (int)RequestCode.Location);
				}
				else
				{
					// The user has denied it before and the app shows no explanation: the page is told no.
					callback.Invoke(origin, false, false);
				}

			}
			else
			{
				callback.Invoke(origin, true, false);
			}
		}

        public override void OnReceivedTitle(WebView view, string url)
        {
            // The title goes to the shared WebPage instance only when one exists.
            if (WebPage.Instance != null)
            {
                WebPage.Instance.PageTitle = view.Title;
            }
        }

		/// <summary>
		/// Opens the tapped link in another app by hit-test type. A plain anchor takes the URL from
		/// Extra, while an image inside a link asks the WebView for its href through resultMsg.
		/// Returning false creates no new window.
		/// </summary>
		public override bool OnCreateWindow(WebView view, bool dialog, bool userGesture, Message resultMsg)
        {
            WebView.HitTestResult result = view.GetHitTestResult();

            if (result != null)
            {
				if (result.Type == Android.Webkit.HitTestResult.SrcAnchor)
				{
					string data = result.Extra;
					Context context = view.Context;
					Intent browserIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(data));
					context.StartActivity(browserIntent);
				}
				if (result.Type == Android.Webkit.HitTestResult.SrcImageAnchor)
				{
					view.RequestFocusNodeHref(resultMsg);
					string data = resultMsg.Data.GetString("url");
					Intent browserIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(data));
					view.Context.StartActivity(browserIntent);
				}
			}
            return false;
        }
    }
}
