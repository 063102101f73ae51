// Stand-in for the Android host: the Android.App types of Mono.Android that the app uses.
using System;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using StandIn;

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool MainLauncher { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions)
		{
			Actions = actions;
		}

		public string[] Actions { get; }
		public string[] Categories { get; set; }
		public string DataScheme { get; set; }
	}

	public enum Result
	{
		Canceled = 0,
		Ok = -1
	}

	public class Application : Context
	{
		/// <summary>The application's context, set when the host creates the activity.</summary>
		public static Context Context { get; internal set; }
	}

	public class Activity : Context
	{
		public IWindowManager WindowManager { get; } = new Display.Manager();

		protected virtual void OnCreate(Bundle savedInstanceState)
		{
		}

		public virtual void OnConfigurationChanged(Configuration newConfig)
		{
		}

		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
		{
		}

		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
		}

		public void StartActivityForResult(Intent intent, int requestCode)
		{
			// Nothing is launched in this stub: the request is only recorded for the host, unlike
			// Android, which starts the activity the intent names.
			Host.WaitingForResult = (this, requestCode);
			Host.Show("opens for a result: " + intent);
		}

		/// <summary>The host creates the activity: Application.Context is set and OnCreate runs.</summary>
		public void Create(Bundle savedInstanceState)
		{
			// The activity itself becomes Application.Context here, whereas on Android that
			// property gives the application's context.
			Application.Context = this;
			OnCreate(savedInstanceState);
		}

		/// <summary>The host hands back what an activity started for a result answered.</summary>
		public void Deliver(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
	}

	public enum DownloadVisibility
	{
		VisibleNotifyCompleted = 1
	}

	/// <summary>
	/// Keeps each request and, when the main queue runs, writes its destination file (the file
	/// server can't be had: the file is empty) and tells the registered receivers.
	/// </summary>
	public class DownloadManager : Java.Lang.Object
	{
		public const string ActionDownloadComplete = "android.intent.action.DOWNLOAD_COMPLETE";
		public const string ExtraDownloadId = "extra_download_id";

		static long lastId;

		public long Enqueue(Request request)
		{
			var id = ++lastId;
			Host.Show($"download {id}: {request.Uri} to {request.Destination} ({request.MimeType}), headers: {string.Join(", ", request.Headers)}");
			Host.Post(() =>
			{
				Directory.CreateDirectory(Path.GetDirectoryName(request.Destination));
				File.WriteAllBytes(request.Destination, new byte[0]);
				var complete = new Intent(ActionDownloadComplete);
				complete.PutExtra(ExtraDownloadId, id);
				foreach (var (receiver, filter) in Host.Receivers.ToArray())
				{
					if (filter.Actions.Contains(complete.Action))
						receiver.OnReceive(Application.Context, complete);
				}
			});
			return id;
		}

		public class Request : Java.Lang.Object
		{
			public Request(Android.Net.Uri uri)
			{
				Uri = uri;
			}

			public Android.Net.Uri Uri { get; }
			public System.Collections.Generic.List<string> Headers { get; } = new System.Collections.Generic.List<string>();
			public string Destination { get; private set; }
			public string MimeType { get; private set; }

			public Request AddRequestHeader(string header, string value)
			{
				Headers.Add(header + ": " + value);
				return this;
			}

			/// <summary>
			/// The visibility argument is ignored in this stub, whereas Android's DownloadManager
			/// shows the download's notification as asked.
			/// </summary>
			public Request SetNotificationVisibility(DownloadVisibility visibility) => this;

			public Request SetDestinationInExternalFilesDir(Context context, string dirType, string subPath)
			{
				Destination = Path.Combine(context.GetExternalFilesDir(dirType).AbsolutePath, subPath);
				return this;
			}

			public Request SetMimeType(string mimeType)
			{
				MimeType = mimeType;
				return this;
			}
		}
	}
}
