/*
 * Code-behind for a reusable XAML view, meant to be placed inside pages; the constructor only
 * loads its compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Torrilor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TopBannerView : ContentView
    {
        public TopBannerView()
        {
            InitializeComponent();
        }
    }
}
