/*
 * Builds the application's shared styles in code and installs them as its resources. Unkeyed
 * styles become implicit defaults for their target type, while keyed styles apply only where a
 * control names the key.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace garsator.app.elsalin
{
    public partial class App : Application
    {
        private static Setter Set(BindableProperty property, object value)
        {
            return new Setter { Property = property, Value = value };
        }

        /// <summary>
        /// Setters are added in argument order, and with no setters the result is an empty style
        /// for the target type.
        /// </summary>
        private static Style CreateStyle(Type targetType, params Setter[] setters)
        {
            var style = new Style(targetType);
            foreach (var setter in setters)
            {
                style.Setters.Add(setter);
            }
            return style;
        }

        /// <summary>
        /// The lbItemTitle_* keys share this style and differ only in the font size passed in.
        /// </summary>
        private static Style CreateItemTitleStyle(double fontSize)
        {
            return CreateStyle(typeof(Label),
                Set(Label.FontSizeProperty, fontSize),
                Set(Label.FontAttributesProperty, FontAttributes.Bold),
                Set(Label.TextColorProperty, Color.Black),
                Set(Label.PaddingProperty, new Thickness(0, 5, 0, 5)),
                Set(View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand),
                Set(View.VerticalOptionsProperty, LayoutOptions.Center),
                Set(Label.HorizontalTextAlignmentProperty, TextAlignment.Start),
                Set(Label.VerticalTextAlignmentProperty, TextAlignment.Center));
        }

        /// <summary>
        /// Resources is assigned only after every entry is added, so a duplicate key throws before
        /// any style is installed.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();
            var zero = new Thickness(0, 0, 0, 0);
            var lightText = Color.FromHex("#E7F6E7");
            var spliterColor = Color.FromHex("#ededed");

            resources.Add(CreateStyle(typeof(AbsoluteLayout),
                Set(Layout.PaddingProperty, zero),
                Set(View.MarginProperty, zero),
                Set(VisualElement.BackgroundColorProperty, Color.LightGray)));

            resources.Add(CreateStyle(typeof(Frame),
                Set(Frame.HasShadowProperty, false),
                Set(Layout.PaddingProperty, zero),
                Set(View.MarginProperty, zero),
                Set(VisualElement.BackgroundColorProperty, Color.WhiteSmoke)));

            resources.Add(CreateStyle(typeof(StackLayout),
                Set(StackLayout.SpacingProperty, 0d),
                Set(Layout.PaddingProperty, zero),
                Set(View.MarginProperty, zero),
                Set(VisualElement.BackgroundColorProperty, Color.Transparent)));

            resources.Add(CreateStyle(typeof(Grid),
                Set(Grid.ColumnSpacingProperty, 0d),
                Set(Grid.RowSpacingProperty, 0d),
                Set(Layout.PaddingProperty, zero),
                Set(View.MarginProperty, zero),
                Set(VisualElement.BackgroundColorProperty, Color.Transparent)));

            resources.Add(CreateStyle(typeof(Label),
                Set(Label.FontSizeProperty, 14d),
                Set(Label.TextColorProperty, Color.Black),
                Set(Label.FontAttributesProperty, FontAttributes.None)));

            resources.Add(CreateStyle(typeof(Entry),
                Set(Entry.FontSizeProperty, 12d),
                Set(Entry.FontAttributesProperty, FontAttributes.None),
                Set(VisualElement.BackgroundColorProperty, Color.WhiteSmoke),
                Set(Entry.TextColorProperty, Color.Black),
                Set(Entry.PlaceholderColorProperty, Color.Gray),
                Set(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand),
                Set(Entry.VerticalTextAlignmentProperty, TextAlignment.Center),
                Set(Entry.HorizontalTextAlignmentProperty, TextAlignment.Center)));

            resources.Add("btnPrimary", CreateStyle(typeof(Button),
                Set(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand),
                Set(VisualElement.BackgroundColorProperty, Color.FromHex("#1AAD19")),
                Set(Button.CornerRadiusProperty, 15),
                Set(Button.TextColorProperty, lightText),
                Set(Button.FontSizeProperty, 14d),
                Set(Button.FontAttributesProperty, FontAttributes.Bold)));

            resources.Add("btnWarn", CreateStyle(typeof(Button),
                Set(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand),
                Set(VisualElement.BackgroundColorProperty, Color.FromHex("#E64340")),
                Set(Button.CornerRadiusProperty, 15),
                Set(Button.TextColorProperty, lightText),
                Set(Button.FontSizeProperty, 14d),
                Set(Button.FontAttributesProperty, FontAttributes.Bold)));

            resources.Add("btnGray", CreateStyle(typeof(Button),
                Set(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand),
                Set(VisualElement.BackgroundColorProperty, Color.Gray),
                Set(Button.CornerRadiusProperty, 15),
                Set(Button.BorderColorProperty, Color.LightGray),
                Set(Button.TextColorProperty, lightText),
                Set(Button.FontSizeProperty, 16d),
                Set(Button.FontAttributesProperty, FontAttributes.Bold)));

            resources.Add("topToolbarContainer", CreateStyle(typeof(Grid),
                Set(VisualElement.BackgroundColorProperty, Color.Transparent),
                Set(Grid.RowSpacingProperty, 0d),
                Set(Grid.ColumnSpacingProperty, 0d)));

            resources.Add("topToolbarLBtnsContainer", CreateStyle(typeof(StackLayout),
                Set(StackLayout.OrientationProperty, StackOrientation.Horizontal),
                Set(View.HorizontalOptionsProperty, LayoutOptions.Start),
                Set(View.VerticalOptionsProperty, LayoutOptions.Center),
                Set(Layout.PaddingProperty, new Thickness(10, 0, 0, 0))));

            resources.Add("topToolbarLeftImgBtn", CreateStyle(typeof(ImageButton),
                Set(VisualElement.HeightRequestProperty, 30d),
                Set(VisualElement.WidthRequestProperty, 40d),
                Set(VisualElement.BackgroundColorProperty, Color.Transparent),
                Set(ImageButton.PaddingProperty, new Thickness(10, 5, 15, 5)),
                Set(View.MarginProperty, new Thickness(0, 0, 5, 0))));

            resources.Add("topToolbarRBtnsContainer", CreateStyle(typeof(StackLayout),
                Set(StackLayout.OrientationProperty, StackOrientation.Horizontal),
                Set(View.HorizontalOptionsProperty, LayoutOptions.End),
                Set(View.VerticalOptionsProperty, LayoutOptions.Center),
                Set(Layout.PaddingProperty, new Thickness(0, 0, 10, 0))));

            resources.Add("topToolbarRightImgBtn", CreateStyle(typeof(ImageButton),
                Set(VisualElement.HeightRequestProperty, 28d),
                Set(VisualElement.WidthRequestProperty, 28d),
                Set(View.MarginProperty, new Thickness(0, 0, 10, 0)),
                Set(VisualElement.BackgroundColorProperty, Color.Transparent)));

            resources.Add("topToolbarTitle", CreateStyle(typeof(Label),
                Set(Label.HorizontalTextAlignmentProperty, TextAlignment.Center),
                Set(Label.VerticalTextAlignmentProperty, TextAlignment.Center),
                Set(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand),
                Set(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand),
                Set(Label.FontSizeProperty, 14d),
                Set(Label.FontAttributesProperty, FontAttributes.Bold),
                Set(Label.TextColorProperty, Color.White)));

            resources.Add("slIconLabelMoreItemContainer", CreateStyle(typeof(StackLayout),
                Set(StackLayout.OrientationProperty, StackOrientation.Horizontal),
                Set(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand),
                Set(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand),
                Set(VisualElement.HeightRequestProperty, 50d),
                Set(Layout.PaddingProperty, new Thickness(3, 0))));

            resources.Add("slIconLabelMoreItemIcon", CreateStyle(typeof(ImageButton),
                Set(VisualElement.WidthRequestProperty, 24d),
                Set(VisualElement.HeightRequestProperty, 24d),
                Set(View.VerticalOptionsProperty, LayoutOptions.Center),
                Set(VisualElement.BackgroundColorProperty, Color.Transparent)));

            resources.Add("slIconLabelMoreItemLabel", CreateStyle(typeof(Label),
                Set(Label.TextColorProperty, Color.Black),
                Set(Label.FontSizeProperty, 14d),
                Set(View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand),
                Set(Label.VerticalTextAlignmentProperty, TextAlignment.Center)));

            resources.Add("slIconLabelMoreItemMore", CreateStyle(typeof(ImageButton),
                Set(ImageButton.SourceProperty, ImageSource.FromFile("left_arrow_b1.png")),
                Set(VisualElement.WidthRequestProperty, 24d),
                Set(VisualElement.HeightRequestProperty, 24d),
                Set(View.VerticalOptionsProperty, LayoutOptions.Center),
                Set(VisualElement.BackgroundColorProperty, Color.Transparent)));

            resources.Add("slIconLabelMoreItemSpliter", CreateStyle(typeof(Label),
                Set(VisualElement.BackgroundColorProperty, spliterColor),
                Set(VisualElement.HeightRequestProperty, 1d),
                Set(View.MarginProperty, new Thickness(5, 0, 5, 0))));

            resources.Add("slTileContentItemContainer", CreateStyle(typeof(StackLayout),
                Set(StackLayout.OrientationProperty, StackOrientation.Horizontal),
                Set(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand),
                Set(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand),
                Set(VisualElement.HeightRequestProperty, 50d),
                Set(Layout.PaddingProperty, new Thickness(3, 0))));

            resources.Add("slTileContentItemTitle", CreateStyle(typeof(Label),
                Set(Label.TextColorProperty, Color.Black),
                Set(Label.FontSizeProperty, 14d),
                Set(View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand),
                Set(Label.VerticalTextAlignmentProperty, TextAlignment.Center)));

            resources.Add("slTileContentItemContent", CreateStyle(typeof(Label),
                Set(Label.TextColorProperty, Color.Gray),
                Set(Label.FontSizeProperty, 14d),
                Set(Label.VerticalTextAlignmentProperty, TextAlignment.Center),
                Set(Label.PaddingProperty, new Thickness(0, 0, 5, 0))));

            resources.Add("slTileContentItemSpliter", CreateStyle(typeof(Label),
                Set(VisualElement.BackgroundColorProperty, spliterColor),
                Set(VisualElement.HeightRequestProperty, 1d),
                Set(View.MarginProperty, new Thickness(5, 0, 5, 0))));

            resources.Add("slTitleEntryItem", CreateStyle(typeof(StackLayout),
                Set(StackLayout.OrientationProperty, StackOrientation.Horizontal)));

            resources.Add("slTitleEntryItemLabel", CreateStyle(typeof(Label),
                Set(Label.FontSizeProperty, 14d),
                Set(Label.FontAttributesProperty, FontAttributes.Bold),
                Set(Label.VerticalTextAlignmentProperty, TextAlignment.Center)));

            resources.Add("slTitleEntryItemEntry", CreateStyle(typeof(Entry),
                Set(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand),
                Set(Entry.HorizontalTextAlignmentProperty, TextAlignment.Center),
                Set(Entry.FontSizeProperty, 14d),
                Set(Entry.FontAttributesProperty, FontAttributes.None),
                Set(Entry.PlaceholderColorProperty, Color.LightGray)));

            resources.Add("slSliderLableDefBtnContainer", CreateStyle(typeof(StackLayout),
                Set(StackLayout.OrientationProperty, StackOrientation.Horizontal),
                Set(Layout.PaddingProperty, new Thickness(0, 5)),
                Set(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand)));

            resources.Add("slSliderLableDefBtnSlider", CreateStyle(typeof(Slider),
                Set(Slider.MaximumTrackColorProperty, Color.Gray),
                Set(Slider.MinimumTrackColorProperty, Color.Green),
                Set(Slider.ThumbColorProperty, Color.Red),
                Set(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand)));

            resources.Add("slSliderLableDefBtnLabel", CreateStyle(typeof(Label),
                Set(Label.FontSizeProperty, 14d),
                Set(Label.TextColorProperty, Color.Gray),
                Set(Label.PaddingProperty, new Thickness(0, 0, 5, 0)),
                Set(View.HorizontalOptionsProperty, LayoutOptions.End),
                Set(Label.VerticalTextAlignmentProperty, TextAlignment.Center),
                Set(Label.HorizontalTextAlignmentProperty, TextAlignment.Start)));

            resources.Add("slSliderLableDefBtnBtn", CreateStyle(typeof(Button),
                Set(View.VerticalOptionsProperty, LayoutOptions.Center),
                Set(View.HorizontalOptionsProperty, LayoutOptions.End),
                Set(VisualElement.HeightRequestProperty, 40d),
                Set(VisualElement.WidthRequestProperty, 70d),
                Set(Button.PaddingProperty, new Thickness(0, 0)),
                Set(Button.CornerRadiusProperty, 10),
                Set(VisualElement.BackgroundColorProperty, Color.Transparent),
                Set(Button.BorderColorProperty, Color.Green),
                Set(Button.BorderWidthProperty, 1d),
                Set(Button.FontSizeProperty, 12d),
                Set(Button.TextColorProperty, Color.Green)));

            resources.Add("slTitleContentMoreItemContainer", CreateStyle(typeof(StackLayout),
                Set(StackLayout.OrientationProperty, StackOrientation.Horizontal),
                Set(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand),
                Set(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand),
                Set(VisualElement.HeightRequestProperty, 45d)));

            resources.Add("slTitleContentMoreItemTitle", CreateStyle(typeof(Label),
                Set(Label.TextColorProperty, Color.Black),
                Set(Label.FontSizeProperty, 13d),
                Set(View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand),
                Set(Label.VerticalTextAlignmentProperty, TextAlignment.Center)));

            resources.Add("slTitleContentMoreItemContent", CreateStyle(typeof(Label),
                Set(Label.PaddingProperty, new Thickness(0, 0, 10, 0)),
                Set(Label.TextColorProperty, Color.Gray),
                Set(Label.FontSizeProperty, 12d),
                Set(View.HorizontalOptionsProperty, LayoutOptions.End),
                Set(Label.VerticalTextAlignmentProperty, TextAlignment.Center)));

            resources.Add("slTitleContentMoreItemMore", CreateStyle(typeof(ImageButton),
                Set(ImageButton.SourceProperty, ImageSource.FromFile("left_arrow_b1.png")),
                Set(VisualElement.WidthRequestProperty, 24d),
                Set(VisualElement.HeightRequestProperty, 24d),
                Set(View.VerticalOptionsProperty, LayoutOptions.Center),
                Set(VisualElement.BackgroundColorProperty, Color.Transparent)));

            resources.Add("slTitleContentMoreItemSpliter", CreateStyle(typeof(Label),
                Set(VisualElement.BackgroundColorProperty, spliterColor),
                Set(VisualElement.HeightRequestProperty, 1d),
                Set(View.MarginProperty, new Thickness(5, 0, 5, 0))));

            resources.Add("lbItemTitle_16", CreateItemTitleStyle(16d));
            resources.Add("lbItemTitle_15", CreateItemTitleStyle(15d));
            resources.Add("lbItemTitle_14", CreateItemTitleStyle(14d));
            resources.Add("lbItemTitle_13", CreateItemTitleStyle(14d));
            resources.Add("lbItemTitle_12", CreateItemTitleStyle(12d));

            resources.Add("lbNormalDesc", CreateStyle(typeof(Label),
                Set(Label.FontSizeProperty, 11d),
                Set(Label.FontAttributesProperty, FontAttributes.None),
                Set(Label.TextColorProperty, Color.Gray),
                Set(Label.HorizontalTextAlignmentProperty, TextAlignment.Start),
                Set(Label.VerticalTextAlignmentProperty, TextAlignment.Center),
                Set(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand),
                Set(Label.PaddingProperty, new Thickness(0, 3))));

            Resources = resources;
        }
    }
}
