// Stand-in for the Android host: Xamarin.Forms.Platform.Android (Forms.Init, the activity, the
// renderers) and Xamarin.Forms.ExportRendererAttribute, which live in the Android platform assembly.
// Xamarin.Forms itself is the real package.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using StandIn;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class ExportRendererAttribute : HandlerAttribute
	{
		public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
		{
		}
	}

	public static class Forms
	{
		public static void Init(Context activity, Bundle bundle)
		{
			// This stub registers renderers for Button, Label and WebView only; the real
			// Forms.Init registers one for every built-in control, so other controls get no
			// renderer here.
			Device.PlatformServices = new AndroidPlatformServices();
			DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
			Registrar.Registered.Register(typeof(Button), typeof(ButtonRenderer));
			Registrar.Registered.Register(typeof(Label), typeof(LabelRenderer));
			Registrar.Registered.Register(typeof(WebView), typeof(WebViewRenderer));
			// The app's [ExportRenderer] and [Dependency] attributes come after, so they win.
			Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
		}

		class SystemResourcesProvider : ISystemResourcesProvider
		{
			public IResourceDictionary GetSystemResources() => new ResourceDictionary();
		}

		class AndroidPlatformServices : IPlatformServices
		{
			/// <summary>
			/// Always false here, unlike Android, where it is true on any thread but the main one.
			/// </summary>
			public bool IsInvokeRequired => false;
			public string RuntimePlatform => Device.Android;
			/// <summary>
			/// Always Light in this stub; on Android it follows the phone's dark theme setting.
			/// </summary>
			public OSAppTheme RequestedTheme => OSAppTheme.Light;

			public void BeginInvokeOnMainThread(Action action) => Host.Post(action);
			public Ticker CreateTicker() => new NoTicker();
			public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
			/// <summary>
			/// Both hashes return their input unchanged in this stub, where the real services
			/// return a hash of it.
			/// </summary>
			public string GetHash(string input) => input;
			public string GetMD5Hash(string input) => input;
			public Color GetNamedColor(string name) => Color.Default;
			/// <summary>
			/// Every view measures 0 by 0 here; Android measures the native view.
			/// </summary>
			public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));
			/// <summary>
			/// Gives an empty stream without fetching the URI, unlike Android's.
			/// </summary>
			public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult(Stream.Null);
			/// <summary>
			/// Throws here, where Android gives the app's isolated storage.
			/// </summary>
			public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
			public void OpenUriAction(Uri uri) => Host.Show("opens: " + uri.OriginalString);
			public void QuitApplication() => Host.Show("the app quits");
			/// <summary>
			/// Runs the callback once on the main queue, ignoring the interval and the returned
			/// value; Forms on Android calls it again after each interval while it returns true.
			/// </summary>
			public void StartTimer(TimeSpan interval, Func<bool> callback) => Host.Post(() => callback());

			public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
			{
				switch (size)
				{
					case NamedSize.Micro: return 10;
					case NamedSize.Small: return 14;
					case NamedSize.Medium: return 17;
					case NamedSize.Large: return 22;
					default: return 14;
				}
			}

			class NoTicker : Ticker
			{
				protected override void EnableTimer()
				{
				}

				protected override void DisableTimer()
				{
				}
			}
		}
	}
}

namespace Xamarin.Forms.Platform.Android
{
	public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
	{
		public ElementChangedEventArgs(TElement oldElement, TElement newElement)
		{
			OldElement = oldElement;
			NewElement = newElement;
		}

		public TElement OldElement { get; }
		public TElement NewElement { get; }
	}

	public interface IVisualElementRenderer : IRegisterable
	{
		VisualElement Element { get; }
		global::Android.Views.View View { get; }
		void SetElement(VisualElement element);
	}

