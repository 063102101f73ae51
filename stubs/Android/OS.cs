// Stand-in for the Android host: the Android.OS, Android.Runtime, Android.Util, Android.Views,
// Android.Net and Android.Manifest types of Mono.Android that the app uses.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android
{
	public static class Manifest
	{
		public static class Permission
		{
			public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
			public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
			public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
		}
	}
}

namespace Android.OS
{
	public class Bundle : Java.Lang.Object
	{
		readonly Dictionary<string, string> values = new Dictionary<string, string>();

		public void PutString(string key, string value) => values[key] = value;

		public string GetString(string key) => values.TryGetValue(key, out var value) ? value : null;
	}

	public class Message : Java.Lang.Object
	{
		public Bundle Data { get; } = new Bundle();
	}

	public enum BuildVersionCodes
	{
		Lollipop = 21,
		M = 23,
		R = 30
	}

	public static class Build
	{
		public static class VERSION
		{
			/// <summary>
			/// Always R (30) in this stub, whereas on a device it is the running Android's API
			/// level, so any check against it sees API 30 here.
			/// </summary>
			public static BuildVersionCodes SdkInt => BuildVersionCodes.R;
		}
	}

	public static class Environment
	{
		public const string DirectoryDownloads = "Download";
	}
}

namespace Android.Runtime
{
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public sealed class GeneratedEnumAttribute : Attribute
	{
	}

	public static class ResourceIdManager
	{
		public static void UpdateIdValues()
		{
		}
	}
}

namespace Android.Util
{
	public enum ComplexUnitType
	{
		Dip = 1,
		Sp = 2
	}
}

namespace Android.Views
{
	public class View : Java.Lang.Object
	{
		public View(Context context)
		{
			Context = context;
		}

		public Context Context { get; }

		public string ContentDescription { get; set; }
	}

	public enum SurfaceOrientation
	{
		Rotation0 = 0,
		Rotation90 = 1,
		Rotation180 = 2,
		Rotation270 = 3
	}

	public interface IWindowManager
	{
		Display DefaultDisplay { get; }
	}

	public class Display : Java.Lang.Object
	{
		/// <summary>How the phone is turned; the host sets it when the phone rotates.</summary>
		public SurfaceOrientation Rotation { get; set; }

		internal class Manager : IWindowManager
		{
			public Display DefaultDisplay { get; } = new Display();
		}
	}
}

namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		readonly string text;

		Uri(string text)
		{
			this.text = text;
		}

		public static Uri Parse(string uriString) => new Uri(uriString);

		public override string ToString() => text;
	}
}
