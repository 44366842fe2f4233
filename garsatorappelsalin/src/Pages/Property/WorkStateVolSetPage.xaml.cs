/*
 * Shows a modal page where the user adjusts five device tone volumes with sliders bound to a view
 * model, resets each one or all of them, and saves on leaving. The constructor builds the view
 * tree in code, wraps the given volumes in the view model, snapshots them as OrgVol and only then
 * sets the binding context. On back, the current view-model volumes are compared with that
 * snapshot, and changed values are sent through SendAction only after the user confirms.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Acr.UserDialogs;

using ns.tellania.cmn.error;
using ns.protocol.xdev.sabw;

using garsator.app.elsalin.Lang;
using garsator.app.elsalin.Util;
using garsator.app.elsalin.ViewModel.Property;

namespace garsator.app.elsalin.Pages.Property
{
    public partial class WorkStateVolSetPage : ContentPage
    {
        /// <summary>
        /// Single source of the edited values: sliders and description labels bind to it, and the
        /// reset buttons change it directly.
        /// </summary>
        protected WorkStateVolSetViewModel Vm;

        // Volumes as shown when the page opened, to tell on back whether anything changed.
        protected DevSaBwWorkStateToneVol OrgVol;

        /// <summary>
        /// Returns an Error whose IsSuccess decides whether the page closes after saving.
        /// </summary>
        protected Func<DevSaBwWorkStateToneVol, Error> SendAction;

        /// <param name="vol">the device's current tone volumes</param>
        /// <param name="sendAction">sends the new volumes to the device</param>
        public WorkStateVolSetPage(DevSaBwWorkStateToneVol vol, Func<DevSaBwWorkStateToneVol, Error> sendAction)
        {
            InitializeComponent();
            this.SendAction = sendAction;
            this.Vm = new WorkStateVolSetViewModel(vol);
            // Snapshot comes from the view model rather than the raw argument, so the back-button
            // comparison sees both sides in the same form.
            this.OrgVol = this.Vm.GetToneVol();
            this.BindingContext = this.Vm;
        }

        // 返回：有修改时询问是否保存
        protected async void onBtnBackClicked(object sender, EventArgs e)
        {
            var newVol = this.Vm.GetToneVol();
            // The dialog is shown only when the values differ; cancelling closes the page without
            // sending anything.
            if (!newVol.Equals(this.OrgVol) && await UiUtil.WaitConfirmAsync("是否保存?", "保存", "取消"))
            {
                Error err = this.SendAction(newVol);
                if (!err.IsSuccess())
                {
                    // Returning here keeps the page open with the edits intact, so the user can
                    // retry or leave unchanged.
                    UiUtil.Toast($"保存失败，错误码：{err.No}");
                    return;
                }
                UiUtil.Toast("保存成功");
            }
            await this.Navigation.PopModalAsync();
        }

        protected void onBtnEnterArmVolDftClicked(object sender, EventArgs e)
        {
            // Reset handlers only change the view model; nothing reaches the device until back is
            // pressed and confirmed.
            this.Vm.RestoreEnterArmVol();
        }

        protected void onBtnAlmVolDftClicked(object sender, EventArgs e)
        {
            this.Vm.RestoreAlmVol();
        }

        protected void onBtnEnterDisarmVolDftClicked(object sender, EventArgs e)
        {
            this.Vm.RestoreEnterDisarmVol();
        }

        protected void onBtnEnterOksVolDftClicked(object sender, EventArgs e)
        {
            this.Vm.RestoreEnterOksVol();
        }

        protected void onBtnOSKActVolDftClicked(object sender, EventArgs e)
        {
            this.Vm.RestoreOSKActVol();
        }

        protected void onOneKeySilenceClicked(object sender, EventArgs e)
        {
            this.Vm.SetAllSilence();
        }

        protected void onOneKeyDefaultClicked(object sender, EventArgs e)
        {
            this.Vm.SetAllDefault();
        }

        private void InitializeComponent()
        {
            var root = new AbsoluteLayout();

            var background = new Image
            {
                Source = ImageSource.FromFile("control_bg.png"),
                Aspect = Aspect.Fill
            };
            AbsoluteLayout.SetLayoutBounds(background, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(background, AbsoluteLayoutFlags.All);
            root.Children.Add(background);

            var topBarBackground = new Image
            {
                Source = ImageSource.FromFile("top_bar_bg.png"),
                Aspect = Aspect.Fill
            };
            AbsoluteLayout.SetLayoutBounds(topBarBackground, new Rectangle(0, 0, 1, 80));
            AbsoluteLayout.SetLayoutFlags(topBarBackground, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
            root.Children.Add(topBarBackground);

            var mainGrid = new Grid();
            AbsoluteLayout.SetLayoutBounds(mainGrid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainGrid, AbsoluteLayoutFlags.All);
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80) });
            mainGrid.RowDefinitions.Add(new RowDefinition());

            // Top toolbar
            var toolbar = new Grid { Style = GetStyle("topToolbarContainer") };
            Grid.SetRow(toolbar, 0);
            toolbar.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });
            toolbar.RowDefinitions.Add(new RowDefinition());
            toolbar.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

            var toolbarContent = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            Grid.SetRow(toolbarContent, 1);
            toolbarContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            toolbarContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            toolbarContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });

            var leftButtons = new StackLayout { Style = GetStyle("topToolbarLBtnsContainer") };
            Grid.SetColumn(leftButtons, 0);
            var btnBack = new ImageButton
            {
                Style = GetStyle("topToolbarLeftImgBtn"),
                Source = ImageSource.FromFile("back.png")
            };
            btnBack.Clicked += onBtnBackClicked;
            leftButtons.Children.Add(btnBack);
            toolbarContent.Children.Add(leftButtons);

            var titleContainer = new StackLayout();
            Grid.SetColumn(titleContainer, 1);
            titleContainer.Children.Add(new Label
            {
                Text = "工作模式音量设置",
                Style = GetStyle("topToolbarTitle")
            });
            toolbarContent.Children.Add(titleContainer);

            var rightButtons = new StackLayout();
            Grid.SetColumn(rightButtons, 2);
            toolbarContent.Children.Add(rightButtons);

            toolbar.Children.Add(toolbarContent);
            mainGrid.Children.Add(toolbar);

            // Volume settings
            var scrollView = new ScrollView { BackgroundColor = Color.FromHex("#F1F0F5") };
            Grid.SetRow(scrollView, 1);

            var scrollContent = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.StartAndExpand
            };

            var frame = new Frame
            {
                Margin = new Thickness(0, 5, 0, 0),
                BackgroundColor = Color.White,
                CornerRadius = 5,
                Padding = new Thickness(10, 10, 10, 0)
            };

            var items = new StackLayout { Orientation = StackOrientation.Vertical };

            items.Children.Add(CreateVolumeItem(
                "进入布防(锁车)音量",
                "按遥控器或App上锁键以及感应离开进入布防(锁车)时提示音音量;",
                CreateVolumeSlider("EnterArmVolPer"),
                "EnterArmVolDesc",
                onBtnEnterArmVolDftClicked));
            items.Children.Add(CreateSeparator());

            items.Children.Add(CreateVolumeItem(
                "报警音量",
                "布防(锁车)模式下检测到车辆移动或振动发出报警声音量;",
                CreateVolumeSlider("AlmVolPer"),
                "AlmVolDesc",
                onBtnAlmVolDftClicked));
            items.Children.Add(CreateSeparator());

            items.Children.Add(CreateVolumeItem(
                "进入撤防(解锁)音量",
                "按遥控器或App解锁键时提示音音量;",
                CreateVolumeSlider("EnterDisarmVolPer"),
                "EnterDisarmVolDesc",
                onBtnEnterDisarmVolDftClicked));
            items.Children.Add(CreateSeparator());

            items.Children.Add(CreateVolumeItem(
                "进入一键启动音量",
                "长按遥控器、App一键启动、感应启动时进入一键启动模式提示音音量;",
                CreateVolumeSlider("EnterOksVolPer"),
                "EnterOksVolDesc",
                onBtnEnterOksVolDftClicked));
            items.Children.Add(CreateSeparator());

            var oskActSlider = new Slider { Style = GetStyle("slSliderLableDefBtnSlider") };
            oskActSlider.SetBinding(Slider.ValueProperty, "OSKActVolPer");
            oskActSlider.SetBinding(Slider.MinimumProperty, "MinOSKActVolPer");
            oskActSlider.SetBinding(Slider.MaximumProperty, "MaxOSKActVolPer");
            items.Children.Add(CreateVolumeItem(
                "启停按钮上电激活音量",
                "车主处于感应范围时，启停按钮被激活，此时会持续发出提示音;",
                oskActSlider,
                "OSKActVolDesc",
                onBtnOSKActVolDftClicked));

            var actions = new StackLayout { Padding = new Thickness(20, 30) };

            var btnSilence = new Button
            {
                Text = "一键静音",
                Style = GetStyle("btnWarn")
            };
            btnSilence.Clicked += onOneKeySilenceClicked;
            actions.Children.Add(btnSilence);

            var btnDefault = new Button
            {
                Text = "恢复默认",
                Margin = new Thickness(0, 20, 0, 0),
                Style = GetStyle("btnPrimary")
            };
            btnDefault.Clicked += onOneKeyDefaultClicked;
            actions.Children.Add(btnDefault);

            items.Children.Add(actions);

            frame.Content = items;
            scrollContent.Children.Add(frame);
            scrollView.Content = scrollContent;
            mainGrid.Children.Add(scrollView);

            root.Children.Add(mainGrid);

            Content = root;
        }

        private static Style GetStyle(string key)
        {
            // A missing key makes the resource indexer throw, so every style key used here must
            // exist in the application resources.
            return (Style)Application.Current.Resources[key];
        }

        private static Slider CreateVolumeSlider(string valuePath)
        {
            var slider = new Slider { Style = GetStyle("slSliderLableDefBtnSlider") };
            slider.SetBinding(Slider.ValueProperty, valuePath);
            // These four sliders use a fixed 0–1 range, while the last slider takes its minimum
            // and maximum from bindings.
            slider.Minimum = 0;
            slider.Maximum = 1;
            return slider;
        }

        /// <summary>
        /// Builds one row: a title and description header, then the slider, a label bound to
        /// descPath and a default button. Bindings resolve against the page's binding context.
        /// </summary>
        private static View CreateVolumeItem(string title, string description, Slider slider, string descPath, EventHandler onDefaultClicked)
        {
            var item = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(0, 10, 0, 0)
            };

            var header = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(10, 0, 0, 0)
            };
            header.Children.Add(new Label
            {
                Style = GetStyle("slTileContentItemTitle"),
                Text = title
            });
            header.Children.Add(new Label
            {
                Style = GetStyle("lbNormalDesc"),
                Text = description
            });
            item.Children.Add(header);

            var controls = new StackLayout { Style = GetStyle("slSliderLableDefBtnContainer") };
            controls.Children.Add(slider);

            var valueLabel = new Label { Style = GetStyle("slSliderLableDefBtnLabel") };
            valueLabel.SetBinding(Label.TextProperty, descPath);
            controls.Children.Add(valueLabel);

            var btnDefault = new Button
            {
                Text = XResource.Default,
                Style = GetStyle("slSliderLableDefBtnBtn")
            };
            // Handlers are page instance methods, which lets this static helper wire the row to
            // the page's view model.
            btnDefault.Clicked += onDefaultClicked;
            controls.Children.Add(btnDefault);

            item.Children.Add(controls);
            return item;
        }

        private static View CreateSeparator()
        {
            // Separator is a 1-unit-high light-gray label with 10 units of padding above and below
            // it.
            var container = new StackLayout { Padding = new Thickness(0, 10) };
            container.Children.Add(new Label
            {
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.LightGray
            });
            return container;
        }
    }
}
