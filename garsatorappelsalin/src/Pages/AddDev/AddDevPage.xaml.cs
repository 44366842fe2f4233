/*
 * Drives a device-binding screen: the start button toggles a BindDevProcess on or off, and its
 * step events are pushed into AddDevViewModel, which swaps the style resources used by the step
 * descriptions. When the process produces a bind result, it calls back into SaveBindDev.
 * SaveBindDev masks a JSON description of the device, registers it with the server and then stores
 * the server's reply locally. The BindProcess field is the only shared state, and every teardown
 * path unsubscribes the handler, disposes the process and sets it to null, in that order.
 */
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.req;
using ns.tellania.xdevdata.res;
using ns.lib.common;
using Plugin.Permissions;
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using garsator.app.elsalin.IService;
using garsator.app.elsalin.Lang;
using garsator.app.elsalin.Process.Bind;
using garsator.app.elsalin.Util;
using garsator.app.elsalin.ViewModel.AddDev;
using garsator.app.elsalin.Data;
using Newtonsoft.Json;
using ns.tellania.xdevdata.fid;
using ns.tellania.xregist;
using ns.lib.common.encrypt;
using ns.garsator.encrypt;
using ns.protocol.xdev;

namespace garsator.app.elsalin.Pages.AddDev
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddDevPage : ContentPage
    {
        protected IMyLog Logger;
        protected AddDevViewModel ViewModel;
        /// <summary>
        /// Null whenever no binding run is active; onBtnStartClicked uses this null check to decide
        /// between starting and cancelling.
        /// </summary>
        protected BindDevProcess BindProcess;
        protected string UserGId;
        protected int BindDevSequnce = 1;
        protected IGarsatorEncrypt Encrypt;

        public AddDevPage(string userGId)
        {
            InitializeComponent();

            this.UserGId = userGId;
            // Used only by SaveBindDev to mask the serialized request before it is Base64-encoded.
            this.Encrypt = new XDREncrypt(new XDMask());
            this.Logger = DependencyService.Get<IMyLog>();
            this.ViewModel = new AddDevViewModel();
            // The view model holds resource key names rather than styles, so each fixed key is
            // repointed at the style named by the matching property; elements bound to these keys
            // dynamically then restyle when a step changes.
            this.ViewModel.UpdateDescStyleEvent += delegate (object s, EventArgs e) {
                Resources["StartConnectorDescStyle"] = Resources[ViewModel.StartConnectorDescStyle];
                Resources["RetrievalDevDescStyle"] = Resources[ViewModel.RetrievalDevDescStyle];
                Resources["ConnectDevDescStyle"] = Resources[ViewModel.ConnectDevDescStyle];
                Resources["InitServiceDescStyle"] = Resources[ViewModel.InitServiceDescStyle];
                Resources["BindingDescStyle"] = Resources[ViewModel.BindingDescStyle];
                Resources["SaveDescStyle"] = Resources[ViewModel.SaveDescStyle];
                Resources["BindRsltDescStyle"] = Resources[ViewModel.BindRsltDescStyle];
            };
            this.BindingContext = this.ViewModel;

            // On iOS, location permission is requested at page creation, deferred to the main
            // thread because the constructor cannot await.
            if ("iOS".Equals(Device.RuntimePlatform, StringComparison.OrdinalIgnoreCase))
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await PermissionUtils.GetLocationAsync();
                    await PermissionUtils.CheckPermissions(new LocationWhenInUsePermission(), "授予App访问位置信息权限以使用蓝牙功能");
                });
            }
        }

        protected async void onBtnBackClicked(object sender, EventArgs e)
        {
            try
            {
                if (null != this.BindProcess)
                {
                    this.BindProcess.StepChangedEvent -= HandleStateChange;
                    this.BindProcess.Dispose();
                    this.BindProcess = null;
                }
            } catch (Exception exp)
            {
                UiUtil.Toast(XResource.ExceptionOccure ?? "");
                this.Logger.Error(exp);
            } finally
            {
                // Runs in finally, so the modal closes even if disposing the process throws.
                await this.Navigation.PopModalAsync();
            }
        }

        protected async void onBtnStartClicked(object sender, EventArgs e)
        {
            try
            {
                // A second press while a run is active cancels it: the process is torn down and
                // the view is forced to the Complete step with error -44161.
                if (null != this.BindProcess)
                {
                    this.BindProcess.StepChangedEvent -= HandleStateChange;
                    this.BindProcess.Dispose();
                    this.BindProcess = null;
                    this.ViewModel.UpdateBindProcessStep(new StepChangedArg(BindDevProcessStep.Complete, new Error(-44161)));
                } else
                {
                    // A refused permission only raises a toast, and execution continues to the
                    // start logic below.
                    bool grant = await PermissionAndStatusCheck.CheckBeforeStartBleConnector();
                    if (!grant)
                    {
                        UiUtil.Toast("未授予运行所需的全部权限");
                    }

                    if ("iOS".Equals(Device.RuntimePlatform, StringComparison.OrdinalIgnoreCase))
                    {
                        await PermissionUtils.GetLocationAsync();
                        await PermissionUtils.CheckPermissions(new LocationAlwaysPermission(), "授予App 始终 访问位置信息权限才可以使用蓝牙感应功能");
                    }

                    // Resets every step description to NotStart before the new run raises its own
                    // events.
                    this.ViewModel.UpdateBindProcessStep(new StepChangedArg(BindDevProcessStep.NotStart, new Error()));
                    this.BindProcess = new BindDevProcess(
                        Logger,
                        DataContext.Instance.BleConnectorEncryptSvc,
                        (bindRslt) => {
                            // The process calls SaveBindDev with its result and gets back its
                            // Error, so the server and local save outcome is reported through the
                            // process's own steps.
                            return SaveBindDev(bindRslt);
                        },
                        DataContext.Instance.XDevTableMaskSvc
                    );
                    // Subscribing before Start ensures that step events raised during Start are
                    // not missed.
                    this.BindProcess.StepChangedEvent += HandleStateChange;
                    Error rslt = this.BindProcess.Start();
                    // A failed Start is undone the same way as a cancel, but the view returns to
                    // NotStart instead of Complete, so the user can retry.
                    if (!rslt.IsSuccess())
                    {
                        Logger.Error($"start bind failed, {rslt.ToJsonForPrint()}");
                        this.BindProcess.StepChangedEvent -= HandleStateChange;
                        this.BindProcess.Dispose();
                        this.BindProcess = null;
                        this.ViewModel.UpdateBindProcessStep(new StepChangedArg(BindDevProcessStep.NotStart, new Error()));
                        UiUtil.Toast(XResource.Failed ?? "");
                    } else
                    {
                        Logger.Debug($"start bind success");
                    }
                }
                
            }
            catch (Exception exp)
            {
                Logger.Error(exp);
                UiUtil.Toast(XResource.ExceptionOccure ?? "");
            }
        }

        /// <summary>
        /// Step events may arrive off the UI thread, so all view-model and process changes are
        /// marshalled to the main thread through BeginInvokeOnMainThread.
        /// </summary>
        protected void HandleStateChange(object sender, StepChangedArg e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    Logger.Debug($"^^^^ui HandleStateChange, step={e.Step}, err={e.Error.ToJsonForPrint()}");
                    this.ViewModel.UpdateBindProcessStep(e);
                    // The null check skips teardown if the process was already released by a
                    // cancel or by the back button while this callback was queued.
                    if (BindDevProcessStep.Complete == e.Step && null != this.BindProcess)
                    {
                        this.BindProcess.StepChangedEvent -= HandleStateChange;
                        this.BindProcess.Dispose();
                        this.BindProcess = null;
                        // The null-conditional access makes a missing Error compare as unequal, so
                        // only an unsupported-device result offers the update prompt.
                        if ((int)Err.ELSALIN_NONSUPPORT_DEVICE == e?.Error?.No)
                        {
                            UiUtil.Confirm("当前App版本不支持该设备类型，可以尝试下载更新版本App", "去下载", "取消",
                                (useIt) => {
                                    if (useIt)
                                    {
                                        Browser.OpenAsync("https://downloads.example/api/appupgrade/AppDownload/DownloadApp?appId=YOUR_APP_ID");
                                    }
                                }
                            );
                        }
                    }
                } catch (Exception exp)
                {
                    Logger.Error(exp);
                }
                
            });
        }

        /// <summary>
        /// Returns semicolon-separated Key:Value pairs, such as
        /// "Platform:Android;Manufacturer:…;…". If the platform service is unavailable or throws,
        /// it returns an empty string.
        /// </summary>
        protected string GetTerminalInfo()
        {
            string info = "";
            try
            {
                IPlatformService service = DependencyService.Get<IPlatformService>();
                if (null != service)
                {
                    info = $"Platform:{Device.RuntimePlatform};Manufacturer:{service.GetDeviceManufacturer()};Product:{service.GetDeviceProduct()};Brand:{service.GetDeviceBrand()};Model:{service.GetDeviceModel()};SdkVersion:{service.GetDeviceSdkVersion()}";
                }
            }
            catch (Exception e)
            {
                Logger?.Error(e);
            }
            return info;
        }

        /// <summary>
        /// Returns an Error whose No is the server's code, the local-save code, or -999 on any
        /// exception. The loading indicator shown at the start is always hidden in finally.
        /// </summary>
        protected Error SaveBindDev(BindDevResult bindRslt)
        {
            Error rslt = new Error();
            try
            {
                UiUtil.ShowLoading("保存设备...");
                string defDevName = DevModelInfo.GetModelName(bindRslt.Model) ?? "智能座驾";
                DateTime now = DateTime.Now;
                // For example, a model name M yields "M-" followed by the short date, "-" and the
                // short time in the current culture. When the model is unknown, the fallback
                // literal replaces M.
                string devName = defDevName + "-" + now.ToShortDateString() + "-" + now.ToShortTimeString();
                // One specific customer code replaces the generated name with a fixed name.
                if ("16744" == bindRslt.CustomerCode)
                {
                    devName = "极光行者";
                }
                XDevFId dFId = new XDevFId() {
                    DevGId = bindRslt.GId,
                    FIdArr = null != bindRslt.FIdArr ? bindRslt.FIdArr.ToList() : null,
                    RecordAction = "bind",
                    RecordTms = TimeHelper.GetNowTimeStampInMs(),
                    RecordTerminal = GetTerminalInfo(),
                    OperatorGId = this.UserGId,
                };
                string appFrom = DataContext.Instance.GetAppFrom();
                BindDevInfo bindDevInfo = new BindDevInfo()
                {
                    DevGId = bindRslt.GId,
                    Name = devName ?? "",
                    From = appFrom,
                    Token = bindRslt.TokenArr.ToList(),
                    Model = bindRslt.Model,
                    SwVer = bindRslt.SwVer,
                    CustomerCode = bindRslt.CustomerCode,
                    DFId = dFId
                };
                // Request encoding chain: BindDevInfo is serialized to JSON, converted to UTF-8
                // bytes, masked and then Base64-encoded; only the Base64 string and UserGId are
                // sent.
                string reqInfoStr = JsonConvert.SerializeObject(bindDevInfo);
                byte[] reqData = Encoding.UTF8.GetBytes(reqInfoStr);
                string reqMask = Convert.ToBase64String(this.Encrypt.Mask(reqData));
                BindDevReq req = new BindDevReq(UserGId, reqMask);
                var bindRes = DataContext.Instance.NetHostSite.XDevDataSvc.BindDevice(req);
                // The server's code C becomes the result code, so a rejection is returned without
                // anything being saved locally.
                rslt.No = bindRes.C;
                if (!rslt.IsSuccess())
                {
                    Logger.Error($"bind device faield {rslt.No}");
                    return rslt;
                }

                this.BindDevSequnce++;
                // The payload M from the server reply, not the local bindDevInfo, is what gets
                // persisted. A local save failure is returned even though the server binding has
                // already succeeded.
                rslt = DataContext.Instance.DevInfoMng.SaveBindDevRes(bindRes.M);
                if (!rslt.IsSuccess())
                {
                    UiUtil.Toast(string.Format("保存设备到本地失败，错误码: {0}, 请保持网络畅通，稍后重试", rslt.No));
                    return rslt;
                }

                UiUtil.Toast("绑定设备成功");
            } catch (Exception exp)
            {
                // The code is set before the toast so the message shows -999.
                rslt.No = -999;
                Logger.Error(exp);
                UiUtil.Toast(string.Format("保存设备失败，错误码: {0}", rslt.No));
            } finally
            {
                UiUtil.HideLoading();
            }
            return rslt;
        }
    }
}
