/*
 * Code-behind for a device management view: it lists devices from its own view model and turns
 * button taps into device actions. These actions are syncing device data, binding a new device,
 * importing a shared device from a scanned code, switching the device in focus, opening a device's
 * property page and showing or hiding a device toolbar. Most handlers go through the shared
 * DataContext singleton, check for a logged-in user first and stop device BLE connectors before
 * changing device data. Long-running handlers put their work between ShowLoading and a HideLoading
 * in finally, so the loading indicator is cleared on early returns and on exceptions.
 */
using System;
using ns.tellania.cmn.error;
using garsator.app.elsalin.Data;
using garsator.app.elsalin.Pages.AddDev;
using garsator.app.elsalin.Pages.Common;
using garsator.app.elsalin.Pages.Login;
using garsator.app.elsalin.Pages.Property;
using garsator.app.elsalin.Util;
using garsator.app.elsalin.ViewModel.Dev;
using garsator.app.elsalin.ViewModel.DevMng;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;


using ns.lib.common;

using garsator.app.elsalin.ViewModel;
using garsator.app.elsalin.Lang;

namespace garsator.app.elsalin.Pages.DevMng
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DevMngView : ContentView
    {
        protected IMyLog Logger;

        protected ListView DevListView;

        protected DevMngViewModel ViewModel;

        /// <summary>
        /// Each call returns the shared DevMngViewMenu.Instance, so every view sees the same menu
        /// state.
        /// </summary>
        protected DevMngViewMenu MenuViewModel
        {
            get
            {
                return DevMngViewMenu.Instance;
            }
        }

        /// <summary>
        /// Millisecond timestamp of the last sync that passed the login check; it starts at 0, so
        /// the first sync tap is not throttled.
        /// </summary>
        protected long LastSyncDataTms;


        public DevMngView()
        {
            // Must run before FindByName, because the named XAML elements exist only after this
            // call.
            InitializeComponent();

            Logger = DependencyService.Get<IMyLog>();

            DevListView = FindByName("lvDevList") as ListView;

            this.ViewModel = new DevMngViewModel();
            // The list shows the view model's DevItemVmList collection, and the view model also
            // becomes the binding context for the XAML bindings.
            DevListView.ItemsSource = this.ViewModel.DevItemVmList;

            this.BindingContext = this.ViewModel;
        }

        // ------------
        // 事件处理
        // ------------
        protected void onImgBtnPlusClicked(object sender, EventArgs e)
        {
            
        }

        // 同步设备数据按钮点击回调
        protected async void onImgBtnSyncClicked(object sender, EventArgs e)
        {
            long tmsNow = TimeHelper.GetNowTimeStampInMs();
            // Ten-second throttle: if the last sync was at 1,000,000 ms, a tap at 1,008,000 is
            // rejected because it is at or before 1,010,000, while a tap at 1,010,001 goes
            // through.
            if (tmsNow <= this.LastSyncDataTms + 10000)
            {
                UiUtil.Toast("请勿频繁数据，稍后再试");
                return;
            }
            
            UiUtil.ShowLoading("正在同步...");
            
            try
            {
                // This check runs before the timestamp is recorded, so a user without login can
                // sync again right after logging in.
                if (string.IsNullOrEmpty(DataContext.Instance.GetXUserGId()))
                {
                    UiUtil.Toast("未检测到有效的登录信息，请前往登录界面登录");
                    return;
                }
                
                // 标记一下
                this.LastSyncDataTms = tmsNow;
                
                // 同步前停止所有设备连接
                DataContext.Instance.DevInfoMng.StopAllDevBleConnector();

                // The timestamp is already set here, so a failed or throwing sync still blocks
                // retries for ten seconds.
                Error err = await DataContext.Instance.SyncDevData();
                if (!err.IsSuccess())
                {
                    UiUtil.Toast($"同步数据失败，错误码:{err.No}");                    
                    return;
                }
                
                UiUtil.Toast("同步数据成功");

            }
            catch (Exception ex)
            {
                UiUtil.Toast("发生异常");
            }
            finally
            {
                UiUtil.HideLoading();
            }
        }


        // 点击了绑定设备
        protected void onBindAddDevSlTapped(object sender, EventArgs e)
        {
            try
            {
                // 检查是否已登录
                string userGId = DataContext.Instance.AuthInfoCache.Get()?.User?.GId;
                // The null-conditional chain yields null if the cache, its user or the GId is
                // missing, and all of these lead to the login prompt.
                if (string.IsNullOrEmpty(userGId))
                {
                    UiUtil.Confirm("无有效的登录信息，请前往登录界面登录", "去登录", "取消", (yes) =>
                    {
                        if (!yes)
                        {
                            return;
                        }

                        // The login page is pushed on the main thread from inside the dialog
                        // callback, and only when the user confirms.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Navigation.PushModalAsync(new LoginPage());
                        });
                    });
                    return;
                }

                // 绑定新设备前停止所有连接
                DataContext.Instance.DevInfoMng.StopAllDevBleConnector();

                // The user GId passed here is the one read from the auth cache above.
                Navigation.PushModalAsync(new AddDevPage(userGId));
            }
            catch (Exception)
            {
                UiUtil.Toast("发生异常");
                return;
            }
        }
        
        // 点击了扫一扫
        protected async void onScanAddDevSlTapped(object sender, EventArgs e)
        {
            await this.Navigation.PushModalAsync(new ScannerPage((text) =>
            {
                // The scanner callback runs its work on a background task, so the scanner page's
                // callback returns at once.
                Task.Run(async () =>
                {
                    try
                    {
                        UiUtil.ShowLoading("正在处理...");
                        
                        if (string.IsNullOrEmpty(text))
                        {
                            UiUtil.Toast("无效二维码");
                            return;
                        }

                        // Checks run in order: empty text, then a case-insensitive prefix test,
                        // then login, and only then the share code is consumed.
                        if (!text.StartsWith("+devShare:1", StringComparison.OrdinalIgnoreCase))
                        {
                            UiUtil.Toast("无效二维码");
                            return;
                        }
                        if (string.IsNullOrEmpty(DataContext.Instance.GetXUserGId()))
                        {
                            UiUtil.Toast("未检测到有效的登录信息，请前往登录界面登录");
                            return;
                        }

                        Error err = await DataContext.Instance.ConsumeDevShareCode(text);
                        if (!err.IsSuccess())
                        {
                            UiUtil.Toast($"获取共享失败，错误码:{err.No}");
                            return;
                        }
                        
                        UiUtil.Toast("获取共享成功");

                    }
                    catch (Exception ex)
                    {
                        UiUtil.Toast("发生异常");
                    }
                    finally
                    {
                        UiUtil.HideLoading();
                    }

                });

            }));
        }

        // 点击了设备item
        protected void onItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The cast yields null when the tapped item is not a DevViewModel, and that null is
            // passed on as is.
            DevViewModel itemVm = e.Item as DevViewModel;

            this.ViewModel.ItemTapped(itemVm);
        }
        
        // 添加到控制(启动)
        protected async void onImgBtnAddControlClicked(object sender, EventArgs e)
        {
            DevViewModel selVm = this.ViewModel.GetSelectedItem();
            DevViewModel currConcernVm = ViewModelContext.Instance.GetCurrConcertDeviceVm();
            // These checks run before the try block, so no loading indicator is shown when nothing
            // is selected or the device is unchanged.
            if (selVm == null)
            {
                // The ?? guards against a missing localized string.
                UiUtil.Toast(XResource.NoDeviceSelected ?? "");
                return;
            }

            // GIds are compared case-insensitively, so IDs that differ only in letter case count
            // as the same device.
            if (currConcernVm != null && currConcernVm.GId.Equals(selVm.GId, StringComparison.OrdinalIgnoreCase))
            {
                UiUtil.Toast("同一设备无需切换");
                return;
            }

            try
            {
                UiUtil.ShowLoading("正在切换...");
                // 停止旧的设备数据连接
                if(currConcernVm != null)
                {
                    // The old device's BLE connector is stopped and given a 100 ms pause before
                    // the new focused-device GId is saved.
                    currConcernVm.DevInfo.StopBleConnector();
                    await Task.Delay(100);
                }
                

                // 设置当前关注设备
                DataContext.Instance.SystemConfigManage.SetConcernDeviceGId(selVm.GId);

            }
            catch (Exception ex)
            {
                UiUtil.Toast("发生异常");
                return;
            }
            finally
            {
                UiUtil.HideLoading();
            }

        }

        // 配置按钮点击
        protected async void onImgBtnConfigClicked(object sender, EventArgs e)
        {
            DevViewModel selectedVm = this.ViewModel.GetSelectedItem();
            if (selectedVm == null)
            {
                UiUtil.Toast("请选中设备");
                return;
            }

            // The property page gets the selected device view model and the shared DevInfoMng.
            await this.Navigation.PushModalAsync(
                new SaBwPropertyPage(selectedVm, DataContext.Instance.DevInfoMng));

        }

        // 展开设备控制条(外部容器)
        protected void onImgBtnDevTbExpandClicked(object sender, EventArgs e)
        {
            AbsoluteLayout abExpandDevTb = this.FindByName("abExpandDevTb") as AbsoluteLayout;
            AbsoluteLayout alDevTb = this.FindByName("alDevTb") as AbsoluteLayout;
            // Expand and collapse swap the visibility of the same two layouts, so only one of them
            // is visible at a time; both names must exist in the XAML, or the assignment throws.
            abExpandDevTb.IsVisible = false;
            alDevTb.IsVisible = true;
        }
        // 收起设备控制条(外部容器)
        protected void onImgBtnDevTbCollapseClicked(object sender, EventArgs e)
        {
            AbsoluteLayout abExpandDevTb = this.FindByName("abExpandDevTb") as AbsoluteLayout;
            AbsoluteLayout alDevTb = this.FindByName("alDevTb") as AbsoluteLayout;
            abExpandDevTb.IsVisible = true;
            alDevTb.IsVisible = false;
        }
        
    }
}
