// Stand-in for Xamarin.Forms.Platform.Android's ViewCellRenderer (renderer of ViewCell).
using Android.Content;
using Android.Views;

namespace Xamarin.Forms.Platform.Android
{
    public class ViewCellRenderer : CellRenderer
    {
        protected override global::Android.Views.View GetCellCore(Cell item, global::Android.Views.View convertView, ViewGroup parent, Context context)
        {
            // Gives back convertView or an empty group and never renders the cell's view into it,
            // unlike Xamarin.Forms on Android.
            return convertView ?? new ViewGroup();
        }
    }
}
