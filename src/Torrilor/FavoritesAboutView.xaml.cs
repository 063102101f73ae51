/*
 * Code-behind for a Xamarin.Forms view whose layout comes entirely from compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Torrilor {
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoritesAboutView : ContentView {
        public FavoritesAboutView() {
            InitializeComponent();
        }
    }
}
