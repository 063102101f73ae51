/*
 * A Label with a bindable ContentDescription string, null by default, and a bindable FixedFontSize
 * flag, false by default. The Android renderer reads both.
 */
using Xamarin.Forms;

namespace BraroVel
{
	public class AcLabel : Label
	{
		public AcLabel() : base()
		{
		}

		public static readonly BindableProperty ContentDescriptionProperty =
			BindableProperty.Create(nameof(ContentDescription), typeof(string), typeof(AcLabel));

		public string ContentDescription
		{
			get { return (string)GetValue(ContentDescriptionProperty); }
			set { SetValue(ContentDescriptionProperty, value); }
		}

		/// <summary>
		/// When this is true, the Android renderer sets the native text size in dips.
		/// </summary>
		public static readonly BindableProperty FixedFontSizeProperty =
			BindableProperty.Create(nameof(FixedFontSize), typeof(bool), typeof(AcLabel), false);

		public bool FixedFontSize
		{
			get { return (bool)GetValue(FixedFontSizeProperty); }
			set { SetValue(FixedFontSizeProperty, value); }
		}
	}
}
