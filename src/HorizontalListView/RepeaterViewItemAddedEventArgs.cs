/*
 * Event data that pairs the view made for an item with the model object it shows. Both are set
 * once in the constructor and are read-only.
 */
using System;
using Xamarin.Forms;

namespace HorizontalListView
{
	/// <summary>
	/// Event args for extending item layouts
	/// </summary>
	public class RepeaterViewItemAddedEventArgs : EventArgs
	{
		readonly View view;
		readonly object model;

		public RepeaterViewItemAddedEventArgs(View view, object model)
		{
			this.view = view;
			this.model = model;
		}

		public View View
		{
			get { return view; }
		}

		public object Model
		{
			get { return model; }
		}
	}

}
