using System;
using System.IO;
using System.Linq;
using System.Reflection;
using StandIn;
using Torrilor.Droid;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Torrilor.Tests
{
	/// <summary>
	/// A phone as new: a fresh home folder with Documents in it (where the app keeps its database),
	/// the app's singletons and the host's state forgotten.
	/// </summary>
	public static class FreshPhone
	{
		/// <summary>Given the home of an earlier run, the phone keeps its files, as after a restart.</summary>
		public static string Prepare(string home = null)
		{
			home = home ?? Path.Combine(Path.GetTempPath(), "torrilor-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(home, "Documents"));
			Environment.SetEnvironmentVariable("HOME", home);

			var database = typeof(DbContext).GetField("_database", BindingFlags.Static | BindingFlags.NonPublic);
			((IDisposable)database.GetValue(null))?.Dispose();
			database.SetValue(null, null);
			Forget(typeof(FavoriteDataAccess), "_Instance");
			Forget(typeof(StartDataAccess), "_Instance");
			Forget(typeof(FavoriteViewModel), "_Instance");
			Forget(typeof(SessionSingleton), "_instance");
			Forget(typeof(AppNavigation), "_WebPageInstance");
			Forget(typeof(WebPage), "<Instance>k__BackingField");
			Forget(typeof(MainActivity), "<Instance>k__BackingField");
			WebPage.GoBackCallback = null;
			WebPage.ClearHistoryCallback = null;
			WebPage.NavigatedCallback = null;
			MainActivity.GeolocationCallback = null;
			MainActivity.UploadMessage = null;
			Forget(typeof(AppView.Orientation), "_rotation");
			AppView.Orientation.RotationChanged = null;

			Host.RunQueue();
			Host.Log.Clear();
			Host.Granted.Clear();
			Host.Denied.Clear();
			Host.Receivers.Clear();
			Host.PermissionDialog = null;
			Host.WaitingForResult = null;
			Android.Webkit.CookieManager.Instance.RemoveSessionCookie();
			return home;
		}

		static void Forget(Type type, string field) =>
			type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);

		/// <summary>A phone whose database holds these favourites (the first on top), as after a restart.</summary>
		public static Phone WithFavorites(params Favorite[] favorites)
		{
			var home = Prepare();
			new Phone();
			foreach (var favorite in favorites.Reverse())
				FavoriteDataAccess.Get().AddFavorite(favorite);
			return Start(home);
		}

		/// <summary>Starts the app on the phone, as `dotnet run --project stubs/Phone` does.</summary>
		public static Phone Start(string home = null)
		{
			Prepare(home);
			return new Phone();
		}
	}
}
