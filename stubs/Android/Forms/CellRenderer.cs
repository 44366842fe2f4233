// Stand-in for Xamarin.Forms.Platform.Android's CellRenderer: makes the native view of a cell and
// follows the cell's property changes. Headless nothing is drawn.
using System.ComponentModel;
using Android.Content;
using Android.Views;

namespace Xamarin.Forms.Platform.Android
{
    public class CellRenderer
    {
        protected virtual global::Android.Views.View GetCellCore(Cell item, global::Android.Views.View convertView, ViewGroup parent, Context context)
        {
            return convertView ?? new global::Android.Views.View();
        }

        protected virtual void OnCellPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
        }
    }
}
