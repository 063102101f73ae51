/*
 * Hosts a web view page that reacts to every navigation: it tracks login and logout by matching
 * URL patterns, hands off to an external identification app, shows a loading overlay during login
 * redirects, hides the page chrome for one domain and toggles a favorite for the current address.
 * Browser_Navigated is the hub. Both the WebView's Navigated event and OnPageFinished feed it, and
 * it records the URL in _BrowserUrl, which UpdateFavoriteIcon and Favorite_Click read. Static
 * callbacks and the static Instance let other code watch navigation, take over back handling and
 * clear history. Instance points at the most recently constructed page.
 */
using System;
using System.Linq;
using BraroVel;
using Torrilor.Customization;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Torrilor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebPage : ContentPage
    {
        /// <summary>
        /// Static hooks shared by every instance. When set, NavigatedCallback runs on each
        /// navigation, GoBackCallback replaces the WebView's own back handling, and
        /// ClearHistoryCallback runs once a login flow lands.
        /// </summary>
        public delegate void NavigatedCallbackDelegate();
        public delegate bool GoBackCallbackDelegate();
        public delegate void ClearHistoryCallbackDelegate();
        public static NavigatedCallbackDelegate NavigatedCallback = null;
        public static GoBackCallbackDelegate GoBackCallback = null;
        public static ClearHistoryCallbackDelegate ClearHistoryCallback = null;


        /// <summary>
        /// Fetched again on each UpdateFavoriteIcon call, so Favorite_Click relies on at least one
        /// navigation having happened first.
        /// </summary>
        private FavoriteDataAccess _dataAccess;
        /// <summary>
        /// Holds the stored entry whose link equals the current URL; UpdateFavoriteIcon sets it and
        /// Favorite_Click deletes it.
        /// </summary>
        private Favorite _currentFavorite;
        private string _BrowserUrl;
        private string _RedirectUrl;
        /// <summary>
        /// Set when a logged-in landing page is reached while a redirect is pending. The next
        /// navigation that matches neither the logout nor the landing patterns hides the overlay,
        /// clears history and resets the flag.
        /// </summary>
        private bool _IsLoggedIn_GotoFinalDestination;

        /// <summary>
        /// Only when this is true does OnDisappearing detach the handler and drop the WebView and
        /// content, so the page is not usable after that.
        /// </summary>
        public bool CanDispose { get; set; }
        public static WebPage Instance
        {
            get;
            private set;
        }

        public WebPage(string url, string redirectUrl = "")
        {
            InitializeComponent();

            Browser.Source = url;
            // An empty redirect means landing pages clear history instead of redirecting.
            _RedirectUrl = redirectUrl;
            _IsLoggedIn_GotoFinalDestination = false;

            CanDispose = false;
            Browser.Navigated += Browser_Navigated;
            WebPage.Instance = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The bottom view is rebound to StartDataAccess.Get() each time the page appears.
            this.bottomView.BindingContext = StartDataAccess.Get();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if (CanDispose)
            {
                _dataAccess = null;
                _currentFavorite = null;
                Browser.Navigated -= Browser_Navigated;
                Browser = null;
                Content = null;
            }
        }

        private void Browser_Navigated(object sender, WebNavigatedEventArgs e)
        {
            // The URL is stored before the callback and the icon update because UpdateFavoriteIcon
            // reads _BrowserUrl.
            var currentUrl = _BrowserUrl = e.Url;

            NavigatedCallback?.Invoke();

            UpdateFavoriteIcon();

            // On the identity provider's response URL, the overlay is shown only when the pending
            // redirect targets the journal or prescription addresses. It then covers the hop
            // through the landing page and on to the redirect.
            if (currentUrl.Contains("funktionstjanster.se/samlv2/idp/unsolresp"))
            {
                if (_RedirectUrl.Contains(UrlConfiguration.JOURNALEN_URL) || _RedirectUrl.Contains(UrlConfiguration.RECEPT_URL))
                {
                    loadingPage.IsEnabled = true;
                    loadingPage.IsVisible = true;
                    pageActivityIndicator.IsEnabled = true;
                    pageActivityIndicator.IsVisible = true;
                    pageActivityIndicator.IsRunning = true;
                }
            }

            //Avoid https://idp.funktionstjanster.se/APB?appIdentity=SecureID!gif!smartphone!cookie! when coming back after BankID ID check
            if (currentUrl != null && currentUrl.EndsWith("idp.funktionstjanster.se/mg-local/auth/ccp11/grp/verify"))
            {
                GC.KeepAlive(this); GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced); GC.WaitForPendingFinalizers(); GC.WaitForPendingFinalizers();

                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // The verify URL is appended to a fixed scheme prefix, so the external app is
                // asked to return to this app with that URL. A failed launch is swallowed so the
                // rest of the navigation handling still runs.
                sb.Append("bankid:///?redirect=vardguiden://?redirect=");
                sb.Append(currentUrl);

                try
                {
                    Xamarin.Essentials.Launcher.OpenAsync(new Uri(sb.ToString()));
                }
                catch
                {
                }
            }

            //handle logout
            if (currentUrl != null)
            {
                // Any of these logout or single-logout URLs ends the session and goes to the start
                // page. RemoveHeaderAndFooter still runs afterwards.
                if (currentUrl.Contains(".se/mvk/login/logout") || currentUrl.Contains("/logout.xhtml") || currentUrl.Contains("/loggedout.html") || currentUrl.Contains("mg-local.idp.funktionstjanster.se/samlv2/idp/sloresp") || currentUrl.Contains("mg-local.idp.funktionstjanster.se/samlv2/idp/sloreq") || currentUrl.Contains(UrlConfiguration.TRANINGSPROGRAM_TEST_LOGOUT) || currentUrl.Contains(UrlConfiguration.TRANINGSPROGRAM_LOGOUT))
                {
                    SessionSingleton.Instance.Logout();
                    AppNavigation.GoToStart(this.Navigation);
                }

                //handle pages reached when logged in
                else if (currentUrl.EndsWith(".se/mvk/") || currentUrl.EndsWith(".se/mvk/start.xhtml") || currentUrl.Contains(".e-tjanster.1177.se/mvk/settings.xhtml") || currentUrl.Contains("e-tjanster.1177.se/mvk/scheduling/") || currentUrl.Contains("sob.1177.se/") || currentUrl.Contains("vardsynpunkter.sll.se") || currentUrl.Contains("minaintyg.se"))
                {
                    //Handle redirect if user is not logged in (aka gets redirected here after login)
                    if (!string.IsNullOrEmpty(_RedirectUrl))
                    {
                        // The WebView jumps to the redirect only if the session is not yet marked
                        // logged in. Either way the flag is set, so the following navigation
                        // closes the overlay.
                        if (!SessionSingleton.Instance.LoggedIn)
                        {
                            Browser.Source = _RedirectUrl;
                        }

                        _IsLoggedIn_GotoFinalDestination = true;
                    }
                    else
                    {
                        ClearHistoryCallback?.Invoke();
                    }

                    SessionSingleton.Instance.LoggedIn = true;
                }
                else if (_IsLoggedIn_GotoFinalDestination)
                {
                    _IsLoggedIn_GotoFinalDestination = false;

                    loadingPage.IsEnabled = false;
                    loadingPage.IsVisible = false;
                    pageActivityIndicator.IsEnabled = false;
                    pageActivityIndicator.IsVisible = false;
                    pageActivityIndicator.IsRunning = false;

                    ClearHistoryCallback?.Invoke();
                }

                // Runs for every non-null URL, so the chrome comes back as soon as navigation
                // leaves the special domain.
                RemoveHeaderAndFooter(currentUrl);
            }

        }

        private void RemoveHeaderAndFooter(string currentUrl)
        {
            //remove header and footer if is exorlive page
            if (currentUrl.Contains(UrlConfiguration.MINA_TRANINGSPROGRAM_DOMAIN))
            {
                this.bottomView.IsEnabled = false;
                this.bottomView.IsVisible = false;
                this.navbarHeader.IsEnabled = false;
                this.navbarHeader.IsVisible = false;
                // With the header and bottom view hidden, the WebView takes row 0 spanning three
                // rows. The else branch puts it back in row 1 alone.
                Grid.SetRow(Browser, 0);
                Grid.SetRowSpan(Browser, 3);
            }
            else
            {
                this.bottomView.IsEnabled = true;
                this.bottomView.IsVisible = true;
                this.navbarHeader.IsEnabled = true;
                this.navbarHeader.IsVisible = true;
                Grid.SetRow(Browser, 1);
                Grid.SetRowSpan(Browser, 1);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            var goBackFlag = false;

            // Back goes first to GoBackCallback, otherwise to the WebView history. Both paths end
            // by returning true, so the platform never handles back itself.
            if (GoBackCallback != null)
            {
                goBackFlag = GoBackCallback();
            }
            else
            {
                goBackFlag = Browser.CanGoBack;

                if (goBackFlag)
                {
                    Browser.GoBack();
                }
            }

            if (goBackFlag)
            {
                return true;
            }
            else
            {
                // The page pops itself, so back is handled and the platform pops nothing more.
                Navigation.PopAsync();

                return true;
            }
        }

        private void Back_Click(object sender, EventArgs e)
        {
            // The toolbar back button runs the same logic, and its return value is ignored.
            OnBackButtonPressed();
        }

        private void Favorite_Click(object sender, EventArgs e)
        {

            // A visible outline icon means the URL is not stored yet, so the click adds it;
            // otherwise the click deletes _currentFavorite.
            if (this.favoriteOff.IsVisible)
            {
                var link = _BrowserUrl;
                var title = PageTitle;

                // Example: for the title "News" followed by the suffix, indexPat is 4 and the
                // title becomes "News". The > 0 test leaves a title that is only the suffix
                // unchanged.
                var indexPat = title.IndexOf(" - 1177 Vårdguiden");
                if (indexPat > 0)
                {
                    // Removes " - 1177 Vårdguiden"
                    title = title.Remove(indexPat);
                }

                var favorite = new Favorite { Title = title, Link = link };

                _dataAccess.AddFavorite(favorite);
            }
            else
            {
                _dataAccess.DeleteFavorite(_currentFavorite);

                _currentFavorite = null;
            }

            // Refresh runs before UpdateFavoriteIcon so the lookup sees the change and the icons
            // switch.
            _dataAccess.Refresh();

            UpdateFavoriteIcon();
        }

        private void UpdateFavoriteIcon()
        {
            var currentPage = _BrowserUrl;

            _dataAccess = FavoriteDataAccess.Get();

            var storedFavorites = this._dataAccess.Favorites.Where(x => x.Link == currentPage);

            // On these journal, medication and identity-provider hosts both icons are hidden so
            // neither can be clicked, and _currentFavorite keeps its earlier value.
            if (currentPage.Contains("journalen.1177") || currentPage.Contains("lakemedelskollen.ehalsomyndigheten.se") || currentPage.Contains(".funktionstjanster.se"))
            {
                this.favoriteOff.IsVisible = false;
                this.favoriteOn.IsVisible = false;
            }
            else
            {
                if (storedFavorites.Any())
                {
                    // If several entries share the link, the first one is the one a later click
                    // deletes.
                    _currentFavorite = storedFavorites.First();

                    this.favoriteOff.IsVisible = false;
                    this.favoriteOn.IsVisible = true;
                }
                else
                {
                    this.favoriteOff.IsVisible = true;
                    this.favoriteOn.IsVisible = false;
                }
            }
        }

        // public method called when web page finished... used e.g.  Intents coming from response data...
        public void OnPageFinished(string url)
        {
            // Builds a synthetic success event from the current source and the given URL, then
            // runs the full navigation logic with a null sender.
            var wnArgs = new WebNavigatedEventArgs(default(WebNavigationEvent), Browser.Source, url, WebNavigationResult.Success);
            Browser_Navigated(null, wnArgs);
        }

        /// <summary>
        /// One-way string property with a null default. Favorite_Click reads it as the title of a
        /// new favorite.
        /// </summary>
        public static readonly BindableProperty PageTitleProperty =
            BindableProperty.Create(nameof(PageTitle),
                typeof(string),
                typeof(WebPage),
                default(string),
                BindingMode.OneWay);

        public string PageTitle
        {
            get => (string)GetValue(PageTitleProperty);
            set => SetValue(PageTitleProperty, value);
        }
    }
}
