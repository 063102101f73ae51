/*
 * Android implementation of ICookie, registered with the Xamarin.Forms dependency service. It
 * clears session cookies from the shared CookieManager and logs a host's cookie names without
 * their values.
 */
using System;
using System.Linq;
using Android.OS;
using Android.Webkit;
using Torrilor.Droid;

[assembly: Xamarin.Forms.Dependency(typeof(Cookie))]
namespace Torrilor.Droid
{
    public class Cookie : ICookie
    {
        public void ClearSessions()
        {
            CookieManager c = CookieManager.Instance;
            c.RemoveSessionCookie();
            // The null argument means no completion callback is passed. Flush then writes the
            // cookie store out.
            c.RemoveSessionCookies(null);
            c.Flush();
        }

        public void View(String host)
        {
            String cookie = CookieManager.Instance.GetCookie(host);
            Console.WriteLine("View host: " + host + "   Cookies: " + CookieNames(cookie));
        }

        private static String CookieNames(String cookie)
        {
            if (String.IsNullOrEmpty(cookie))
                return cookie;
            // For example, "a=1; b=2" becomes "a; b". A null or empty string is returned
            // unchanged.
            return String.Join("; ", cookie.Split(';').Select(part => part.Split('=')[0].Trim()));
        }
    }
}