	public abstract class ViewRenderer<TView, TNativeView> : IVisualElementRenderer
		where TView : View where TNativeView : global::Android.Views.View
	{
		protected ViewRenderer(Context context)
		{
			Context = context;
		}

		protected Context Context { get; }
		protected bool AutoPackage { get; set; } = true;
		public TView Element { get; private set; }
		public TNativeView Control { get; private set; }

		VisualElement IVisualElementRenderer.Element => Element;
		global::Android.Views.View IVisualElementRenderer.View => Control;

		protected void SetNativeControl(TNativeView control) => Control = control;

		public void SetElement(VisualElement element)
		{
			var oldElement = Element;
			if (oldElement != null)
				oldElement.PropertyChanged -= OnElementPropertyChanged;
			Element = (TView)element;
			Element.PropertyChanged += OnElementPropertyChanged;
			OnElementChanged(new ElementChangedEventArgs<TView>(oldElement, Element));
		}

		protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
		{
		}

		protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
		}
	}

	public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
	{
		public ButtonRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
		{
			base.OnElementChanged(e);
			if (e.NewElement == null)
				return;
			if (Control == null)
				SetNativeControl(new global::Android.Widget.Button(Context));
			// The text is copied only when the element is set; this stub ignores later Text
			// changes, which the real renderer applies.
			Control.Text = e.NewElement.Text;
		}
	}

	public class LabelRenderer : ViewRenderer<Label, global::Android.Widget.TextView>
	{
		public LabelRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
		{
			base.OnElementChanged(e);
			if (e.NewElement == null)
				return;
			if (Control == null)
				SetNativeControl(new global::Android.Widget.TextView(Context));
			Control.Text = e.NewElement.Text ?? e.NewElement.FormattedText?.ToString();
			Control.SetTextSize(global::Android.Util.ComplexUnitType.Sp, (float)e.NewElement.FontSize);
		}
	}

	/// <summary>Loads the element's Source when the element is set and whenever Source changes.</summary>
	public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
	{
		public WebViewRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
		{
			if (e.NewElement != null && Control == null)
				SetNativeControl(new global::Android.Webkit.WebView(Context));
			base.OnElementChanged(e);
			LoadSource();
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			if (e.PropertyName == WebView.SourceProperty.PropertyName)
				LoadSource();
		}

		void LoadSource()
		{
			if (Element?.Source is UrlWebViewSource source && Control != null)
				Control.LoadUrl(source.Url);
		}
	}

	/// <summary>
	/// The activity hosting Forms: shows the application's MainPage, sends Appearing and
	/// Disappearing as pages are pushed and popped, and creates each shown control's renderer once.
	/// </summary>
	public class FormsAppCompatActivity : Activity
	{
		readonly Dictionary<VisualElement, IVisualElementRenderer> renderers = new Dictionary<VisualElement, IVisualElementRenderer>();
		Xamarin.Forms.Application application;
		Page shown;

		protected void LoadApplication(Xamarin.Forms.Application application)
		{
			this.application = application;
			Host.Post(() =>
			{
				var page = application.MainPage;
				if (page is NavigationPage navigation)
				{
					// As on Android, a pop ends once the page renderer's animation has run on the main thread.
					((INavigationPageController)navigation).PopRequested += (sender, e) => e.Task = OnMainThread();
					navigation.ChildRemoved += (sender, e) => Forget(e.Element);
					navigation.PropertyChanged += (sender, e) =>
					{
						if (e.PropertyName == NavigationPage.CurrentPageProperty.PropertyName)
							Show(navigation.CurrentPage);
					};
					page = navigation.CurrentPage;
				}
				Show(page);
			});
		}

		static Task<bool> OnMainThread()
		{
			var done = new TaskCompletionSource<bool>();
			Host.Post(() => done.SetResult(true));
			return done.Task;
		}

		/// <summary>Disappearing goes to the page left, Appearing to the page shown.</summary>
		void Show(Page page)
		{
			if (page == shown)
				return;
			shown?.SendDisappearing();
			shown = page;
			page.SendAppearing();
			Render();
		}

		/// <summary>A page left the navigation stack: its renderers go, and a web view is destroyed with them.</summary>
		void Forget(Element page)
		{
			foreach (var (element, _) in Elements(page, true))
			{
				if (element is VisualElement visual && renderers.Remove(visual, out var renderer))
					(renderer.View as global::Android.Webkit.WebView)?.Destroy();
			}
		}

		/// <summary>The page on screen.</summary>
		public Page ShownPage => shown;

		public IVisualElementRenderer GetRenderer(VisualElement element) => element != null && renderers.TryGetValue(element, out var renderer) ? renderer : null;

		/// <summary>Creates the renderer of each Button, Label and WebView on the shown page that has none.</summary>
		public void Render()
		{
			if (shown == null)
				return;
			foreach (var (element, _) in Elements(shown, true))
			{
				if (!(element is Button || element is Label || element is WebView) || renderers.ContainsKey((VisualElement)element))
					continue;
				var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element, this);
				if (renderer == null)
					continue;
				renderers[(VisualElement)element] = renderer;
				renderer.SetElement((VisualElement)element);
			}
		}

		/// <summary>Every element under root, ListView cells included, and whether it is visible.</summary>
		public static IEnumerable<(Element Element, bool Visible)> Elements(Element root, bool visible)
		{
			visible = visible && (!(root is VisualElement visual) || visual.IsVisible);
			yield return (root, visible);
			IEnumerable<Element> children = ((IElementController)root).LogicalChildren;
			if (root is ListView list)
				children = ((ITemplatedItemsView<Cell>)list).TemplatedItems.Cast<Element>();
			if (root is ViewCell cell)
				children = new[] { cell.View };
			foreach (var child in children.ToList())
			{
				if (child == null)
					continue;
				foreach (var item in Elements(child, visible))
					yield return item;
			}
		}

		/// <summary>The back key.</summary>
		public void OnBackPressed()
		{
			if (application?.MainPage?.SendBackButtonPressed() != true)
				Host.Show("the app goes to the background");
		}

		/// <summary>The phone is turned.</summary>
		public void Rotate(SurfaceOrientation rotation)
		{
			WindowManager.DefaultDisplay.Rotation = rotation;
			OnConfigurationChanged(new Configuration());
		}
	}
}
