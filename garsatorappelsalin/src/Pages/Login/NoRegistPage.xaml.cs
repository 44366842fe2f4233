/*
 * A modal page where a phone number is registered through a NoRegistViewModel bound as its
 * context. The two button handlers follow the same shape: the view model validates the input
 * first, a loading indicator wraps the awaited server call, and the returned error is then sorted
 * into three cases. An already-used number gets a confirm dialog whose OK closes this modal. Any
 * other failure shows the error's Desc. Success shows a toast. The remaining handlers push the
 * privacy policy page or pop this modal.
 */
using System;

using Acr.UserDialogs;

using ns.tellania.cmn;
using ns.tellania.cmn.error;
using ns.tellania.usermng;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using garsator.app.elsalin.ViewModel.Regist;
using garsator.app.elsalin.Util;
using garsator.app.elsalin.Pages.Common;

namespace garsator.app.elsalin.Pages.Login
{
    /// <summary>
    /// 注册时，先检查手机号码是否已注册，如果已注册，则提示登录；否则直接注册
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoRegistPage : ContentPage
    {
        /// <summary>
        /// Created once in the constructor and shared by every handler; setting it as
        /// BindingContext lets the XAML fields fill its properties before the buttons read them.
        /// </summary>
        protected NoRegistViewModel Vm;

        public NoRegistPage()
        {
            InitializeComponent();

            this.Vm = new NoRegistViewModel();
            this.BindingContext = this.Vm;
        }


        // ui events
        protected async void onBtnGetVerCodeClicked(object sender, EventArgs e)
        {
            string warnMsg = null;
            // On failure the view model writes the reason into warnMsg through ref; a null reason
            // is shown as an empty toast.
            if (!this.Vm.CanReqSmsVerifyCode(ref warnMsg))
            {
                UiUtil.Toast(warnMsg ?? "");
                return;
            }

            UiUtil.ShowLoading("获取验证码...");
            var error = await this.Vm.RequestSmsVerifyCode();
            UiUtil.HideLoading();

            // The already-used code is tested before IsSuccess so that this case gets its own
            // dialog instead of the generic one below.
            if ((int)UserMngSvrErrCode.NoAlreadyUsed == error.No)
            {
                var confCfg = new ConfirmConfig();
                confCfg.SetMessage("号码已注册，请直接登录，忘记密码请使用密码找回功能。");
                confCfg.SetOkText("去登录界面");
                confCfg.SetCancelText("取消");
                confCfg.SetAction((yes) =>
                {
                    if (!yes)
                        return;

                    // The pop is posted to the main thread because it runs inside the dialog's
                    // callback rather than in the handler itself.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Navigation.PopModalAsync();
                    });
                });
                UserDialogs.Instance.Confirm(confCfg);
            }
            else if (!error.IsSuccess())
            {
                var confCfg = new ConfirmConfig();
                confCfg.SetMessage(error.Desc ?? "");
                confCfg.SetOkText("确定");
                confCfg.SetCancelText("");
                confCfg.SetAction((yes) => { });
                UserDialogs.Instance.Confirm(confCfg);
            }
            else
            {
                // Vm.No is the number the code was requested for, so the toast names that phone.
                UiUtil.Toast($"验证码已发送到{this.Vm.No}的手机，请稍后");
            }
        }

        protected async void onBtnRegistClicked(object sender, EventArgs e)
        {
            string warnMsg = null;
            if (!this.Vm.CanRegist(ref warnMsg))
            {
                UiUtil.Toast(warnMsg ?? "");
                return;
            }

            UiUtil.ShowLoading("正在注册...");
            var error = await this.Vm.NoRegist();
            UiUtil.HideLoading();

            // Registration can still find the number taken, so the same branch order as the code
            // request is kept.
            if ((int)UserMngSvrErrCode.NoAlreadyUsed == error.No)
            {
                var confCfg = new ConfirmConfig();
                confCfg.SetMessage("号码已注册，请直接登录，忘记密码请使用密码找回功能。");
                confCfg.SetOkText("返回");
                confCfg.SetCancelText("取消");
                confCfg.SetAction((yes) =>
                {
                    if (!yes)
                        return;

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Navigation.PopModalAsync();
                    });
                });
                UserDialogs.Instance.Confirm(confCfg);
            }
            else if (!error.IsSuccess())
            {
                var confCfg = new ConfirmConfig();
                confCfg.SetMessage(error.Desc ?? "");
                confCfg.SetOkText("确定");
                confCfg.SetCancelText("");
                confCfg.SetAction((yes) => { });
                UserDialogs.Instance.Confirm(confCfg);
            }
            else
            {
                // The toast stays for four seconds, which covers the pop back to the page that
                // opened this modal.
                UiUtil.Toast("注册成功，去登录", TimeSpan.FromSeconds(4));
                await Navigation.PopModalAsync();
            }
        }

        protected void onPrivatePolicyTapped(object sender, EventArgs e)
        {
            // The platform name is compared case-insensitively. iOS gets PrivatePolicyNormalPage,
            // and every other platform gets PrivatePolicyPage with a callback that pops it.
            if ("iOS".Equals(Device.RuntimePlatform, StringComparison.OrdinalIgnoreCase))
            {
                Navigation.PushModalAsync(new PrivatePolicyNormalPage());
            }
            else
            {
                Navigation.PushModalAsync(new PrivatePolicyPage("", "返回", (s, a) =>
                {
                    Navigation.PopModalAsync();
                }));
            }
        }

        /// <summary>
        /// Back only closes this modal and leaves the view model's state unsaved.
        /// </summary>
        protected void onBtnBackClicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }
    }
}
