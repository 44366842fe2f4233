/*
 * Drives the sign-in screen: the bound LoginViewModel performs the login, and the page turns the
 * returned Error into dialogs or toasts. When login succeeds, it syncs device data and closes
 * itself once that also succeeds. On Android, the constructor checks whether the privacy policy
 * was ever accepted. If not, it forces a modal policy page whose answer is either recorded as a
 * timestamp or ends the app. Other handlers open registration, password recovery and policy pages
 * modally, close the page, or flip the policy-acceptance flag on the view model.
 */
using System;
using System.Threading.Tasks;
using ns.tellania.cmn.error;
using ns.lib.common;
using ns.tellania.usermng;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using garsator.app.elsalin.IService;
using garsator.app.elsalin.Lang;
using garsator.app.elsalin.Util;
using garsator.app.elsalin.ViewModel.Login;
using Acr.UserDialogs;
using garsator.app.elsalin.Data;
using garsator.app.elsalin.Pages.Common;

namespace garsator.app.elsalin.Pages.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Created once in the constructor and also set as BindingContext, so the XAML bindings and
        /// the handlers below share the same login state.
        /// </summary>
        protected LoginViewModel Vm;

        public LoginPage()
        {
            InitializeComponent();

            this.Vm = new LoginViewModel(DependencyService.Get<IMyLog>());
            BindingContext = this.Vm;

            if("Android".Equals(Device.RuntimePlatform, StringComparison.OrdinalIgnoreCase))  //Android...
            {
                // The stored timestamp is read off the UI thread. A value of 0 means no acceptance
                // was recorded, so the policy page is pushed back on the main thread, where
                // navigation has to run.
                Task.Run(() =>
                {
                    long firstAcceptTms = DataContext.Instance.SystemConfigManage.GetFirstAcceptPrivatePolicy();
                    if (0 == firstAcceptTms)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            string acceptText = "我已阅读并接受该协议";

                            Navigation.PushModalAsync(new PrivatePolicyPage("拒绝", acceptText , (s, e) =>
                            {
                                // The policy page reports which button text was chosen. Only an
                                // exact match with acceptText counts as acceptance; anything else,
                                // including the reject label, exits the app.
                                if(acceptText == e)
                                {
                                    // The current time in milliseconds is stored as the acceptance
                                    // time, which is what the zero check above reads back on later
                                    // launches.
                                    long ms = TimeHelper.GetNowTimeStampInMs();
                                    DataContext.Instance.SystemConfigManage.SetFirstAcceptPrivatePolicyTms(ms);

                                    Navigation.PopModalAsync();
                                }
                                else
                                {
                                   DependencyService.Get<IApplicationService>().ExitApp();
                                }

                            }));
                        });
                    }
                });
            }
        }


        protected async void onRegistLabelTapped(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new NoRegistPage());
        }

        protected async void onGetBackPwdTapped(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new GetBackPwdByNoSmsVerifyCodePage());
        }

        protected async void onBtnLoginClicked(object sender, EventArgs e)
        {
            UiUtil.ShowLoading("正在登录...");

            // The loading indicator stays up for the whole await and is hidden before any result
            // is shown. Specific server error numbers are checked before the generic IsSuccess
            // test so each gets its own dialog.
            Error error = await Vm.Login();
            UiUtil.HideLoading();

            if((int)UserMngSvrErrCode.NoLinkInfoNotExist == error.No)
            {
                ConfirmConfig msgCfg = new ConfirmConfig();

                msgCfg.SetMessage("手机号码未注册，请注册。");
                msgCfg.SetOkText(XResource.Confirm ?? "");
                msgCfg.SetCancelText("");

                // Confirming this dialog closes the login page itself rather than opening
                // registration. The pop is posted to the main thread.
                msgCfg.SetAction((yes) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Navigation.PopModalAsync();
                    });
                });

                UserDialogs.Instance.Confirm(msgCfg);

            }
            else if((int)UserMngSvrErrCode.UserInfoNotExist == error.No)
            {
                ConfirmConfig msgCfg = new ConfirmConfig();

                msgCfg.SetMessage("号码被使用，但用户信息不存在。");
                msgCfg.SetOkText(XResource.Confirm ?? "");
                msgCfg.SetCancelText("");

                msgCfg.SetAction((yes) =>
                {
                });

                UserDialogs.Instance.Confirm(msgCfg);
            }
            else if ((int)UserMngSvrErrCode.PasswordNotMatch == error.No)
            {
                ConfirmConfig msgCfg = new ConfirmConfig();

                msgCfg.SetMessage("密码错误.");
                msgCfg.SetOkText(XResource.Confirm ?? "");
                msgCfg.SetCancelText("");

                msgCfg.SetAction((yes) =>
                {
                });

                UserDialogs.Instance.Confirm(msgCfg);
            }
            else if (!error.IsSuccess())
            {
                // For example, error 7 with Desc "timeout" gives a toast ending in 错误码:7, timeout.
                // An empty or null Desc drops the comma part, and the toast stays for five
                // seconds.
                UiUtil.Toast($"登录失败,错误码:{error.No}{(string.IsNullOrEmpty(error.Desc) ? "" : ", " + error.Desc)}", TimeSpan.FromSeconds(5), allowQueue: true);
            }
            else
            {
                UiUtil.Toast("登录成功", null, allowQueue: true);

                UiUtil.ShowLoading("更新数据...");
                // A successful login alone does not close the page. Device data must sync too;
                // otherwise the user stays here with a dialog pointing to the device list for a
                // retry.
                Error syncDevError = await DataContext.Instance.SyncDevData();
                UiUtil.HideLoading();

                if ((int)XRespErr.USERAPI_SERVER_NO_NOT_EXISTS == syncDevError.No)
                {
                    ConfirmConfig msgCfg = new ConfirmConfig();
                    msgCfg.SetMessage($"未获取到用户缓存信息，请重新登录。");

                    msgCfg.SetOkText(XResource.Confirm ?? "");
                    msgCfg.SetCancelText("");

                    msgCfg.SetAction((yes) =>
                    {
                    });

                    UserDialogs.Instance.Confirm(msgCfg);
                }
                else if (!syncDevError.IsSuccess())
                {
                    ConfirmConfig msgCfg = new ConfirmConfig();
                    string desc = string.IsNullOrEmpty(syncDevError.Desc) ? "" : ", " + syncDevError.Desc;
                    msgCfg.SetMessage($"同步数据失败，错误码:{syncDevError.No}{desc}， 请在设备列表界面尝试同步数据");

                    msgCfg.SetOkText(XResource.Confirm ?? "");
                    msgCfg.SetCancelText("");

                    msgCfg.SetAction((yes) =>
                    {
                    });

                    UserDialogs.Instance.Confirm(msgCfg);
                }
                else
                {
                    UiUtil.Toast("同步数据成功", null, allowQueue: true);
                    // Reached only when both login and sync succeed, so the page is dismissed from
                    // the modal stack just in this case.
                    await Navigation.PopModalAsync();
                }
            }
        }

        protected void onBtnBackBrowserTapped(object sender, EventArgs e)
        {
           Navigation.PopModalAsync();
        }

        protected void onChkAcceptPrivatePolicy(object sender, EventArgs e)
        {
            // Flips the flag on every event instead of reading the checkbox state, so it stays in
            // step only if each state change raises exactly one event.
            Vm.HasAcceptPrivatePolicy = !Vm.HasAcceptPrivatePolicy;
        }

        protected void onPrivatePolicyTapped(object sender, EventArgs e)
        {
            if("iOS".Equals(Device.RuntimePlatform, StringComparison.OrdinalIgnoreCase)) //iOS...
            {
                Navigation.PushModalAsync(new PrivatePolicyNormalPage());
                return;
            }

            // Non-iOS platforms reuse the blocking policy page with an empty first label and a
            // back label. Its callback closes the page whatever was chosen, so nothing is recorded
            // here.
            Navigation.PushModalAsync(new PrivatePolicyPage("" , "返回", (s, a) =>
            {
                Navigation.PopModalAsync();
            }));
        }
    }
}
