/*
 * Lets the user teach a device the keys of a remote control over Bluetooth LE. The user picks
 * which of two remotes to teach, and UpdateLrnRCtrlIndex stores that choice in LrnRCtrlIndex. The
 * lock, unlock, voice and flash buttons pass that index through HandleLrnBtnTapped to
 * Dev.SendAppKey. The wireless start-stop button follows the same steps but always sends index 0.
 * Each send first checks the Bluetooth state, then shows a prompt for four seconds while the user
 * presses the remote key.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using garsator.app.elsalin.Util;
using garsator.app.elsalin.Data.Dev;
using ns.protocol.xdev.sabw;
using System.Collections.Generic;
using Rg.Plugins.Popup.Extensions;

namespace garsator.app.elsalin.Pages.Property
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LearnUserKeyPage : ContentPage
    {
        /// <summary>
        /// These strings are both the label text and the action sheet button titles;
        /// PopSelectRCtrlIndex matches the chosen title against them, so they must stay distinct.
        /// </summary>
        protected const string RCtrlIndex1st = "第一把";
        protected const string RCtrlIndex2nd = "第二把";
        protected XDevBasic Dev;
        /// <summary>
        /// Remote index passed with every learn key except start-stop; UpdateLrnRCtrlIndex keeps it
        /// at 0 or 1.
        /// </summary>
        protected byte LrnRCtrlIndex;
        protected string LrnRCtrlIndexDesc;
        public LearnUserKeyPage(XDevBasic dev)
        {
            InitializeComponent();
            Dev = dev;

            // Selects the first remote at start so the label shows a value before any tap.
            UpdateLrnRCtrlIndex(0);
        }

        protected void UpdateLrnRCtrlIndex(byte index)
        {
            // Any index above 1 falls back to 0; for example, 5 becomes 0 and selects the first
            // remote, so one of the two branches below always runs.
            index = (index > 1) ? (byte)0 : index;
            if(index == 0)
            {
                LrnRCtrlIndex = 0;
                LrnRCtrlIndexDesc = RCtrlIndex1st;
            }
            else if( 1 == index )
            {
                LrnRCtrlIndex = 1;
                LrnRCtrlIndexDesc = RCtrlIndex2nd;
            }
            (FindByName("lbRCtrlIndexDesc") as Label).Text = LrnRCtrlIndexDesc;
        }


        protected async void PopSelectRCtrlIndex()
        {
            const string strCancel = "取消";
            List<string> Buttons = new List<string>();
            Buttons.Add(RCtrlIndex1st);
            Buttons.Add(RCtrlIndex2nd);
            // Cancel returns the cancel title, and dismissing the sheet may return null; neither
            // matches a remote title, so the selection stays unchanged.
            var action = await DisplayActionSheet("请选择要学习的遥控器序号", strCancel, null, Buttons.ToArray());

            if (RCtrlIndex1st == action)
            {
                UpdateLrnRCtrlIndex(0);
            }
            else if (RCtrlIndex2nd == action)
            {
                UpdateLrnRCtrlIndex(1);
            }
        }

        protected void onRCtrlIndexDescLbTapped( object sender, EventArgs e )
        {
            PopSelectRCtrlIndex();
        }

        /// <summary>
        /// Tapping the label or this image opens the same picker.
        /// </summary>
        protected void onRCtrlIndexDescMoreImgTapped( object sender, EventArgs e )
        {
            PopSelectRCtrlIndex();
        }


        /// <summary>
        /// 统一处理按钮点击事件
        /// </summary>
        protected async void HandleLrnBtnTapped( DevSaBwAppKeyDef key )
        {
            // The finally block runs on every exit, including the early return, so HideLoading can
            // run twice or without a prior ShowLoading.
            try
            {
                // Only Stop and NetworkError block the send; every other state goes on to send the
                // key.
                if (XDevBleNetworkState.Stop == Dev.BleNetworkState || XDevBleNetworkState.NetworkError == Dev.BleNetworkState )
                {
                    UiUtil.Toast("蓝牙网络未连接，请稍后连接完成再重试...");
                    // Starts a connection so a later tap can succeed; nothing is sent on this tap.
                    Dev.StartBleConnect();
                    return;
                }

                UiUtil.ShowLoading("听到Bi~的一声后按一下遥控器上要学习的按键");

                Dev.SendAppKey(key, LrnRCtrlIndex);
                // Gives the user a fixed four-second window to press the remote key; no reply from
                // the device is awaited.
                await System.Threading.Tasks.Task.Delay(4000);
                UiUtil.HideLoading();
            }
            catch (Exception)
            {
                // Any exception becomes a generic toast, and the handler does not rethrow.
                UiUtil.Toast("发生异常");
            }
            finally
            {
                // 解决 有时候会阻塞的问题
                UiUtil.HideLoading();
            }
        }

        /// <summary>
        /// 点击 学习锁定键
        /// </summary>
        protected void onBtnLockClicked(object sender, EventArgs e)
        {
            HandleLrnBtnTapped(DevSaBwAppKeyDef.LrnUKLock);
        }

        /// <summary>
        /// 点击 学习解锁键
        /// </summary>
        protected void onBtnUnlockClicked(object sender, EventArgs e)
        {
            HandleLrnBtnTapped(DevSaBwAppKeyDef.LrnUKUnlock);
        }

        /// <summary>
        /// 点击 学习声音键
        /// </summary>
        protected void onBtnVoiceClicked(object sender, EventArgs e)
        {
            HandleLrnBtnTapped(DevSaBwAppKeyDef.LrnUKVoice);
        }
        
        /// <summary>
        /// 点击 学习闪电键
        /// </summary>
        protected void onBtnFlashClicked(object sender, EventArgs e)
        {
            HandleLrnBtnTapped(DevSaBwAppKeyDef.LrnUKFlash);
        }

        /// <summary>
        /// 点击 学习无线启停按钮
        /// </summary>
        protected async void onBtnHL3COskClicked(object sender, EventArgs e)
        {
            try
            {
                if (XDevBleNetworkState.Stop == Dev.BleNetworkState || XDevBleNetworkState.NetworkError == Dev.BleNetworkState)
                {
                    UiUtil.Toast("蓝牙网络未连接，请稍后连接完成再重试...");
                    Dev.StartBleConnect();
                    return;
                }

                UiUtil.ShowLoading("听到Bi~的一声后按一下无线启停按钮");
                // Always sends remote index 0, whichever remote is selected.
                Dev.SendAppKey(DevSaBwAppKeyDef.LrnOsk, 0);
                await System.Threading.Tasks.Task.Delay(4000);
                UiUtil.HideLoading();
            }
            catch (Exception)
            {
                UiUtil.Toast("发生异常");
            }
            finally
            {
                // 解决 有时候会阻塞的问题
                UiUtil.HideLoading();
            }
        }

        /// <summary>
        /// 点击返回按钮
        /// </summary>
        protected void onBtnBackClicked(object sender, EventArgs e)
        {
            // The pop task is not awaited, so the handler returns before the page closes.
            Navigation.PopModalAsync();
        }
    }
}
