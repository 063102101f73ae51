/*
 * Tests the accessible controls' renderers directly: Render hands an element to a renderer built
 * on the started phone's activity and reads back the native TextView. One test goes through the
 * About page on screen instead, where Screen adds the reader text whenever it differs from the
 * visible text. The other checks look at ContentDescription and the text size unit.
 */
using Android.Util;
using Android.Widget;
using BraroVel;
using BraroVel.Droid;
using StandIn;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Torrilor.Tests
{
	/// <summary>What the accessible controls' renderers give a screen reader, and fixed text sizes.</summary>
	public class RendererTests
	{
		static TextView Render(IVisualElementRenderer renderer, VisualElement element)
		{
			renderer.SetElement(element);
			return (TextView)renderer.View;
		}

		[Fact]
		public void ScreenReaderTextsOnTheAboutPageSpellTheNumber()
		{
			var phone = FreshPhone.Start();

			var screen = phone.Run("tap Om");

			// The reader text spells the number out as a word and adds a heading marker, while the
			// visible text keeps the digits.
			Assert.Contains("Välkommen till 1177 Vårdguiden (reader: Välkommen till elvasjuttiosju Vårdguiden, Rubrik.)", screen);
			Assert.Contains("Support (reader: Support, Rubrik)", screen);
		}

		[Fact]
		public void AcButtonWithoutDescriptionGetsAnEmptyOne()
		{
			var phone = FreshPhone.Start();

			var text = Render(new AcButtonRenderer(phone.Activity), new AcButton { Text = "1177" });

			// A button without a description gets an empty string, not null.
			Assert.Equal("", text.ContentDescription);
		}

		[Fact]
		public void AcLabelFallsBackToTextThenFormattedText()
		{
			var phone = FreshPhone.Start();
			var formatted = new FormattedString();
			formatted.Spans.Add(new Span { Text = "Ring 1177" });

			// An empty ContentDescription counts as missing: the label falls back to Text, then to
			// the formatted text's spans with the number spelled out, and with neither it gives an
			// empty string.
			Assert.Equal("Läs mer", Render(new AcLabelRenderer(phone.Activity), new AcLabel { ContentDescription = "", Text = "Läs mer" }).ContentDescription);
			Assert.Equal("Ring elvasjuttiosju", Render(new AcLabelRenderer(phone.Activity), new AcLabel { FormattedText = formatted }).ContentDescription);
			Assert.Equal("", Render(new AcLabelRenderer(phone.Activity), new AcLabel()).ContentDescription);
		}

		[Fact]
		public void FixedFontSizeSetsTheSizeInDip()
		{
			var phone = FreshPhone.Start();

			var fixedText = Render(new AcLabelRenderer(phone.Activity), new AcLabel { Text = "A", FontSize = 14, FixedFontSize = true });
			var scaledText = Render(new AcLabelRenderer(phone.Activity), new AcLabel { Text = "A", FontSize = 14 });

			// With FixedFontSize the size is set in dip, which Android doesn't scale with the
			// user's font setting; without it the unit stays at the default Sp.
			Assert.Equal((ComplexUnitType.Dip, 14f), (fixedText.TextSizeUnit, fixedText.TextSize));
			Assert.Equal(ComplexUnitType.Sp, scaledText.TextSizeUnit);
		}
	}
}
