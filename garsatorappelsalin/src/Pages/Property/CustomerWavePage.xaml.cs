/*
 * Shows one button per wave action, taken from either a raw-wave list or a square-wave list, and
 * sends the chosen wave to the device when a button is tapped. Each constructor fills only one of
 * the two lists. Each button has a hidden label holding "type-action", and the click handler reads
 * it back to pick the list and the wave. Raw waves are packed into a level bitmap plus per-item
 * time-unit counts before sending, while square waves are copied field by field. After a
 * successful send, a loading indicator stays up for three seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ns.tellania.xdevdata.wave;
using ns.protocol.xdev.common.wave;
using ns.protocol.xdev.sabw.wave;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using garsator.app.elsalin.Util;
using garsator.app.elsalin.ViewModel.Dev;

namespace garsator.app.elsalin.Pages.Property
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerWavePage : ContentPage
    {
        protected const string XRawWaveType = "xraw";
        protected const string SequareWaveType = "sequare";
        protected DevViewModel DevVm;
        /// <summary>
        /// Set only by the raw-wave constructor, so it stays null when the page is built from
        /// square waves, and the click handler reads it only for "xraw" buttons.
        /// </summary>
        protected List<Action_T_Wave<XRawWave>> RawWaveList;
        /// <summary>
        /// Set only by the square-wave constructor, and left null on pages built from raw waves.
        /// </summary>
        protected List<Action_T_Wave<SequareWave>> SequareWaveList;

        public CustomerWavePage(DevViewModel devVM, List<Action_T_Wave<XRawWave>> rawWaveList)
        {
            InitializeComponent();
            DevVm = devVM;
            RawWaveList = rawWaveList;

            // A null list leaves the container empty, and the page shows only its XAML content.
            if(RawWaveList == null)
                return;

            foreach(var rawWave in RawWaveList)
            {
                // The button caption falls back to the action name, is replaced by the "zh-cn"
                // entry when one exists, and otherwise takes the first entry in the dictionary's
                // enumeration order.
                string showName = rawWave.Action;
                if(rawWave.LangNameDescDic != null)
                {
                    if(rawWave.LangNameDescDic.ContainsKey("zh-cn"))
                        showName = rawWave.LangNameDescDic["zh-cn"].Name;
                    else if(rawWave.LangNameDescDic.Count > 0)
                        showName = rawWave.LangNameDescDic.ElementAt(0).Value.Name;
                }

                // The key has the form "xraw-<action>". The click handler splits it at the first
                // dash, so the action name may itself contain dashes.
                this.InsertActionButton(XRawWaveType + "-" + rawWave.Action, showName);
            }
        }

        public CustomerWavePage(DevViewModel devVM, List<Action_T_Wave<SequareWave>> sequareWaveList)
        {
            InitializeComponent();
            DevVm = devVM;
            SequareWaveList = sequareWaveList;

            if(SequareWaveList == null)
                return;

            foreach(var sequareWave in SequareWaveList)
            {
                // Same caption rule as the raw-wave constructor: the "zh-cn" name, then the first
                // entry, then the action itself.
                string showName = sequareWave.Action;
                if(sequareWave.LangNameDescDic != null)
                {
                    if(sequareWave.LangNameDescDic.ContainsKey("zh-cn"))
                        showName = sequareWave.LangNameDescDic["zh-cn"].Name;
                    else if(sequareWave.LangNameDescDic.Count > 0)
                        showName = sequareWave.LangNameDescDic.ElementAt(0).Value.Name;
                }

                this.InsertActionButton(SequareWaveType + "-" + sequareWave.Action, showName);
            }
        }

        /// <summary>
        /// The hidden label and the button share their own StackLayout. This lets the click handler
        /// reach the label through the button's Parent without any lookup table.
        /// </summary>
        protected void InsertActionButton(string typeAct, string displayName)
        {
            var actionLabel = new Label();
            actionLabel.Text = typeAct;
            actionLabel.IsVisible = false;

            var actionBtn = new Button();
            actionBtn.Text = displayName;
            actionBtn.HorizontalOptions = LayoutOptions.FillAndExpand;
            actionBtn.BackgroundColor = Color.FromHex("1AAD19");
            actionBtn.CornerRadius = 15;
            actionBtn.TextColor = Color.FromHex("E7F6E7");
            actionBtn.FontSize = 16;
            actionBtn.FontAttributes = FontAttributes.Bold;
            actionBtn.Clicked += ActionButtonClicked;

            var stackLayout = new StackLayout();
            stackLayout.Orientation = StackOrientation.Vertical;
            stackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            stackLayout.Padding = new Thickness(10, 10, 10, 10);
            stackLayout.Children.Add(actionLabel);
            stackLayout.Children.Add(actionBtn);

            (FindByName("slWaveButtonContainer") as StackLayout).Children.Add(stackLayout);
        }

        /// <summary>
        /// This is an async void event handler, so its awaited delay does not block the caller and
        /// a second tap can start another send.
        /// </summary>
        protected async void ActionButtonClicked(object sender, EventArgs e)
        {
            //Get Panel and label
            string action = null;
            // Scans the siblings of the tapped button and takes the first Label found, which is
            // the hidden key added by InsertActionButton.
            foreach(View childElement in ((sender as Button).Parent as StackLayout).Children)
            {
                if(childElement is Label)
                {
                    action = (childElement as Label).Text;
                    break;
                }
            }

            if(string.IsNullOrEmpty(action))
                return;

            var typeAct = action.Split('-');
            var actionType = typeAct[0];
            // Takes everything after the first dash. For example, "xraw-a-b" splits to the type
            // "xraw", and Substring(5) gives "a-b", keeping the action's own dash.
            var actionName = action.Substring(actionType.Length + 1);

            //raw wave
            if(XRawWaveType.Equals(actionType, StringComparison.OrdinalIgnoreCase))
            {
                // When several entries share the action name, the first one in list order is sent.
                XRawWave rawWave = RawWaveList.Where(aw => aw.Action == actionName).Take(1).First().Wave;

                DevXRawWaveInfo rawWaveInfo;
                rawWaveInfo.LvlNum = Convert.ToByte(rawWave.LvlItemList.Count);
                rawWaveInfo.TUInUs = rawWave.TUInUs;
                rawWaveInfo.LvlArr = new byte[10];
                rawWaveInfo.LvlTUNumArr = new byte[80];
                // Lists longer than 80 items, which is 10 bytes times 8 bits, are rejected with a
                // toast before any packing starts.
                if(rawWave.LvlItemList.Count > rawWaveInfo.LvlArr.Length * 8)
                {
                    UiUtil.Toast("波形级数超出范围");
                    return;
                }
                int i = 0;
                foreach(var lvlItem in rawWave.LvlItemList)
                {
                    // Each level item has one bit in LvlArr, eight items per byte, set when its
                    // level is not 0. Example: item 10 is bit 2 of LvlArr[1]. Ten bytes give room
                    // for the 80 items LvlTUNumArr holds.
                    int idxOfLvlArr = i / 8;
                    int offsetOfLvlArr = i % 8;

                    rawWaveInfo.LvlArr[idxOfLvlArr] =
                        Convert.ToByte(rawWaveInfo.LvlArr[idxOfLvlArr] | ((0 != lvlItem.Lvl ? 0x01 : 0x00) << offsetOfLvlArr));
                    
                    // Time-unit counts are stored by item position, one byte per item, alongside
                    // the bit for that same index.
                    rawWaveInfo.LvlTUNumArr[i] = lvlItem.TUNum;

                    ++i;
                }

                // The result is checked with IsSuccess, and on failure its No value is shown in
                // the toast.
                var error = DevVm.DevInfo.SendXRawWaveReq(1,1,rawWaveInfo);
                if(!error.IsSuccess())
                {
                    UiUtil.Toast($"命令发送失败:{error.No}");
                    return;
                }
                else
                {
                    UiUtil.ShowLoading("命令已发送，设备处理中...");
                    // The indicator is held for a fixed 3000 ms rather than until the device
                    // replies. Nothing here waits for a confirmation from the device.
                    await System.Threading.Tasks.Task.Delay(3000);
                    UiUtil.HideLoading();
                }
            }
            //sequare wave
            else if(SequareWaveType.Equals(actionType, StringComparison.OrdinalIgnoreCase))
            {
                SequareWave sequareWave = SequareWaveList.Where(sw => sw.Action == actionName).Take(1).First().Wave;
                
                // Every field of the struct is assigned before use, which the compiler requires
                // for a local struct passed by value.
                DevSaBwSequareInfo sequareInfo;
                sequareInfo.PulseNum = sequareWave.PulseNum;
                sequareInfo.WarmUpLvl = sequareWave.WarmUpLvl;
                sequareInfo.WarmUpUs = sequareWave.WarmUpUs;
                sequareInfo.PulsePreHalfLvl = sequareWave.PulsePreHalfLvl;
                sequareInfo.PulsePreHalfUs = sequareWave.PulsePreHalfUs;
                sequareInfo.PulseLastHalfUs = sequareWave.PulseLastHalfUs;
                sequareInfo.CleanUpLvl = sequareWave.CleanUpLvl;
                sequareInfo.CleanUpUs = sequareWave.CleanUpUs;

                var error = DevVm.DevInfo.SendSequareWaveReq(sequareInfo);
                if(!error.IsSuccess())
                {
                    UiUtil.Toast($"命令发送失败:{error.No}");
                    return;
                }
                else
                {
                    UiUtil.ShowLoading("命令已发送，设备处理中...");
                    await System.Threading.Tasks.Task.Delay(3000);
                    UiUtil.HideLoading();
                }
            }
        }

        protected void onBtnBackClicked(object sender, EventArgs e)
        {
            // Closes this page, which is assumed to be shown modally. The returned task is not
            // awaited.
            Navigation.PopModalAsync();
        }
    }
}
