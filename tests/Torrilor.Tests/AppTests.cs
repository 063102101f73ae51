/*
 * Drives the app through the console phone, tapping buttons by their names and asserting on the
 * text screen that Phone.Run returns. Each test starts from FreshPhone, which gives a new home
 * folder and resets the singletons and host state, so favourites, sessions and cookies can't leak
 * between tests; test parallelization is turned off in FreshPhone for the same reason. Screens are
 * matched as substrings, including the two-space indent and the newlines Screen writes, so some
 * assertions depend on the order of elements. SessionSingleton and CookieManager are set directly
 * between commands to stage the logged-in cases.
 */
using System.Linq;
using Android.Webkit;
using StandIn;
using Xamarin.Forms;
using Xunit;

namespace Torrilor.Tests
{
	/// <summary>The app's jobs on the phone: start page, bottom bar, about page, favourites, rotation.</summary>
	public class AppTests
	{
		/// <summary>
		/// Each link ends in the lowercased title, so "Två" gets a link ending in "/två", which the
		/// tap test later expects as the web view's address. WithFavorites adds them in reverse, so
		/// the first title ends up on top.
		/// </summary>
		static Phone WithFavorites(params string[] titles) =>
			FreshPhone.WithFavorites(titles.Select(title => new Favorite { Title = title, Link = "https://www.1177.se/" + title.ToLower() }).ToArray());

		/// <summary>
		/// Reads the page type names of the navigation stack, bottom first, from the current
		/// application's main page; the cast throws unless that page is a NavigationPage.
		/// </summary>
		static string[] Pages(Phone phone) =>
			((NavigationPage)Application.Current.MainPage).Navigation.NavigationStack.Select(p => p.GetType().Name).ToArray();

		[Fact]
		public void StartShowsTilesLoginStatusAndHemSelectedWithSessionCookiesCleared()
		{
			// Prepare runs before the session cookie is planted, so the cookie survives the reset,
			// and only the app's start in new Phone() can remove it, which the last assertion
			// checks.
			FreshPhone.Prepare();
			CookieManager.Instance.SetCookie("https://e-tjanster.1177.se/mvk/", "JSESSIONID=abc");
			var screen = new Phone().Screen();

			Assert.StartsWith("== Start ==", screen);
			foreach (var tile in new[] { "Besök halsoportal.example", "Läs om covid-19", "Läs din journal", "Se dina recept", "Alla övriga tjänster" })
				Assert.Contains("[" + tile + "]", screen);
			Assert.Contains("Kräver inloggning", screen);
			Assert.DoesNotContain("Dina favoriter", screen);
			// The tab's label, a box with a positive width ("———") and the tab's button are shown
			// in that order, so this only matches when Hem is the selected tab; a box with no
			// width shows as "(covered)" instead.
			Assert.Contains("Hem\n  ———\n  [Hem]", screen);
			Assert.Null(CookieManager.Instance.GetCookie("https://e-tjanster.1177.se/mvk/"));
		}

		[Fact]
		public void StartShowsTheTopThreeFavoritesAndOpensThemLikeTheFavoritesPage()
		{
			// Four favourites are stored, but only the first three are expected on the start page;
			// "Fyra" being absent shows the cut-off.
			var phone = WithFavorites("Ett", "Två", "Tre", "Fyra");
			var screen = phone.Screen();
			Assert.Contains("Dina favoriter", screen);
			Assert.Contains("[Tre]", screen);
			Assert.DoesNotContain("Fyra", screen);

			screen = phone.Run("tap Två");
			Assert.Contains("web: https://www.1177.se/två", screen);
		}

		[Fact]
		public void LoggaUtOnTheStartPageLogsOut()
		{
			var phone = FreshPhone.Start();
			// The flag is set after the start page is already shown, so going to Om and back shows
			// the start page again with the logout button.
			SessionSingleton.Instance.LoggedIn = true;
			phone.Run("tap Om");
			Assert.Contains("[Logga ut]", phone.Run("tap Hem"));
			CookieManager.Instance.SetCookie("https://e-tjanster.1177.se/mvk/", "JSESSIONID=abc");

			var screen = phone.Run("tap Logga ut");

			Assert.Contains("Kräver inloggning", screen);
			Assert.DoesNotContain("[Logga ut]", screen);
			Assert.False(SessionSingleton.Instance.LoggedIn);
			Assert.Null(CookieManager.Instance.GetCookie("https://e-tjanster.1177.se/mvk/"));
		}

		[Fact]
		public void BottomBarOpensItsPagesAndMarksTheSelectedTab()
		{
			var phone = FreshPhone.Start();

			var screen = phone.Run("tap Favoriter");
			Assert.StartsWith("== Om favoriter ==", screen);
			Assert.Contains("Favoriter\n  ———\n  [Favoriter]", screen);

			Assert.Contains("opens: tel:5550100", phone.Run("tap Ring Hälsoportalen"));

			screen = phone.Run("tap Om");
			Assert.StartsWith("== Om ==", screen);
			Assert.Contains("Om\n  ———\n  [Om]", screen);
			// The selection is kept in StartDataAccess's tile list, and exactly one entry, Om, is
			// selected.
			Assert.Equal(new[] { "Om" }, StartDataAccess.Get().Starts.ToList().Where(s => s.IsSelected).Select(s => s.Title));

			Assert.StartsWith("== Start ==", phone.Run("tap Hem"));
		}

