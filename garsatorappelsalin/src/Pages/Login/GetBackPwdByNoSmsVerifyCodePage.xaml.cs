/*
 * Runs a two-step password recovery screen: the page first asks its view model to send an SMS
 * verification code, then asks it to reset the password. One view model, created in the
 * constructor and set as the binding context, serves both steps. Each handler checks the view
 * model's Can... method before calling the server. Replies are sorted three ways: an
 * unregistered-number error offers to close this modal page, any other failure shows the error
 * description, and success moves on. A successful reset also logs out stored data before sending
 * the user back.
 */
using Acr.UserDialogs;
using ns.tellania.cmn.error;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using garsator.app.elsalin.Data;
using garsator.app.elsalin.Lang;
using garsator.app.elsalin.Util;
using garsator.app.elsalin.ViewModel.GetBackPwd;

namespace garsator.app.elsalin.Pages.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GetBackPwdByNoSmsVerifyCodePage : ContentPage
    {
        /// <summary>
        /// Both handlers share this instance, so the code request and the reset read the same view
        /// model state.
        /// </summary>
        protected GetBackPwdByNoSmsVerifyCodeViewModel Vm;
        public GetBackPwdByNoSmsVerifyCodePage()
        {
            InitializeComponent();

            // Created after InitializeComponent so the view model becomes the binding context once
            // the XAML elements exist.
            Vm = new GetBackPwdByNoSmsVerifyCodeViewModel();
            this.BindingContext = Vm;
        }

        #region Events
        /// <summary>
        /// A failed local check shows its reason as a toast and makes no network call. The loading
        /// overlay is hidden before the reply is examined, so any later dialog appears over a
        /// cleared screen.
        /// </summary>
        protected async void onBtnGetVerCodeClicked(object sender, EventArgs e)
        {
            var err_info = string.Empty;
            if (!Vm.CanReqSmsVerifyCode(out err_info))
            {
                UiUtil.Toast(err_info, null);
                return;
            }

            UiUtil.ShowLoading("获取验证码...");
            var err = await Vm.RequestSmsVerifyCode();
            UiUtil.HideLoading();

            // This code is checked before IsSuccess because it is also a failure. Handling it
            // first gives it its own two-button prompt instead of the generic error dialog.
            if ((int)XRespErr.USERAPI_SERVER_NO_NOT_EXISTS==err.No)
            {
                var cc = new ConfirmConfig();
                cc.SetMessage("手机号码未注册，请前往注册界面注册用户。");
                cc.SetOkText("去注册");
                cc.SetCancelText(XResource.Cancel ?? "");
                cc.SetAction((bool yes)=> 
                {
                    if (!yes)
                        return;

                    // The pop is queued onto the main thread so navigation runs there, whatever
                    // thread invokes the callback. Declining leaves the page open.
                    Device.BeginInvokeOnMainThread(async () => 
                    {
                        await Navigation.PopModalAsync();
                    });
                });

                Acr.UserDialogs.UserDialogs.Instance.Confirm(cc);
                return;
            }

            if (!err.IsSuccess())
            {
                var cc = new ConfirmConfig();
                cc.SetMessage(err.Desc);
                cc.SetOkText(XResource.Confirm ?? "");
                cc.SetCancelText("");
                cc.SetAction((bool yes) =>
                {
                    return;
                });

                Acr.UserDialogs.UserDialogs.Instance.Confirm(cc);
                return;
            }

            // Reached only when the request succeeded. Vm.No is put into the message as it stands.
            UiUtil.Toast($"验证码已发送到{Vm.No}的手机，请稍后");
        }

        /// <summary>
        /// Follows the same checks as the code request, but a successful reset goes on to a logout
        /// and a final prompt.
        /// </summary>
        protected async void onBtnResetClicked(object sender, EventArgs e)
        {
            var err_info = string.Empty;
            if (!Vm.CanResetPassword(out err_info))
            {
                UiUtil.Toast(err_info, null);
                return;
            }

            UiUtil.ShowLoading("正在重置密码...");
            var err = await Vm.ResetPassword();
            UiUtil.HideLoading();

            if ((int)XRespErr.USERAPI_SERVER_NO_NOT_EXISTS == err.No)
            {
                var cc = new ConfirmConfig();
                cc.SetMessage("手机号码未注册，请前往注册界面注册用户。");
                cc.SetOkText("去注册");
                cc.SetCancelText(XResource.Cancel ?? "");
                cc.SetAction((bool yes) =>
                {
                    if (!yes)
                        return;

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Navigation.PopModalAsync();
                    });
                });

                Acr.UserDialogs.UserDialogs.Instance.Confirm(cc);
                return;
            }

            if (!err.IsSuccess())
            {
                var cc = new ConfirmConfig();
                cc.SetMessage(err.Desc);
                cc.SetOkText(XResource.Confirm ?? "");
                cc.SetCancelText("");
                cc.SetAction((bool yes) =>
                {
                    return;
                });

                Acr.UserDialogs.UserDialogs.Instance.Confirm(cc);
                return;
            }

            //注销没有登录过的用户也无妨
            UiUtil.ShowLoading("清除信息...");
            // Runs before the success prompt, so stored data is cleared before the user is led
            // back to log in.
            await DataContext.Instance.Logout(true);
            UiUtil.HideLoading();

            {
                // The block scopes a fresh cc. Only the OK text is set for the action, and
                // confirming it closes this modal page.
                var cc = new ConfirmConfig();
                cc.SetMessage("重置密码成功，请前往登录界面。");
                cc.SetOkText("去登录");
                cc.SetCancelText("");
                cc.SetAction((bool yes) =>
                {
                    if (!yes)
                        return;

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Navigation.PopModalAsync();
                    });
                });

                Acr.UserDialogs.UserDialogs.Instance.Confirm(cc);
            }
        }

        /// <summary>
        /// Closes the modal page without touching the view model.
        /// </summary>
        protected void onBtnBackClicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }
        #endregion
    }
}
