using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace garsator.app.elsalin
{
    public partial class App : Application
    {
    }
}
