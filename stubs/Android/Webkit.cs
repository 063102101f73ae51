// Stand-in for the Android host: the Android.Webkit types of Mono.Android that the app uses. The
// web view fetches nothing (there is no network here): the phone plays the page, and a load
// finishes when the main queue runs.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using StandIn;

namespace Android.Webkit
{
	public enum CacheModes
	{
		Default = -1,
		NoCache = 2
	}

	public enum HitTestResult
	{
		Unknown = 0,
		SrcAnchor = 7,
		SrcImageAnchor = 8
	}

	public interface IValueCallback
	{
		void OnReceiveValue(Java.Lang.Object value);
	}

	public interface IDownloadListener
	{
		void OnDownloadStart(string url, string userAgent, string contentDisposition, string mimetype, long contentLength);
	}

	public interface IWebResourceRequest
	{
		Android.Net.Uri Url { get; }
	}

	public class GeolocationPermissions
	{
		public interface ICallback
		{
			void Invoke(string origin, bool allow, bool retain);
		}
	}

	public class WebSettings
	{
		public bool JavaScriptEnabled { get; set; }
		public bool JavaScriptCanOpenWindowsAutomatically { get; set; }
		public bool BuiltInZoomControls { get; set; }
		public bool UseWideViewPort { get; set; }
		public int MinimumFontSize { get; set; } = 8;
		public CacheModes CacheMode { get; set; } = CacheModes.Default;
		public string UserAgentString { get; set; } = "Mozilla/5.0 (Linux; Android 11) Mobile";
		public bool AppCacheEnabled { get; private set; }
		public bool SupportMultipleWindows { get; private set; }
		public bool SupportZoom { get; private set; } = true;
		public bool GeolocationEnabled { get; private set; }

		public void SetAppCacheEnabled(bool flag) => AppCacheEnabled = flag;
		public void SetSupportMultipleWindows(bool support) => SupportMultipleWindows = support;
		public void SetSupportZoom(bool support) => SupportZoom = support;
		public void SetGeolocationEnabled(bool flag) => GeolocationEnabled = flag;
	}

	public class WebViewClient : Java.Lang.Object
	{
		public virtual void OnPageFinished(WebView view, string url)
		{
		}

		[Obsolete]
		public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;

		public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => false;
	}

	public class WebChromeClient : Java.Lang.Object
	{
		public virtual bool OnShowFileChooser(WebView webView, IValueCallback filePathCallback, FileChooserParams fileChooserParams) => false;

		public virtual void OnGeolocationPermissionsShowPrompt(string origin, GeolocationPermissions.ICallback callback)
		{
		}

		public virtual void OnReceivedTitle(WebView view, string title)
		{
		}

		public virtual bool OnCreateWindow(WebView view, bool isDialog, bool isUserGesture, Message resultMsg) => false;

		public abstract class FileChooserParams : Java.Lang.Object
		{
			public abstract Intent CreateIntent();

			/// <summary>The chosen files of a chooser's answer; null when none was chosen.</summary>
			public static Android.Net.Uri[] ParseResult(int resultCode, Intent data) =>
				resultCode == (int)Android.App.Result.Ok && data?.Data != null ? new[] { data.Data } : null;
		}
	}

	public class CookieManager
	{
		// The phone's pages set session cookies only.
		readonly Dictionary<string, List<string>> cookies = new Dictionary<string, List<string>>();

		public static CookieManager Instance { get; } = new CookieManager();

		static string HostOf(string url) => Uri.TryCreate(url, UriKind.Absolute, out var uri) ? uri.Host : url;

		/// <summary>Keeps the name=value part, in place of a cookie of the same name.</summary>
		public void SetCookie(string url, string value)
		{
			var pair = value.Split(';')[0].Trim();
			var host = HostOf(url);
			if (!cookies.TryGetValue(host, out var list))
				cookies[host] = list = new List<string>();
			list.RemoveAll(c => c.Split('=')[0] == pair.Split('=')[0]);
			list.Add(pair);
		}

		public string GetCookie(string url) =>
			cookies.TryGetValue(HostOf(url), out var list) && list.Count > 0 ? string.Join("; ", list) : null;

		public void RemoveSessionCookie() => cookies.Clear();

		public void RemoveSessionCookies(IValueCallback callback) => RemoveSessionCookie();

		public void Flush()
		{
		}
	}

	public class WebView : Android.Views.View
	{
		readonly List<string> history = new List<string>();
		readonly Dictionary<string, string> titles = new Dictionary<string, string>();
		int current = -1;
		WebViewClient client;
		WebChromeClient chromeClient;
		IDownloadListener downloadListener;
		global::Android.Webkit.HitTestResult hitTest;
		string focusedHref;
		bool destroyed;

		public WebView(Context context) : base(context)
		{
		}

