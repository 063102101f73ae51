// Stand-in for the Android host: the AndroidX.Core types that the app uses. Permissions are what the
// user allowed in the host's dialog; FileProvider hands out content:// addresses.
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using StandIn;

namespace AndroidX.Core.App
{
	public static class ActivityCompat
	{
		/// <summary>Shows the permission dialog; the user's answer comes back through OnRequestPermissionsResult.</summary>
		public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
		{
			Host.PermissionDialog = (activity, permissions, requestCode);
			Host.Show("permission dialog: " + string.Join(", ", permissions.Select(p => p.Substring(p.LastIndexOf('.') + 1))));
		}

		/// <summary>True once the user has denied the permission, until it is granted.</summary>
		public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) =>
			Host.Denied.Contains(permission) && !Host.Granted.Contains(permission);
	}
}

namespace AndroidX.Core.Content
{
	public static class ContextCompat
	{
		public static Permission CheckSelfPermission(Context context, string permission) =>
			Host.Granted.Contains(permission) ? Permission.Granted : Permission.Denied;
	}

	public static class FileProvider
	{
		public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) =>
			Android.Net.Uri.Parse("content://" + authority + "/" + Path.GetRelativePath(Host.Storage, file.AbsolutePath).Replace('\\', '/'));
	}
}
