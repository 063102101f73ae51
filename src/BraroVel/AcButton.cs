/*
 * A Button with a bindable ContentDescription string that is null by default. The Android renderer
 * copies it into the native accessibility description.
 */
using Xamarin.Forms;

namespace BraroVel
{
	public class AcButton : Button
	{
		public AcButton() : base()
		{
		}

		public static readonly BindableProperty ContentDescriptionProperty =
			BindableProperty.Create(nameof(ContentDescription), typeof(string), typeof(AcButton));

		public string ContentDescription
		{
			get { return (string)GetValue(ContentDescriptionProperty); }
			set { SetValue(ContentDescriptionProperty, value); }
		}

	}
}
