/*
 * Declares a repeating layout control and the delegate for its item-created event. Setting either
 * bindable property rebuilds every child from scratch. ItemCreated fires once per built view, in
 * source order, after that view is added.
 */
using System.Collections;
using Xamarin.Forms;

namespace UiControl
{
	public delegate void RepeaterViewItemAddedEventHandler(object sender, RepeaterViewItemAddedEventArgs args);

	/// <summary>
	/// A StackLayout with one child per item of ItemsSource, built from ItemTemplate (a ViewCell's
	/// View) with the item as its BindingContext; built again when the source or template changes.
	/// </summary>
	public class RepeaterView : StackLayout
	{
		/// <summary>
		/// Raised after each child is added, with the view and its item, so subscribers can adjust
		/// each view.
		/// </summary>
		public event RepeaterViewItemAddedEventHandler ItemCreated;

		public static readonly BindableProperty ItemsSourceProperty =
			BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterView), null,
				propertyChanged: (bindable, oldValue, newValue) => ((RepeaterView)bindable).Populate());

		public static readonly BindableProperty ItemTemplateProperty =
			BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterView), null,
				propertyChanged: (bindable, oldValue, newValue) => ((RepeaterView)bindable).Populate());

		public IEnumerable ItemsSource
		{
			get { return (IEnumerable)GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}

		public DataTemplate ItemTemplate
		{
			get { return (DataTemplate)GetValue(ItemTemplateProperty); }
			set { SetValue(ItemTemplateProperty, value); }
		}

		void Populate()
		{
			Children.Clear();
			// A null source or template leaves the layout empty, since the children were already
			// cleared.
			if (ItemsSource == null || ItemTemplate == null)
				return;

			// The source is enumerated only here, so changes inside the collection show only after
			// a property is set again.
			foreach (var item in ItemsSource)
			{
				var content = ItemTemplate.CreateContent();
				// Any template result other than a ViewCell or a View fails the cast.
				var view = content is ViewCell cell ? cell.View : (View)content;
				view.BindingContext = item;
				Children.Add(view);
				ItemCreated?.Invoke(this, new RepeaterViewItemAddedEventArgs(view, item));
			}
		}
	}
}