		public WebSettings Settings { get; } = new WebSettings();
		public string Url { get; private set; }
		public string Title { get; private set; }

		public void SetWebViewClient(WebViewClient client) => this.client = client;
		public void SetWebChromeClient(WebChromeClient client) => chromeClient = client;
		public void SetDownloadListener(IDownloadListener listener) => downloadListener = listener;

		public void ClearCache(bool includeDiskFiles)
		{
		}

		public void LoadUrl(string url) => Host.Post(() =>
		{
			if (destroyed)
				return;
			history.RemoveRange(current + 1, history.Count - current - 1);
			history.Add(url);
			current = history.Count - 1;
			Finished(url);
		});

		/// <summary>A finished load; a page that gave no title has its URL as title.</summary>
		void Finished(string url)
		{
			Url = url;
			Title = titles.TryGetValue(url, out var title) ? title : url;
			chromeClient?.OnReceivedTitle(this, Title);
			client?.OnPageFinished(this, url);
		}

		public bool CanGoBack() => current > 0;

		public void GoBack()
		{
			if (!CanGoBack())
				return;
			current--;
			Host.Post(() =>
			{
				if (!destroyed)
					Finished(history[current]);
			});
		}

		/// <summary>The view is gone with its page: what it was loading never finishes.</summary>
		public void Destroy() => destroyed = true;

		/// <summary>Forgets every page but the one shown.</summary>
		public void ClearHistory()
		{
			if (current < 0)
				return;
			var shown = history[current];
			history.Clear();
			history.Add(shown);
			current = 0;
		}

		public class HitTestResult
		{
			public global::Android.Webkit.HitTestResult Type { get; set; }
			public string Extra { get; set; }
		}

		public HitTestResult GetHitTestResult() => new HitTestResult { Type = hitTest, Extra = hitTest == global::Android.Webkit.HitTestResult.SrcAnchor ? focusedHref : null };

		public void RequestFocusNodeHref(Message hrefMsg) => hrefMsg.Data.PutString("url", focusedHref);

		// What the page does, played by the phone.

		/// <summary>The page follows a link: it loads unless the client takes it over.</summary>
		public void FollowLink(string url)
		{
			if (client == null || !client.ShouldOverrideUrlLoading(this, new Request(url)))
				LoadUrl(url);
		}

		public void ReportTitle(string title)
		{
			Title = titles[Url] = title;
			chromeClient?.OnReceivedTitle(this, title);
		}

		public void SetCookie(string cookie) => CookieManager.Instance.SetCookie(Url, cookie);

		public void StartDownload(string url, string contentDisposition, string mimetype) =>
			downloadListener?.OnDownloadStart(url, Settings.UserAgentString, contentDisposition, mimetype, 0);

		/// <summary>The page asks for a file; what is chosen, or null, is given back to the page.</summary>
		public void ShowFileChooser()
		{
			var answer = new PageAnswer("file");
			if (chromeClient == null || !chromeClient.OnShowFileChooser(this, answer, new ChooserParams()))
				answer.OnReceiveValue(null);
		}

		public void AskLocation() => chromeClient?.OnGeolocationPermissionsShowPrompt(new Uri(Url).GetLeftPart(UriPartial.Authority), new PageAnswer("location"));

		/// <summary>The page opens a link, or an image link, in a new window.</summary>
		public void OpenWindow(string url, bool image)
		{
			if (!Settings.SupportMultipleWindows || chromeClient == null)
			{
				FollowLink(url);
				return;
			}
			hitTest = image ? global::Android.Webkit.HitTestResult.SrcImageAnchor : global::Android.Webkit.HitTestResult.SrcAnchor;
			focusedHref = url;
			chromeClient.OnCreateWindow(this, false, true, new Message());
			hitTest = global::Android.Webkit.HitTestResult.Unknown;
		}

		class Request : IWebResourceRequest
		{
			public Request(string url) => Url = Android.Net.Uri.Parse(url);
			public Android.Net.Uri Url { get; }
		}

		class ChooserParams : WebChromeClient.FileChooserParams
		{
			public override Intent CreateIntent() => new Intent(Intent.ActionGetContent);
		}

		/// <summary>What the app answers the page, as the page would get it.</summary>
		class PageAnswer : IValueCallback, GeolocationPermissions.ICallback
		{
			readonly string asked;
			bool answered;

			public PageAnswer(string asked) => this.asked = asked;

			public void OnReceiveValue(Java.Lang.Object value)
			{
				// As Android's web view, which takes one answer to a file request.
				if (answered)
					throw new InvalidOperationException("showFileChooser result was already called");
				answered = true;
				Host.Show($"page gets {asked}: {value?.ToString() ?? "none"}");
			}

			public void Invoke(string origin, bool allow, bool retain) => Host.Show($"page gets {asked} for {origin}: {(allow ? "allowed" : "denied")}");
		}
	}
}