		[Fact]
		public void AboutPageCallsTheInternationalNumberAndOpensSupport()
		{
			var phone = FreshPhone.Start();
			phone.Run("tap Om");

			Assert.Contains("opens: tel:+15555550100", phone.Run("tap +46 771-11 77 00"));
			Assert.Contains("web: https://www.careguide.example/e-services/support/", phone.Run("tap Kontakta supporten"));
		}

		[Fact]
		public void CleanStackKeepsTheStartPageAndTheTopPage()
		{
			var phone = FreshPhone.Start();
			phone.Run("tap Om");
			phone.Run("tap Kontakta supporten");

			phone.Run("tap Favoriter");

			// After Om, then the support web page, then Favoriter, the stack holds only these
			// three; the Om page between them is gone.
			Assert.Equal(new[] { "StartPage", "WebPage", "FavoritesAboutPage" }, Pages(phone));
		}

		[Fact]
		public void FavoritesPageOpensAFavoriteViaLoginWhenItsDomainNeedsIt()
		{
			var phone = WithFavorites("Vaccinationer");
			// Added after the phone started, so it goes straight to the database and appears when
			// the favourites page loads.
			FavoriteDataAccess.Get().AddFavorite(new Favorite { Title = "Mina ärenden", Link = "https://arende.1177.se/mina" });

			var screen = phone.Run("tap Favoriter");
			Assert.StartsWith("== Favoriter ==", screen);
			Assert.Contains("[Mina ärenden]", screen);
			Assert.Contains("[Vaccinationer]", screen);

			// Without a session, the favourite whose domain needs a login opens the login page
			// instead of its own link; once LoggedIn is set, the same tap opens the link itself.
			Assert.Contains("web: https://e-services.healthportal.example/mvk/login/login.xhtml", phone.Run("tap Mina ärenden"));
			Assert.StartsWith("== Favoriter ==", phone.Run("back"));
			SessionSingleton.Instance.LoggedIn = true;
			phone.Run("tap Favoriter");
			Assert.Contains("web: https://arende.1177.se/mina", phone.Run("tap Mina ärenden"));
		}

		[Fact]
		public void EditFavoritesMovesRenamesDeletesAndSaves()
		{
			var phone = WithFavorites("Ett", "Två", "Tre");
			phone.Run("tap Favoriter");
			Assert.StartsWith("== Redigera Favoriter ==", phone.Run("tap Redigera"));

			// Ett, Två, Tre becomes Två, Ett, Tre and then Två, Tre, Ett; editor 1 is then Två,
			// renamed Andra, and deleting Tre leaves Andra, Ett as the saved order.
			phone.Run("tap Flytta upp Två");
			phone.Run("tap Flytta ner Ett");
			phone.Run("type 1 Andra");
			var screen = phone.Run("tap Ta bort Tre");
			Assert.Contains("<1: Andra>\n", screen);
			Assert.DoesNotContain("[Ta bort Tre]", screen);

			screen = phone.Run("tap Spara");

			Assert.StartsWith("== Favoriter ==", screen);
			Assert.Equal(new[] { "Andra", "Ett" }, FavoriteDataAccess.Get().Favorites.ToList().Select(f => f.Title));
			Assert.True(screen.IndexOf("[Andra]") < screen.IndexOf("[Ett]"));
		}

		[Fact]
		public void CancellingTheEditAsksAndLeavesWithoutSaving()
		{
			var phone = WithFavorites("Ett", "Två");
			phone.Run("tap Favoriter");
			phone.Run("tap Redigera");
			phone.Run("tap Ta bort Ett");

			// Cancelling with an unsaved change asks for confirmation: Nej stays in the editor, Ja
			// leaves without saving, so both favourites remain.
			Assert.Contains("Är detta ok?", phone.Run("tap Avbryt"));
			Assert.DoesNotContain("Är detta ok?", phone.Run("tap Nej"));
			phone.Run("tap Avbryt");
			var screen = phone.Run("tap Ja");

			Assert.StartsWith("== Favoriter ==", screen);
			Assert.Contains("[Ett]", screen);
			Assert.Equal(2, FavoriteDataAccess.Get().Favorites.Count());
		}

		[Fact]
		public void RotationReachesAppViewOrientationOnceAChange()
		{
			var phone = FreshPhone.Start();
			var changes = 0;
			// Rotating to 90 twice raises one event, and 180 raises a second, so the handler fires
			// only when the rotation really changes.
			AppView.Orientation.RotationChanged += (sender, e) => changes++;

			phone.Run("rotate 90");
			phone.Run("rotate 90");
			// Phone passes degrees divided by 90 as the surface orientation, so 90 counts as
			// landscape and 180 as not.
			Assert.True(AppView.Orientation.IsLandscape);
			phone.Run("rotate 180");

			Assert.False(AppView.Orientation.IsLandscape);
			Assert.Equal(AppView.Rotation.Rotation180, AppView.Orientation.Rotation);
			Assert.Equal(2, changes);
		}
	}
}
