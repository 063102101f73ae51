/*
 * Static helpers that turn start-menu items into navigation. SelectStartItem sets the selected
 * flag on every stored item whose title matches and clears it on the others, writing each change
 * back. ExecuteStartItem branches on the link type. Web and redirect links push a new WebPage that
 * is kept in a shared static field. Device links go to the system launcher. Page links trim the
 * stack with CleanStack before pushing, or pop to root.
 */
using System;
using Android.App;
using Android.Widget;
using Torrilor.Database;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Torrilor
{
    public class AppNavigation
	{
		static WebPage _WebPageInstance;
		/// <summary>
		/// Items are matched by title, so duplicate titles all become selected. Unselected rows are
		/// written only when their flag actually changes.
		/// </summary>
		public static void SelectStartItem(Start item)
		{
			StartDataAccess sda = StartDataAccess.Get();

			foreach(var start in sda.Starts)
			{
				if(item.Title == start.Title)
				{
					start.IsSelected = true;
					sda.Update(start);
				}
				else
				{
					if(start.IsSelected)
					{
						start.IsSelected = false;
						sda.Update(start);
					}
				}
			}
		}

		public static void DeleteWebPage()
		{
			if(_WebPageInstance != null)
			{
				_WebPageInstance = null;
			}
		}

		public static async void GoToStart(INavigation navigation)
		{
			await navigation.PopToRootAsync();
			
			Toast.MakeText(global::Android.App.Application.Context, "Du är utloggad från e-tjänsterna", ToastLength.Long).Show();
		}


		public static void ExecuteStartItem(INavigation navigation, Start item)
		{
			switch (item.LinkType)
			{
				case StartLinkType.WebLink:
					{
						DeleteWebPage();
						navigation.PushAsync(_WebPageInstance = new WebPage(item.Link, ""));
						break;
					}
				case StartLinkType.RedirectLink:
					{
						DeleteWebPage();
						// When logged in, only the second link is passed. Otherwise WebPage
						// receives both links.
						if(SessionSingleton.Instance.LoggedIn)
                        {
							navigation.PushAsync(_WebPageInstance = new WebPage(item.Link2, ""));
						}
						else
                        {
							navigation.PushAsync(_WebPageInstance = new WebPage(item.Link, item.Link2));
						}
						break;
					}
				case StartLinkType.DeviceLink:
					{
                        try
                        {
							// The catch covers exceptions thrown while building the Uri or
							// starting the call. The returned task is not awaited.
							Launcher.OpenAsync(new Uri(item.Link));
						}
						catch
                        {

                        }						
						break;
					}
				case StartLinkType.PageLink:
					{
						if (item.Link == "Favorites")
						{
							CleanStack(navigation);

							if (FavoriteDataAccess.Get().Any)
							{
								navigation.PushAsync(new FavoritesPage());
							}
							else
							{
								navigation.PushAsync(new FavoritesAboutPage());
							}
						}

						if (item.Link == "About")
						{
							CleanStack(navigation);
							navigation.PushAsync(new AppAboutPage());
						}

						if (item.Link == "Home" && navigation.NavigationStack.Count > 0)
						{
							navigation.PopToRootAsync();							
						}

						break;
					}
			}
		}

		/// <summary>
		/// Removes every non-StartPage page except the top one, restarting enumeration after each
		/// removal. For example, [Start, A, B] loses A, then the restarted pass stops at B.
		/// </summary>
		private static void CleanStack(INavigation navigation)
		{
			var count = navigation.NavigationStack.Count;
			var i = 0;
			var pages = navigation.NavigationStack.GetEnumerator();
			while (pages.MoveNext())
			{
				i++;
				if (i == count)
				{
					break;
				}
				var p = pages.Current;
				if (!(p is StartPage))
				{
					navigation.RemovePage(p);
					count = navigation.NavigationStack.Count;
					i = 0;
					pages = navigation.NavigationStack.GetEnumerator();
				}
			}
		}
	}
}
