/*
 * Code-behind for a XAML page that has no logic of its own; the constructor only loads its
 * compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Torrilor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Test : ContentPage
    {
        public Test()
        {
            InitializeComponent();
        }
    }
}
