// Stand-in for the Android host: the Android.Content, Android.Content.PM and Android.Content.Res
// types of Mono.Android that the app uses.
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content.PM;
using StandIn;

namespace Android.Content
{
	public abstract class Context : Java.Lang.Object
	{
		public const string DownloadService = "download";

		static readonly DownloadManager downloadManager = new DownloadManager();

		public Context ApplicationContext => this;

		/// <summary>
		/// Fixed in this stub; on Android it is the package named in the app's manifest.
		/// </summary>
		public string PackageName => "torrilor.droid";

		public PackageManager PackageManager { get; } = new PackageManager();

		/// <summary>A folder of this app under the phone's storage.</summary>
		public Java.IO.File GetExternalFilesDir(string type)
		{
			var folder = Path.Combine(Host.Storage, "Android", "data", PackageName, "files", type ?? "");
			Directory.CreateDirectory(folder);
			return new Java.IO.File(folder);
		}

		/// <summary>
		/// Only the download service exists here; for its other service names Android returns the
		/// matching manager, not null.
		/// </summary>
		public object GetSystemService(string name) => name == DownloadService ? downloadManager : null;

		public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
		{
			Host.Receivers.Add((receiver, filter));
			return null;
		}

		public void UnregisterReceiver(BroadcastReceiver receiver) => Host.Receivers.RemoveAll(r => r.Receiver == receiver);

		/// <summary>Shows what opens; an intent for a type that no app of the phone views finds no activity.</summary>
		public virtual void StartActivity(Intent intent)
		{
			// Only the MIME type is matched against Host.Viewers, and an intent without a type
			// always opens; Android throws whenever no installed activity matches the intent's
			// action, data and categories.
			if (intent.Type != null && !Array.Exists(Host.Viewers, intent.Type.StartsWith))
				throw new ActivityNotFoundException("No Activity found to handle " + intent);
			Host.Show("opens: " + intent);
		}
	}

	public class ActivityNotFoundException : Exception
	{
		public ActivityNotFoundException(string message) : base(message)
		{
		}
	}

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		public abstract void OnReceive(Context context, Intent intent);
	}

	public class IntentFilter : Java.Lang.Object
	{
		public IntentFilter(string action)
		{
			Actions.Add(action);
		}

		public List<string> Actions { get; } = new List<string>();
	}

	[Flags]
	public enum ActivityFlags
	{
		GrantReadUriPermission = 0x1,
		ClearTop = 0x4000000,
		NewTask = 0x10000000
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionChooser = "android.intent.action.CHOOSER";
		public const string ActionGetContent = "android.intent.action.GET_CONTENT";
		public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
		public const string CategoryDefault = "android.intent.category.DEFAULT";
		public const string CategoryOpenable = "android.intent.category.OPENABLE";
		public const string ExtraMimeTypes = "android.intent.extra.MIME_TYPES";
		public const string ExtraIntent = "android.intent.extra.INTENT";
		public const string ExtraTitle = "android.intent.extra.TITLE";

		readonly Dictionary<string, object> extras = new Dictionary<string, object>();

		public Intent()
		{
		}

		public Intent(string action, Android.Net.Uri uri = null)
		{
			Action = action;
			Data = uri;
		}

		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }
		public string Type { get; private set; }
		public ActivityFlags Flags { get; private set; }
		public List<string> Categories { get; } = new List<string>();

		public static Intent CreateChooser(Intent target, string title)
		{
			var chooser = new Intent(ActionChooser);
			chooser.extras[ExtraIntent] = target;
			chooser.extras[ExtraTitle] = title;
			return chooser;
		}

		public Intent AddCategory(string category)
		{
			Categories.Add(category);
			return this;
		}

		public Intent SetType(string type)
		{
			Type = type;
			return this;
		}

		public Intent SetDataAndType(Android.Net.Uri data, string type)
		{
			Data = data;
			Type = type;
			return this;
		}

		public Intent SetFlags(ActivityFlags flags)
		{
			Flags = flags;
			return this;
		}

		public Intent AddFlags(ActivityFlags flags)
		{
			Flags |= flags;
			return this;
		}

		public Intent PutExtra(string name, string[] value)
		{
			extras[name] = value;
			return this;
		}

		public Intent PutExtra(string name, long value)
		{
			extras[name] = value;
			return this;
		}

		public long GetLongExtra(string name, long defaultValue) => extras.TryGetValue(name, out var value) && value is long l ? l : defaultValue;

		public override string ToString()
		{
			var text = Action;
			if (Data != null)
				text += " " + Data;
			if (Type != null)
				text += " (" + Type + ")";
			foreach (var extra in extras)
				text += ", " + extra.Key.Substring(extra.Key.LastIndexOf('.') + 1) + ": " + (extra.Value is string[] values ? string.Join(" ", values) : extra.Value);
			return text;
		}
	}
}

namespace Android.Content.PM
{
	[Flags]
	public enum ConfigChanges
	{
		Orientation = 0x80,
		ScreenSize = 0x400
	}

	public enum Permission
	{
		Denied = -1,
		Granted = 0
	}

	public class PackageManager
	{
		/// <summary>
		/// Ignores both arguments and never throws NameNotFoundException, as Android does for an
		/// unknown package.
		/// </summary>
		public PackageInfo GetPackageInfo(string packageName, int flags) => new PackageInfo();
	}

	public class PackageInfo
	{
		public string VersionName => "1.0.14";
	}
}

namespace Android.Content.Res
{
	public class Configuration : Java.Lang.Object
	{
	}
}
