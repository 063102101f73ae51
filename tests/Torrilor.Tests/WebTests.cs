using System.IO;
using System.Linq;
using Android.Webkit;
using StandIn;
using Xunit;

namespace Torrilor.Tests
{
	/// <summary>The web page's jobs, through WebViewRender and its clients on the stand-in web view.</summary>
	public class WebTests
	{
		/// <summary>
		/// The sign-in service's response address; while it is on screen, the page is covered.
		/// </summary>
		const string Unsolresp = "https://m00-mg-local.idp.funktionstjanster.se/samlv2/idp/unsolresp";
		/// <summary>
		/// A case file address, used for the download test with its cookie and file replacement.
		/// </summary>
		const string CaseFile = "https://arende.evmenix.se/file/api/1.0/fileservice/citizen/case/42/file";

		[Fact]
		public void WebTileOpensItsPageAndBackGoesThroughTheHistoryThenToStart()
		{
			var phone = FreshPhone.Start();
			Assert.Contains("web: https://www.halsoportal.example |", phone.Run("tap Besök halsoportal.example"));
			phone.Run("link https://www.1177.se/astma");

			// The first back moves through the web view's history; the second leaves the web page
			// for the start page.
			Assert.Contains("web: https://www.halsoportal.example |", phone.Run("back"));
			Assert.StartsWith("== Start ==", phone.Run("back"));
		}

		[Fact]
		public void LoginSendsTheViewToTheTilesSecondLinkAndClearsTheCoverAfter()
		{
			var phone = FreshPhone.Start();
			phone.Run("tap Se dina recept");
			// During the sign-in redirect the page is covered, so the pages in between don't show.
			Assert.Contains("(covered)", phone.Run("link " + Unsolresp));

			var screen = phone.Run("link https://e-tjanster.1177.se/mvk/start.xhtml");

			// After login, the view goes to the tapped tile's second link rather than to the page
			// where login ended, and the cover is gone. The start page then offers logout, and
			// other tiles open without signing in again.
			Assert.Contains("web: " + Customization.UrlConfiguration.RECEPT_URL, screen);
			Assert.DoesNotContain("(covered)", screen);
			Assert.StartsWith("== Start ==", phone.Run("back"));
			Assert.Contains("[Logga ut]", phone.Run("tap Hem"));
			Assert.Contains("web: https://journalen.halsoportal.example |", phone.Run("tap Läs din journal"));
		}

		[Fact]
		public void LoggedInPageWithoutRedirectForgetsTheSignInPages()
		{
			var phone = FreshPhone.Start();
			phone.Run("tap Alla övriga tjänster");
			phone.Run("link https://e-tjanster.1177.se/mvk/");

			// Reaching the logged-in page without a redirect marks the session as logged in and
			// forgets the sign-in pages, so one back returns to the start page.
			Assert.True(SessionSingleton.Instance.LoggedIn);
			Assert.StartsWith("== Start ==", phone.Run("back"));
		}

		[Fact]
		public void WebLogoutAddressesAndTheTrainingSignOutLogOut()
		{
			foreach (var logout in new[] { "https://e-tjanster.1177.se/mvk/login/logout", "https://sob.1177.se/loggedout.html", "https://sso.exorlive.com/auth/Signout" })
			{
				var phone = FreshPhone.Start();
				phone.Run("tap Alla övriga tjänster");
				phone.Run("link https://e-tjanster.1177.se/mvk/");
				phone.Run("cookie JSESSIONID=abc");

				var screen = phone.Run("link " + logout);

				Assert.StartsWith("== Start ==", screen);
				Assert.Contains("Kräver inloggning", screen);
				// Each logout address gives exactly one toast and clears the session cookie that
				// was set just before it.
				Assert.Equal(1, Host.Log.Count(e => e == "toast: Du är utloggad från e-tjänsterna"));
				Assert.Null(CookieManager.Instance.GetCookie("https://e-tjanster.1177.se/mvk/"));
			}
		}

		[Fact]
		public void FavoriteStarAddsThePageWithoutTheSuffixAndRemovesIt()
		{
			var phone = FreshPhone.Start();
			phone.Run("tap Besök halsoportal.example");
			phone.Run("link https://www.1177.se/astma");
			// The title's suffix after the dash is dropped from the favourite's title.
			phone.Run("title Astma hos vuxna - 1177 Vårdguiden");

			Assert.Contains("[Ta bort favorit]", phone.Run("tap Lägg till favorit"));
			var favorite = Assert.Single(FavoriteDataAccess.Get().Favorites.ToList());
			Assert.Equal(("Astma hos vuxna", "https://www.1177.se/astma"), (favorite.Title, favorite.Link));

			Assert.Contains("[Lägg till favorit]", phone.Run("tap Ta bort favorit"));
			Assert.False(FavoriteDataAccess.Get().Any);
			var screen = phone.Run("link " + Unsolresp);
			// On the sign-in response page, no favourite button is shown at all.
			Assert.DoesNotContain("favorit]", screen);
		}

