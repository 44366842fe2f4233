/*
 * Constructor only builds the page from its XAML through InitializeComponent.
 */
using Xamarin.Forms;

namespace garsator.app.elsalin
{
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
