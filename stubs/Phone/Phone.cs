// The console phone, part of the stand-in for the Android host: it launches MainActivity as
// Android would, prints the screen and the log, and carries out what the user types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using BraroVel;
using Torrilor.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace StandIn
{
	/// <summary>
	/// Drives the app like a phone for the console and the tests: the constructor creates
	/// MainActivity as on a first launch, and Settle runs the host's queue and renders until idle,
	/// which Run repeats after every command that succeeds. Run maps each command to a button
	/// click, editor text, back, a rotation, an answer to a pending file or permission request, or
	/// a web view event. When a command can't apply, Run returns an error message without settling.
	/// Screen prints the visible elements and only the log entries added since its previous call.
	/// </summary>
	public class Phone
	{
		int logShown;

		public Phone()
		{
			Activity = new MainActivity();
			Activity.Create(null);
			Settle();
		}

		public MainActivity Activity { get; }

		/// <summary>Runs the main thread's queue empty, creating the renderers of what comes on screen.</summary>
		void Settle()
		{
			do
			{
				Host.RunQueue();
				Activity.Render();
			}
			while (!Host.Idle);
		}

		/// <summary>Carries out one command and returns the screen, or null when the phone is turned off.</summary>
		public string Run(string line)
		{
			var words = line.Trim().Split(' ', 2);
			var argument = words.Length > 1 ? words[1].Trim() : "";
			string error = null;
			switch (words[0])
			{
				case "quit":
					return null;
				case "tap":
					var button = Visible<Button>().FirstOrDefault(b => b.IsEnabled && Names(b).Contains(argument));
					if (button == null)
						error = "no button \"" + argument + "\" on screen";
					else
						((IButtonController)button).SendClicked();
					break;
				case "type":
					var parts = argument.Split(' ', 2);
					var editors = Visible<InputView>().ToList();
					if (!int.TryParse(parts[0], out var n) || n < 1 || n > editors.Count)
						error = "no editor " + parts[0] + " on screen";
					else
						editors[n - 1].Text = parts.Length > 1 ? parts[1] : "";
					break;
				case "back":
					Activity.OnBackPressed();
					break;
				case "rotate":
					if (!int.TryParse(argument, out var degrees) || degrees % 90 != 0 || degrees < 0 || degrees > 270)
						error = "rotate takes 0, 90, 180 or 270";
					else
						Activity.Rotate((SurfaceOrientation)(degrees / 90));
					break;
				case "pick":
				case "cancel":
					var waiting = Host.WaitingForResult;
					if (waiting == null)
						error = "nothing asks for a file";
					else if (words[0] == "pick" && argument == "")
						error = "pick takes a path";
					else
					{
						Host.WaitingForResult = null;
						var picked = words[0] == "pick" ? new Intent { Data = Android.Net.Uri.Parse("file://" + Path.GetFullPath(argument)) } : null;
						waiting.Value.Activity.Deliver(waiting.Value.RequestCode, picked != null ? Result.Ok : Result.Canceled, picked);
					}
					break;
				case "allow":
				case "deny":
					var dialog = Host.PermissionDialog;
					if (dialog == null)
						error = "no permission dialog on screen";
					else
					{
						Host.PermissionDialog = null;
						var permissions = dialog.Value.Permissions;
						(words[0] == "allow" ? Host.Granted : Host.Denied).UnionWith(permissions);
						var results = permissions.Select(p => words[0] == "allow" ? Permission.Granted : Permission.Denied).ToArray();
						dialog.Value.Activity.OnRequestPermissionsResult(dialog.Value.RequestCode, permissions, results);
					}
					break;
				default:
					error = OnWebPage(words[0], argument);
					break;
			}
			if (error != null)
				return error;
			Settle();
			return Screen();
		}

		/// <summary>What the web page on screen does; the error, if any.</summary>
		string OnWebPage(string command, string argument)
		{
			var commands = new[] { "link", "title", "cookie", "download", "upload", "locate", "popup" };
			if (!commands.Contains(command))
				return "unknown command \"" + command + "\"";
			var web = Visible<Xamarin.Forms.WebView>().Select(w => Activity.GetRenderer(w)?.View).OfType<Android.Webkit.WebView>().FirstOrDefault();
			if (web == null)
				return "no web page on screen";
			switch (command)
			{
				case "link":
					web.FollowLink(argument);
					break;
				case "title":
					web.ReportTitle(argument);
					break;
				case "cookie":
					web.SetCookie(argument);
					break;
				case "download":
					int first = argument.IndexOf(';'), last = argument.LastIndexOf(';');
					if (first < 0 || last == first)
						return "download takes URL;DISPOSITION;MIME";
					web.StartDownload(argument.Substring(0, first), argument.Substring(first + 1, last - first - 1), argument.Substring(last + 1));
					break;
				case "upload":
					web.ShowFileChooser();
					break;
				case "locate":
					web.AskLocation();
					break;
				case "popup":
					var image = argument.StartsWith("image ");
					web.OpenWindow(image ? argument.Substring(6).Trim() : argument, image);
					break;
			}
			return null;
		}

		IEnumerable<T> Visible<T>() where T : Element =>
			FormsAppCompatActivity.Elements(Activity.ShownPage, true).Where(e => e.Visible).Select(e => e.Element).OfType<T>();

		static IEnumerable<string> Names(Button button) =>
			new[] { button.Text?.Trim(), (button as AcButton)?.ContentDescription, AutomationProperties.GetName(button) }.Where(n => !string.IsNullOrEmpty(n));

		static string OneLine(string text) => text?.Replace("\n", " ").Trim();

		/// <summary>What the screen shows, then what the log got since it was last shown.</summary>
		public string Screen()
		{
			var page = Activity.ShownPage;
			var screen = new StringBuilder();
			screen.AppendLine("== " + (page.Title ?? page.GetType().Name) + " ==");
			var editor = 0;
			foreach (var element in Visible<Element>())
			{
				var native = Activity.GetRenderer(element as VisualElement)?.View;
				var reader = OneLine(native?.ContentDescription);
				string shown = null;
				switch (element)
				{
					case Button button:
						var name = Names(button).FirstOrDefault();
						shown = "[" + OneLine(name) + "]";
						if (!string.IsNullOrEmpty(reader) && reader != OneLine(name))
							shown += " (reader: " + reader + ")";
						break;
					case Label label:
						var text = OneLine(label.Text ?? label.FormattedText?.ToString());
						if (string.IsNullOrEmpty(text))
							break;
						shown = text;
						if (!string.IsNullOrEmpty(reader) && reader != text)
							shown += " (reader: " + reader + ")";
						if (native is Android.Widget.TextView view && view.TextSizeUnit == Android.Util.ComplexUnitType.Dip)
							shown += " (" + view.TextSize + " dip)";
						break;
					case InputView input:
						shown = "<" + ++editor + ": " + input.Text + ">";
						break;
					case BoxView box:
						shown = box.WidthRequest > 0 ? "———" : "(covered)";
						break;
					case ActivityIndicator indicator when indicator.IsRunning:
						shown = "(loading)";
						break;
					case Xamarin.Forms.WebView _ when native is Android.Webkit.WebView web:
						shown = "web: " + web.Url + " | " + web.Title;
						break;
				}
				if (shown != null)
					screen.AppendLine("  " + shown);
			}
			if (Host.Log.Count > logShown)
			{
				screen.AppendLine("-- log --");
				foreach (var entry in Host.Log.Skip(logShown))
					screen.AppendLine("  " + entry);
				logShown = Host.Log.Count;
			}
			return screen.ToString().TrimEnd();
		}
	}
}