		[Fact]
		public void ApprovedDomainsStayInTheAppOtherLinksAndPdfsOpenOutside()
		{
			var phone = FreshPhone.Start();
			phone.Run("tap Besök halsoportal.example");

			Assert.Contains("web: https://www.1177.se/astma |", phone.Run("link https://www.1177.se/astma"));
			// A link outside the approved domains opens outside the app while the web view stays
			// on its page; a look-alike domain and a PDF on an approved domain also open outside.
			var screen = phone.Run("link https://www.example.com/annat");
			Assert.Contains("web: https://www.1177.se/astma |", screen);
			Assert.Contains("opens: https://www.example.com/annat", screen);
			Assert.Contains("opens: https://www.ej1177.se/sida", phone.Run("link https://www.ej1177.se/sida"));
			Assert.Contains("opens: https://www.1177.se/broschyr.pdf", phone.Run("link https://www.1177.se/broschyr.pdf"));
		}

		[Fact]
		public void UploadAsksForStorageThenGivesThePickedFileOrNoneToThePage()
		{
			var phone = FreshPhone.Start();
			phone.Run("tap Besök halsoportal.example");
			var screen = phone.Run("upload");
			// The first upload asks for storage permission and answers the page with no file at
			// once; after allow, an upload opens a chooser, and the picked file or the cancel
			// reaches the page.
			Assert.Contains("permission dialog: WRITE_EXTERNAL_STORAGE", screen);
			Assert.Contains("page gets file: none", screen);
			phone.Run("allow");

			Assert.Contains("opens for a result: android.intent.action.CHOOSER", phone.Run("upload"));
			Assert.Contains("page gets file: file:///tmp/intyg.pdf", phone.Run("pick /tmp/intyg.pdf"));
			phone.Run("upload");
			Assert.Contains("page gets file: none", phone.Run("cancel"));
		}

		[Fact]
		public void LocationAsksThePermissionAndAnswersThePage()
		{
			var phone = FreshPhone.Start();
			phone.Run("tap Besök halsoportal.example");

			Assert.Contains("permission dialog: ACCESS_FINE_LOCATION, ACCESS_COARSE_LOCATION", phone.Run("locate"));
			// Allowing answers the waiting page with allowed; after a denial, the next locate
			// answers the page with denied.
			Assert.Contains("page gets location for https://www.halsoportal.example: allowed", phone.Run("allow"));

			phone = FreshPhone.Start();
			phone.Run("tap Besök halsoportal.example");
			phone.Run("locate");
			phone.Run("deny");
			Assert.Contains("page gets location for https://www.halsoportal.example: denied", phone.Run("locate"));
		}

		[Fact]
		public void PopUpLinksOpenInTheBrowser()
		{
			var phone = FreshPhone.Start();
			phone.Run("tap Besök halsoportal.example");

			// Pop-up windows open in the browser through a VIEW intent, both for image links and
			// for other links.
			Assert.Contains("opens: android.intent.action.VIEW https://www.1177.se/ny", phone.Run("popup https://www.1177.se/ny"));
			Assert.Contains("opens: android.intent.action.VIEW https://www.1177.se/bild", phone.Run("popup image https://www.1177.se/bild"));
		}

		[Fact]
		public void CaseFileDownloadReplacesTheFileSendsTheCookieAndOpensIt()
		{
			var phone = FreshPhone.WithFavorites(new Favorite { Title = "Mina ärenden", Link = "https://arende.evmenix.se/mina" });
			phone.Run("tap Mina ärenden");
			phone.Run("cookie SESSION=s3cr3t");
			// Before storage permission is granted, a download only brings up the dialog and logs
			// no download.
			Assert.Contains("permission dialog: WRITE_EXTERNAL_STORAGE", phone.Run("download " + CaseFile + ";attachment; filename=\"remiss.pdf\";application/pdf"));
			phone.Run("allow");
			var file = Path.Combine(phone.Activity.GetExternalFilesDir("Download").AbsolutePath, "remiss.pdf");
			// A stale file is written at the target; its length of 0 at the end shows the old
			// content is gone.
			File.WriteAllText(file, "gammal");

			phone.Run("download " + CaseFile + ";attachment; filename=\"..\";application/pdf");
			phone.Run("download " + CaseFile + ";attachment;application/pdf");
			var screen = phone.Run("download " + CaseFile + ";attachment; filename=\"remiss.pdf\";application/pdf");

			// A filename of ".." and a disposition with no filename are both refused, so only the
			// third download is logged, with the page's cookie in its headers.
			Assert.Single(Host.Log, e => e.StartsWith("download "));
			Assert.Contains("download 1: " + CaseFile + " to " + file + " (application/pdf), headers: cookie: SESSION=s3cr3t", screen);
			Assert.Equal(0, new FileInfo(file).Length);
			// The downloaded file is opened through a content URI from the app's provider, with
			// the given MIME type.
			Assert.Contains("opens: android.intent.action.VIEW content://torrilor.droid.provider/Android/data/torrilor.droid/files/Download/remiss.pdf (application/pdf)", screen);

			phone.Run("download " + CaseFile + ";attachment; filename=\"svar.okand\";application/x-okand");
			// After the download with an unknown MIME type, no receiver is left registered.
			Assert.Empty(Host.Receivers);
		}

		[Fact]
		public void VerifyAddressHandsOverToBankId()
		{
			var phone = FreshPhone.Start();
			phone.Run("tap Läs din journal");

			var screen = phone.Run("link https://m00-mg-local.idp.funktionstjanster.se/mg-local/auth/ccp11/grp/verify");

			// The verify address hands over to an external identification app through its URL
			// scheme, with a redirect back into the app's own scheme and then to the verify
			// address.
			Assert.Contains("opens: bankid:///?redirect=vardguiden://?redirect=https://m00-mg-local.idp.funktionstjanster.se/mg-local/auth/ccp11/grp/verify", screen);
		}
	}
}
