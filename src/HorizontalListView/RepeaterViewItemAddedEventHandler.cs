/*
 * Declares the handler signature for an event carrying RepeaterViewItemAddedEventArgs, with the
 * raiser as sender.
 */
using Android.Content;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace HorizontalListView
{
	public delegate void RepeaterViewItemAddedEventHandler(object sender, RepeaterViewItemAddedEventArgs args);
}
