/*
 * Android cell renderer that fills a cell's native view with the ExtendedViewCell's
 * SelectedBackgroundColor while it is selected, and puts the view's own background back when it is
 * deselected. GetCellCore records the native view and its original background drawable and clears
 * the selection flag. OnCellPropertyChanged then switches between the two backgrounds on each
 * IsSelected change.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;

using System.ComponentModel;

using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;

using garsator.app.elsalin.UI;

using View = Android.Views.View;


namespace garsator.app.elsalin.Droid.Extend
{
    /// <summary>
    /// Taken from https://github.com/xamarin/Xamarin.Forms/blob/5.0.0/Xamarin.Forms.Platform.Android/CellRenderers/ViewCellRenderer.cs
    /// to try to get closer to iOS 13 behaviour in terms of cell selection
    /// </summary>
    public class ExtendedViewCellRenderer : ViewCellRenderer
    {
        /// <summary>
        /// Native view last returned by GetCellCore; every background change below is applied to
        /// it.
        /// </summary>
        View _cellCore;
        /// <summary>
        /// Background drawable the view had when it was obtained, restored on deselection.
        /// </summary>
        Drawable _unselectedBackground;
        bool _selected;

        protected override View GetCellCore(Cell item, View convertView, ViewGroup parent, Context context)
        {
            _cellCore = base.GetCellCore(item, convertView, parent, context);
            _selected = false;
            _unselectedBackground = _cellCore.Background;

            return _cellCore;
        }

        protected override void OnCellPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            base.OnCellPropertyChanged(sender, args);

            // iOS 13 doesn't handle backgroundcolor when item is tapped as a Android's List View
            if (args.PropertyName == "IsSelected")
            {
                // The flag is flipped on each IsSelected notification instead of being read from
                // the cell, so it follows the cell only from the false state set in GetCellCore.
                _selected = !_selected;

                if (_selected)
                {
                    // The sender must be an ExtendedViewCell; otherwise viewCell is null when the
                    // next line reads its colour.
                    var viewCell = sender as ExtendedViewCell;
                    _cellCore.SetBackgroundColor(viewCell.SelectedBackgroundColor.ToAndroid());
                }
                else
                {
                    _cellCore.SetBackground(_unselectedBackground);
                }
            }
        }
    }
}
