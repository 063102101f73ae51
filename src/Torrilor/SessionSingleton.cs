/*
 * Keeps one lazily created, app-wide set of session flags. Logout clears cookie sessions through
 * the platform service, resets LoggedIn and forces a full garbage collection. It then broadcasts
 * "logout", so subscribers see the reset state.
 */
using System;
using Xamarin.Forms;

namespace Torrilor
{
	class SessionSingleton
	{
        private static SessionSingleton _instance;
        public bool LoggedIn { get; set; }

        public bool Notification { get; set; }

		public static SessionSingleton Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SessionSingleton();
                }
                return _instance;
            }
        }

        public void Logout()
        {
            DependencyService.Get<ICookie>().ClearSessions();
            Instance.LoggedIn = false;
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
            GC.WaitForPendingFinalizers();
            MessagingCenter.Send(this, "logout");
        }
    }
}
