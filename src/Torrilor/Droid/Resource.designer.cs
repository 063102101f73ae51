#pragma warning disable 1591

namespace Torrilor.Droid {
	
	
	/// <summary>
	/// Class containing all references to resources in the
	/// application.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "12.2.8.165")]
	public partial class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
	}
}
