/*
 * Declares two operations: clearing stored sessions and viewing a given URL.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Torrilor.Droid;
using System;

namespace Torrilor
{
	interface ICookie {
		void ClearSessions();
		void View (String url);
	}
}
