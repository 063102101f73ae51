/*
 * Hands matching WebView downloads to the Android DownloadManager and opens each file once it
 * finishes. OnDownloadStart filters by URL and checks storage permission. It then takes a filename
 * from the Content-Disposition header and keeps it inside the app's external Downloads folder.
 * After removing any older copy, it enqueues a request that carries the WebView's cookies. A
 * DownloadCompleteReceiver registered for that download id calls back when the download is done.
 * The callback opens the file through a FileProvider URI and unregisters the receiver.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Webkit;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Java.IO;
using Java.Lang;
using Uri = Android.Net.Uri;

namespace Torrilor.Droid.Render
{
	public class MyDownloadListener : Java.Lang.Object, IDownloadListener
	{

        public void Dispose()
		{
        }

		public void OnDownloadStart(string url, string userAgent, string contentDisposition, string mimetype, long contentLength)
        {
			// Only URLs containing this path are handled; any other download is ignored and
			// nothing is saved.
			if (!url.Contains("arende.evmenix.se/file/api/1.0/fileservice/citizen/case/"))
            {
				//Gäller downloads på alla sidor i Mina Ärenden såsom Vaccinationskort, Journaler
				return;
			}
			Context context = global::Android.App.Application.Context;

			var permissionStorage = AndroidX.Core.Content.ContextCompat.CheckSelfPermission(context, global::Android.Manifest.Permission.WriteExternalStorage);
			// Without write permission the permission is requested and this download is dropped,
			// so the user must start it again after granting.
			if (permissionStorage != Permission.Granted)
            {
				AndroidX.Core.App.ActivityCompat.RequestPermissions(MainActivity.Instance, new string[] { global::Android.Manifest.Permission.WriteExternalStorage}, 1);
				return;
            }

			// For the header attachment; filename="a b.pdf"; size=10 the split gives two parts.
			// The second is cut at ';', stripped of quotes and trimmed to a b.pdf, and GetFileName
			// drops any directory part. A null header gives one part and so an empty name.
			string[] dispositionParts = (contentDisposition ?? "").Split(@"filename=", StringSplitOptions.None);
			string filename = dispositionParts.Length < 2 ? "" : Path.GetFileName(dispositionParts[1].Split(';')[0].Replace(@"filename=", "").Replace("\"", "").Trim());

			string downloadDir = Path.GetFullPath(context.GetExternalFilesDir(Android.OS.Environment.DirectoryDownloads).AbsolutePath);
			string FilePath = Path.GetFullPath(Path.Combine(downloadDir, filename));
			// The full path must lie strictly inside downloadDir. An empty name, or one like ..
			// that resolves to the folder itself or above it, returns without downloading.
			if (string.IsNullOrEmpty(filename) || !FilePath.StartsWith(downloadDir.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.Ordinal))
			{
				return;
			}

			var file = new Java.IO.File(FilePath);
			// An earlier file of the same name is deleted so the new download takes its place.
			if (file.Exists())
			{
				file.Delete();
			}

			var request = new DownloadManager.Request(Uri.Parse(url));
			// The WebView's cookies for this URL are forwarded, so the download runs in the same
			// session as the page.
			var cookie = CookieManager.Instance.GetCookie(url);
			request.AddRequestHeader("cookie", cookie);

			request.SetNotificationVisibility(DownloadVisibility.VisibleNotifyCompleted);
			request.SetDestinationInExternalFilesDir(context, Android.OS.Environment.DirectoryDownloads, filename);
			request.SetMimeType(mimetype);

			var downloadManager = (DownloadManager)context.GetSystemService(Context.DownloadService);

			// Enqueue returns the id that the receiver compares with each completion broadcast.
			var currentDownloadId = downloadManager.Enqueue(request);

			// Runs only for this download's completion, then unregisters itself so receivers do
			// not accumulate across downloads.
			var downloadReceiver = new DownloadCompleteReceiver(currentDownloadId, (sender, args) => {
				try
				{
					// A failed download also completes, and leaves no file.
					if (file.Exists())
						OpenFileFromStorage(context, file, mimetype);
				}
				catch (ActivityNotFoundException)
				{
					// No app views this type: the file stays in Downloads.
				}

				var receiver = sender as DownloadCompleteReceiver;
				if (receiver is not null)
				{
					context.UnregisterReceiver(receiver);
					receiver.Dispose();
				}
			});

			context.RegisterReceiver(downloadReceiver, new IntentFilter(DownloadManager.ActionDownloadComplete));
		}

		/// <summary>
		/// The authority is the package name plus .provider, which must match a FileProvider the
		/// app declares. NewTask is needed because the application context is not an activity.
		/// ActivityNotFoundException propagates to the caller.
		/// </summary>
		public void OpenFileFromStorage(Context context, Java.IO.File file, string mimetype)
        {
			Android.Net.Uri fileProviderUri = FileProvider.GetUriForFile(context, context.ApplicationContext.PackageName + ".provider", file);

			Intent intent = new Intent(Intent.ActionView);
			intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask);
			intent.SetDataAndType(fileProviderUri, mimetype);
			intent.AddFlags(ActivityFlags.GrantReadUriPermission);
			context.StartActivity(intent);
		}
	}

	/// <summary>
	/// Calls the handler only for a download-complete broadcast whose id equals the one given at
	/// construction.
	/// </summary>
	public class DownloadCompleteReceiver : BroadcastReceiver
	{
		readonly long id;
		readonly EventHandler handler;

		public DownloadCompleteReceiver(long id, EventHandler handler)
		{
			this.id = id;
			this.handler = handler;
		}

		public override void OnReceive(Context context, Intent intent)
		{
			if (intent.Action != DownloadManager.ActionDownloadComplete)
				return;

			// A missing extra reads as 0.
			var completedId = intent.GetLongExtra(DownloadManager.ExtraDownloadId, 0);
			if (id != completedId)
				return;

			handler(this, EventArgs.Empty);
		}   
	}
}
