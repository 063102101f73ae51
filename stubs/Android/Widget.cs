// Stand-in for the Android host: the Android.Widget types of Mono.Android that the app uses.
using Android.Content;
using StandIn;

namespace Android.Widget
{
	public enum ToastLength
	{
		Long = 1
	}

	public class Toast : Java.Lang.Object
	{
		readonly string text;

		Toast(string text)
		{
			this.text = text;
		}

		public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

		public void Show() => Host.Show("toast: " + text);
	}

	public class TextView : Android.Views.View
	{
		public TextView(Context context) : base(context)
		{
		}

		public string Text { get; set; }

		/// <summary>The text size and the unit it was given in.</summary>
		public float TextSize { get; private set; }

		public Android.Util.ComplexUnitType TextSizeUnit { get; private set; } = Android.Util.ComplexUnitType.Sp;

		public void SetTextSize(Android.Util.ComplexUnitType unit, float size)
		{
			TextSizeUnit = unit;
			TextSize = size;
		}
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context)
		{
		}
	}
}
