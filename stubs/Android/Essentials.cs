// Stand-in for the Android host: the Android build of Xamarin.Essentials (the real package's other
// builds only throw). What is opened goes to the phone's log.
using System;
using System.Threading.Tasks;
using StandIn;

namespace Xamarin.Essentials
{
	public static class Launcher
	{
		public static Task OpenAsync(Uri uri)
		{
			Host.Show("opens: " + uri.OriginalString);
			return Task.CompletedTask;
		}
	}

	public static class DeviceInfo
	{
		public static Version Version => new Version(11, 0);
	}

	public static class Platform
	{
		public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
		{
		}
	}
}
