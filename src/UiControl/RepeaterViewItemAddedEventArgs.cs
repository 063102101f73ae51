/*
 * Carries the view made for a repeated item together with its source model. Both fields are
 * readonly, so handlers can read either reference but not replace it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace UiControl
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
