/*
 * Android renderer that fills in the native accessibility description when an AcLabel is attached,
 * and can pin the label's text size.
 */
using System;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using BraroVel;
using BraroVel.Droid;
using Android.Util;

[assembly: ExportRenderer(typeof(AcLabel), typeof(AcLabelRenderer))]
namespace BraroVel.Droid
{
	/// <summary>
	/// Renderer for AcLabel with accessibility and fixed font size support on Android
	/// </summary>
	public class AcLabelRenderer : LabelRenderer
	{
		public AcLabelRenderer(Context c) : base(c)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
		{
			base.OnElementChanged(e);

			if (Control != null && e.NewElement != null)
			{
				string content = ((AcLabel)Element).ContentDescription;

				// The description falls back from itself to the plain text, then to the formatted
				// text's string, then to an empty string, so Replace is never called on null.
				if (String.IsNullOrEmpty(content))
				{
					content = Element.Text;
				}

				if (String.IsNullOrEmpty(content))
				{
					content = Element.FormattedText?.ToString();
				}

				if (content == null)
					content = string.Empty;

				// Replace 1177 with phonetic spelling for better pronunciation
				content = content.Replace("1177", "elvasjuttiosju");

				Control.ContentDescription = content;

				if (((AcLabel)Element).FixedFontSize)
				{
					// Dip units are not scaled by the system font-size setting, unlike sp units.
					Control.SetTextSize(ComplexUnitType.Dip, (float)e.NewElement.FontSize);
				}

			}
		}
	}
}
