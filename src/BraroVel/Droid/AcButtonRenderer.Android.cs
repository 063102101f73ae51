using System;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using BraroVel;
using BraroVel.Droid;

[assembly: ExportRenderer(typeof(AcButton), typeof(AcButtonRenderer))]
namespace BraroVel.Droid
{
	/// <summary>
	/// Renderer for AcButton with accessibility support on Android
	/// </summary>
	public class AcButtonRenderer : ButtonRenderer
	{
		public AcButtonRenderer(Context c) : base(c)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
		{
			base.OnElementChanged(e);

			// NewElement is null when the renderer is being detached, so nothing is set then.
			if (Control != null && e.NewElement != null)
			{
				// Null becomes empty so Replace below cannot throw.
				string content = ((AcButton)Element).ContentDescription ?? string.Empty;

				// Replace 1177 with phonetic spelling for better pronunciation
				content = content.Replace("1177", "elvasjuttiosju");

				// Applied only on element change; a later ContentDescription update does not reach
				// the native view.
				Control.ContentDescription = content;
			}
		}
	}
}
