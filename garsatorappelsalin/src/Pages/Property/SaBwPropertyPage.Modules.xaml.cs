/*
 * Lets the user view and change several device-module settings from this property page, unbind the
 * device, and open debug and test pages. The Update*FromDevVm methods copy a device level from
 * DevVm.DevInfo into a slider and label. The matching default-button and drag-complete handlers
 * send a byte level back through a DevInfo request method. Sliders hold levels in thousandths, so
 * level 120 shows as slider value 0.12. HandleOwnerInfoUpdateEvent fetches customer wave data,
 * stores it in CustomerActSequareWaveList or CustomerActRawWaveList, and reveals fmSystemDebug;
 * onSlSystemDebugTapped later reads those lists, so it depends on that fetch having filled them.
 */
#nullable enable

using Acr.UserDialogs;
using ns.tellania.cmn.actionResult;
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.req.wave;
using ns.tellania.xdevdata.wave;
using ns.lib.common;
using ns.garsator.global.def;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using garsator.app.elsalin.Data;
using garsator.app.elsalin.Data.Dev;
using garsator.app.elsalin.Data.Dev.DevMod;
using garsator.app.elsalin.Lang;
using garsator.app.elsalin.Pages.Test;
using garsator.app.elsalin.Util;
using garsator.app.elsalin.ViewModel.Dev;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace garsator.app.elsalin.Pages.Property
{
    public partial class SaBwPropertyPage : ContentPage
    {
        /*************************************************************************
         *  工作模式提示音音量配置                                                    *
         *************************************************************************/
        protected void onSlSetWorkStateToneVolTapped(object sender, EventArgs e)
        {
            // The BLE network state is checked first, so no other check or navigation happens
            // unless the device reports Work.
            if (XDevBleNetworkState.Work != DevVm.DevInfo.BleNetworkState)
            {
                UiUtil.Toast(XResource.DevNotReady ?? "");
                return;
            }

            //检测是否支持该功能
            if (!DevVm.SupportSetWorkStateToneVol)
            {
                UiUtil.Toast("该设备不支持设置工作模式提示音音量");
                return;
            }

            //读取当前设备状态信息
            var vol = (DevVm.DevInfo as IWorkStateToneVolMod)!.WorkStateToneVol;
            // The cast to IWorkStateToneVolMod relies on the SupportSetWorkStateToneVol check
            // above. An empty value means the device has not reported its volume yet, so there is
            // nothing to edit.
            if (!vol.HasValue)
            {
                UiUtil.Toast("信息未加载");
                return;
            }

            //进入修改页面
            Navigation.PushModalAsync(new WorkStateVolSetPage(vol.Value, (newVol) =>
            {
                // WorkStateVolSetPage calls this with the chosen volume. It sends the request with
                // the device's current Seq and returns the request's result to the page.
                return (DevVm!.DevInfo).SendSetWorkStateToneVolReq((DevVm!.DevInfo).Seq, newVol);
            }));
        }


        /*************************************************************************
        *  学习用户指令按键                                                        *
        *************************************************************************/
        protected void onSlLrnUserKeyTapped(object sender, EventArgs e)
        {
            //弹出学习配置窗口
            Navigation.PushModalAsync(new LearnUserKeyPage(DevVm.DevInfo));
        }

        /*************************************************************************
        *  震动感应灵敏度配置                                                        *
        *************************************************************************/
        protected void UpdateVbrtSliderWndFromDevVm(DevViewModel vm)
        {
            // Controls are found by their XAML x:Name, so renaming them in the XAML makes these
            // lookups return null and the later null-forgiving accesses throw.
            Slider? sldVbrtSensLvl = (FindByName("sldVbrtSensLvl") as Slider);
            Label? lbVbrtSendLvl = (FindByName("lbVbrtSendLvl") as Label);

            // The range is reset to 0..1 before the unloaded check, so the slider always has a
            // known range, including when it only shows the unloaded text.
            sldVbrtSensLvl!.Maximum = 1.0;
            sldVbrtSensLvl.Minimum = 0.0;

            var vbrtInfo = vm.DevInfo!.VbrtInfo;
            if (!vbrtInfo.HasValue)
            {
                sldVbrtSensLvl.Value = 0;
                lbVbrtSendLvl!.Text = XResource.Unload ?? "";
                return;
            }

            //配置正常状态下的范围
            var vaParam = vm.DevInfo.ArmVbrtSensLvlParam;
            // Device levels are whole numbers but the slider works in thousandths, so a Min of 10
            // and a Max of 200 give a slider range of 0.01 to 0.2.
            var min = Convert.ToDouble(vaParam.Min) / 1000;
            var max = Convert.ToDouble(vaParam.Max) / 1000;
            // A slider needs Minimum below Maximum, so equal limits are pulled apart. For example,
            // Min = Max = 20 gives min 0.02 and max 0.0201.
            if (max <= min) max = min + 0.0001;
            sldVbrtSensLvl.Minimum = min;
            sldVbrtSensLvl.Maximum = max;

            //检查当前值是否合法
            var lvl = Convert.ToByte(vaParam.IsLegal(vbrtInfo.Value.Lvl) ? vbrtInfo.Value.Lvl : vaParam.Default);
            // An out-of-range reported level is replaced by the parameter's Default before
            // display. Convert.ToByte above throws OverflowException for values outside 0..255. A
            // level of 120 shows as 0.12 with the label "120".
            sldVbrtSensLvl.Value = Convert.ToDouble(lvl) / 1000;
            lbVbrtSendLvl!.Text = $"{lvl}";
        }
        protected void onBtnVbrtSensLvlDefaultClicked(object sender, EventArgs e)
        {
            Slider? sldVbrtSensLvl = (FindByName("sldVbrtSensLvl") as Slider);
            Label? lbVbrtSendLvl = (FindByName("lbVbrtSendLvl") as Label);

            //检测是否已加载震动感应器灵敏度信息
            var vbrtInfo = DevVm.DevInfo.VbrtInfo;
            if (!vbrtInfo.HasValue)
            {
                UiUtil.Toast(XResource.Unload ?? "");
                return;
            }

            //还原到默认值
            var vaParam = DevVm.DevInfo.ArmVbrtSensLvlParam;
            // The slider and label are updated right away, and the request is sent without waiting
            // for the device to answer.
            sldVbrtSensLvl!.Value = Convert.ToDouble(vaParam.Default) / 1000;
            lbVbrtSendLvl!.Text = $"{vaParam.Default}";
            DevVm.DevInfo.SendSetVbrtSensLvlReq(Convert.ToByte(vaParam.Default));
        }
        protected void onVbrtSensLvlDragComplete(object sender, EventArgs e)
        {
            Slider? sldVbrtSensLvl = (FindByName("sldVbrtSensLvl") as Slider);
            Label? lbVbrtSendLvl = (FindByName("lbVbrtSendLvl") as Label);

            //检测是否已加载震动感应器灵敏度信息
            var vbrtInfo = DevVm.DevInfo.VbrtInfo;
            if (!vbrtInfo.HasValue)
            {
                UiUtil.Toast(XResource.Unload ?? "");
                return;
            }

            // This converts back to a level. Slider value 0.1237 gives 123.7, which Math.Floor
            // truncates to 123, so Convert.ToByte never rounds the value up.
            var lvl = Convert.ToByte(Math.Floor(sldVbrtSensLvl!.Value * 1000));
            lbVbrtSendLvl!.Text = $"{lvl}";
            DevVm.DevInfo.SendSetVbrtSensLvlReq(lvl);
        }


        /*************************************************************************
        *  轮胎移动感应灵敏度配置                                                        *
        *************************************************************************/
        protected void UpdateWhlMvSliderWndFromDevVm(DevViewModel vm)
        {
            // Follows the same path as the vibration slider, using the wheel-move info and
            // parameters.
            Slider? sldWhlMvSensLvl = (FindByName("sldWhlMvSensLvl") as Slider);
            Label? lbWhlMvSendLvl = (FindByName("lbWhlMvSendLvl") as Label);

            sldWhlMvSensLvl!.Maximum = 1.0;
            sldWhlMvSensLvl.Minimum = 0.0;

            var whlMvInfo = vm.DevInfo!.WhlMvInfo;
            if (!whlMvInfo.HasValue)
            {
                // With no wheel-move info loaded, the slider sits at 0 in the 0..1 range and the
                // label shows the unloaded text.
                sldWhlMvSensLvl.Value = 0;
                lbWhlMvSendLvl!.Text = XResource.Unload ?? "";
                return;
            }

            //配置正常状态下的范围
            var vaParam = vm.DevInfo.ArmWhlMvSensLvlParam;
            // Same thousandths scaling as vibration: a level of 50 becomes 0.05 on the slider.
            var min = Convert.ToDouble(vaParam.Min) / 1000;
            var max = Convert.ToDouble(vaParam.Max) / 1000;
            if (max <= min) max = min + 0.0001;
            sldWhlMvSensLvl.Minimum = min;
            sldWhlMvSensLvl.Maximum = max;

            //检查当前值是否合法
            var lvl = Convert.ToByte(vaParam.IsLegal(whlMvInfo.Value.Lvl) ? whlMvInfo.Value.Lvl : vaParam.Default);
            sldWhlMvSensLvl.Value = Convert.ToDouble(lvl) / 1000;
            lbWhlMvSendLvl!.Text = $"{lvl}";
        }
        protected void onBtnWhlMvSensLvlDefaultClicked(object sender, EventArgs e)
        {
            Slider? sldWhlMvSensLvl = (FindByName("sldWhlMvSensLvl") as Slider);
            Label? lbWhlMvSendLvl = (FindByName("lbWhlMvSendLvl") as Label);

            //检测是否已加载轮胎移动感应灵敏度信息
            var whlMvInfo = DevVm.DevInfo.WhlMvInfo;
            if (!whlMvInfo.HasValue)
            {
                UiUtil.Toast(XResource.Unload ?? "");
                return;
            }

            //还原到默认值
            var vaParam = DevVm.DevInfo.ArmWhlMvSensLvlParam;
            sldWhlMvSensLvl!.Value = Convert.ToDouble(vaParam.Default) / 1000;
            lbWhlMvSendLvl!.Text = $"{vaParam.Default}";
            DevVm.DevInfo.SendSetWheelMoveSensLvlReq(Convert.ToByte(vaParam.Default));
        }
        protected void onWhlMvSensLvlDragComplete(object sender, EventArgs e)
        {
            Slider? sldWhlMvSensLvl = (FindByName("sldWhlMvSensLvl") as Slider);
            Label? lbWhlMvSendLvl = (FindByName("lbWhlMvSendLvl") as Label);

            //检测是否已加载轮胎移动感应灵敏度信息
            var whlMvInfo = DevVm.DevInfo.WhlMvInfo;
            if (!whlMvInfo.HasValue)
            {
                UiUtil.Toast(XResource.Unload ?? "");
                return;
            }

            // Same floor-then-byte conversion as the vibration drag handler. The label and the
            // sent value always match.
            var lvl = Convert.ToByte(Math.Floor(sldWhlMvSensLvl!.Value * 1000));
            lbWhlMvSendLvl!.Text = $"{lvl}";
            DevVm.DevInfo.SendSetWheelMoveSensLvlReq(lvl);
        }

        /*************************************************************************
        *  超速提示模块                                                             *
        *************************************************************************/
        protected void UpdateOverspdVolWndFromDevVm(DevViewModel vm)
        {
            Slider? sldOverspdVol = (FindByName("sldOverspdVol") as Slider);
            Label? lbOverspdVol = (FindByName("lbOverspdVol") as Label);

            sldOverspdVol!.Maximum = 1.0;
            sldOverspdVol.Minimum = 0.0;

            //读取当前设备状态信息
            var sifInfo = vm.DevInfo!.SifInfo;
            // Overspeed volume is read from SifInfo, so nothing is displayed until that info has
            // been loaded.
            if (!sifInfo.HasValue)
            {
                sldOverspdVol.Value = 0;
                lbOverspdVol!.Text = XResource.Unload ?? "";
                return;
            }

            //配置正常状态下的范围
            var param = vm.DevInfo.OverspeedAlarmVolParam;
            var min = Convert.ToDouble(param.Min) / 1000;
            var max = Convert.ToDouble(param.Max) / 1000;
            // Keeps Minimum strictly below Maximum when the volume parameter's limits are equal.
            if (max <= min) max = min + 0.0001;
            sldOverspdVol.Minimum = min;
            sldOverspdVol.Maximum = max;

            //检查当前值是否合法
            var vol = Convert.ToByte(param.IsLegal(sifInfo.Value.OverSpdVol) ? sifInfo.Value.OverSpdVol : param.Default);
            // An illegal reported volume falls back to Default. The slider and label then show the
            // same byte value.
            sldOverspdVol.Value = Convert.ToDouble(vol) / 1000;
            lbOverspdVol!.Text = $"{vol}";
        }
      

        /// <summary>
        /// This handler and the drag handler below check the load counter SifInfoLoadTms, not
        /// SifInfo.HasValue, before resetting the volume and sending it.
        /// </summary>
        protected void onBtnOverSpdTopVolDefaultClicked(object sender, EventArgs e)
        {
            Slider? sldOverspdVol = (FindByName("sldOverspdVol") as Slider);
            Label? lbOverspdVol = (FindByName("lbOverspdVol") as Label);

            //检测是否已加载超速提示信息
            if (0 == DevVm.DevInfo.SifInfoLoadTms)
            {
                UiUtil.Toast(XResource.Unload ?? "");
                return;
            }

            //还原到默认值
            var param = DevVm.DevInfo.OverspeedAlarmVolParam;
            // The UI shows the default volume at once, and the request is sent without waiting for
            // a reply.
            sldOverspdVol!.Value = Convert.ToDouble(param.Default) / 1000;
            lbOverspdVol!.Text = $"{param.Default}";
            DevVm.DevInfo.SendSetOverSpdVolReq(Convert.ToByte(param.Default));
        }
        protected void onOverspdTipVolDragComplete(object sender, EventArgs e)
        {
            Slider? sldOverspdVol = (FindByName("sldOverspdVol") as Slider);
            Label? lbOverspdVol = (FindByName("lbOverspdVol") as Label);

            //检测是否已加载超速提示信息
            if (0 == DevVm.DevInfo.SifInfoLoadTms)
            {
                UiUtil.Toast(XResource.Unload ?? "");
                return;
            }

            // Slider value 0.085 becomes volume 85 before it is labelled and sent.
            var lvl = Convert.ToByte(Math.Floor(sldOverspdVol!.Value * 1000));
            lbOverspdVol!.Text = $"{lvl}";
            DevVm.DevInfo.SendSetOverSpdVolReq(lvl);
        }


        /*************************************************************************
       *  解除绑定                                                        *
       *************************************************************************/
        protected void onDeleteTapped(object sender, EventArgs e)
        {
            // The confirmation dialog runs the action with true for OK and false for Cancel.
            var config = new ConfirmConfig();
            config.SetMessage(XResource.DelDevCanRebindAUSure ?? "");
            config.SetCancelText(XResource.Cancel ?? "");
            config.SetOkText(XResource.Confirm ?? "");
            config.SetAction((yes) =>
            {
                // Dialog callbacks may arrive off the UI thread. The handler moves to the main
                // thread because it shows a loading indicator, toasts and navigates.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (!yes) return;

                    try
                    {
                        // The finally block hides this indicator on every path, including the
                        // early returns and a thrown exception.
                        UiUtil.ShowLoading("正在删除...");

                        //清除
                        var uGId = DataContext.Instance.GetXUserGId();
                        // Unbinding needs a logged-in user. Without one, the user is told to log
                        // in and nothing is sent.
                        if (string.IsNullOrEmpty(uGId))
                        {
                            UiUtil.Toast($"未检测到有效的登录信息，请前往登录界面登录");
                            return;
                        }

                        // The relationship is removed by the view model's GId, and a failure shows
                        // the returned error number.
                        Error ret = await DataContext.Instance.DelRelationShipWithDev(DevVm.GId);
                        if (!ret.IsSuccess())
                        {
                            UiUtil.Toast($"删除设备失败，错误码:{ret.No}");
                            return;
                        }

                        UiUtil.Toast("删除成功");
                        // After a successful unbind, this modal page is closed.
                        await Navigation.PopModalAsync();
                    }
                    catch (Exception exp)
                    {
                        // Exceptions are only logged here. The user sees no message beyond the
                        // loading indicator being hidden.
                        this.Logger!.Error(exp);
                    }
                    finally
                    {
                        UiUtil.HideLoading();
                    }
                });
            });
            UserDialogs.Instance.Confirm(config);
        }

        /*************************************************************************
        *  客户代码模块                                                             *
        *************************************************************************/
        private void HandleOwnerInfoUpdateEvent(object? sender, ns.protocol.xdev.sabw.DevSaBwOwnerInfo e)
        {
            // Owner-info events are handled on the main thread because the handler updates labels
            // and frames.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // A CustomerId of 0 is ignored, which leaves the label and debug frame unchanged.
                if (0 == e.CustomerId)
                {
                    return;
                }

                // While a wave fetch is running, later events are dropped, including the label
                // update. The flag is only read and written on the main thread, so the check and
                // set cannot interleave. The label then shows the ID as four or more uppercase hex
                // digits, so 26 becomes "001A".
                if (this.GettingCustomerWave)
                {
                    return;
                }

                (FindByName("lbCustomerCode") as Label)!.Text = $"{e.CustomerId:X4}";

                // The wave request needs the logged-in user ID. Without it, only the label has
                // been updated.
                var userGId = DataContext.Instance.GetXUserGId();
                if (string.IsNullOrEmpty(userGId))
                {
                    UiUtil.Toast("无效登录信息");
                    return;
                }

                // The request carries the device's model and software version along with the
                // customer ID.
                var req = new GetCustomerMVActionWaveReq
                {
                    UserGId = userGId,
                    DevGId = DevVm.DevInfo.GId,
                    CustomerId = e.CustomerId,

                    Model = DevVm.DevInfo.Model,
                    Version = DevVm.DevInfo.SwVer,
                };

                var fmSystemDebug = FindByName("fmSystemDebug") as Frame;
                // S1100 devices get square waves and other models get raw waves. Each kind goes
                // into its own list, and onSlSystemDebugTapped chooses between them with the same
                // model test.
                if (XDevAppModelDef.S1100 == DevVm.DevInfo.Model)
                {
                    // The flag is set just before the await and cleared right after it, so it
                    // covers only the network call.
                    GettingCustomerWave = true;
                    XActionResult<List<Action_T_Wave<SequareWave>>?> ret = await DataContext.Instance.NetHostSite!.XDevDataSvc.GetSequareWavesAsync(req);
                    GettingCustomerWave = false;

                    //检查是否成功
                    if (ret.C < 0)
                    {
                        // A negative C means the fetch failed. The code is shown, and the debug
                        // frame stays hidden.
                        UiUtil.Toast($"获取调试数据失败:{ret.C}");
                        return;
                    }

                    // A null or empty list leaves the debug frame hidden, so the debug entry stays
                    // out of reach.
                    if (null == ret.M) return;
                    if (0 == ret.M.Count) return;

                    //显示
                    fmSystemDebug!.IsVisible = true;
                    // The frame is shown and the list stored in the same main-thread callback, so
                    // a tap cannot reach the list before it is assigned.
                    CustomerActSequareWaveList = ret.M;
                }
                else
                {
                    GettingCustomerWave = true;
                    // Non-S1100 models use the same request but fetch raw waves.
                    XActionResult<List<Action_T_Wave<XRawWave>>?> ret = await DataContext.Instance.NetHostSite!.XDevDataSvc.GetRawWavesAsync(req);
                    GettingCustomerWave = false;

                    //检查是否成功
                    if (ret.C < 0)
                    {
                        UiUtil.Toast($"获取调试数据失败:{ret.C}");
                        return;
                    }

                    // As in the S1100 branch, only a non-empty result makes the debug entry
                    // visible.
                    if (null == ret.M) return;
                    if (0 == ret.M.Count) return;

                    //显示
                    fmSystemDebug!.IsVisible = true;
                    CustomerActRawWaveList = ret.M;
                }
            });
        }

        protected void onSlSystemDebugTapped(object? sender, EventArgs e)
        {
            // The list is chosen by model, matching how it was filled. The null-forgiving reads
            // depend on fmSystemDebug having become visible only after that list was set.
            if (XDevAppModelDef.S1100 != DevVm.DevInfo.Model)
            {
                var actRawWavesList = CustomerActRawWaveList!;
                Navigation.PushModalAsync(new CustomerWavePage(DevVm, actRawWavesList));
            }
            else
            {
                var actSequareWavesList = CustomerActSequareWaveList!;
                Navigation.PushModalAsync(new CustomerWavePage(DevVm, actSequareWavesList));
            }
        }

        /********************************************************************************
         * 电池估算电量的校准参数验证                                                          *
         ********************************************************************************/
        protected void onBatEQEstConfigTestTapped(object sender, EventArgs e)
        {
            // Each test page gets the whole view model and is opened modally on top of this page.
            Navigation.PushModalAsync(new EQEstConfigTestPage(this.DevVm));
        }

        protected void onSLCtrlConfigTestTapped(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new SLCtrlConfigTestPage(this.DevVm));
        }

        protected void onLockEmotorTestTapped(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new LockEmotorTestPage(this.DevVm));
        }

        protected void onGetBleRemoteDBInfoTestTapped(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new BleRemoteDBXInfoTestPage(this.DevVm));
        }

        protected void onUserRCtlKeyTestTapped(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new UserRCtlKeyTestPage(this.DevVm));
        }

        protected void onFlashIdTestTapped(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new FlashIdTestPage(this.DevVm));
        }

        protected override bool OnBackButtonPressed()
        {
            // Event handlers are detached before the back navigation goes ahead. The return value
            // comes from the base implementation.
            DetachAllEvent();
            return base.OnBackButtonPressed();
        }
    }
}
