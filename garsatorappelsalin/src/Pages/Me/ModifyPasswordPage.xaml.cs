/*
 * Runs the password-change page. The view model is set as BindingContext and holds the form
 * values. The modify button checks the form, then the cached login, then calls
 * DataContext.Instance.ModifyPassword. On success it logs out and pops this modal page once the
 * user confirms. Each failed check shows a toast and returns before any later step.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using garsator.app.elsalin.Util;

using garsator.app.elsalin.ViewModel.ModifyPassword;
using garsator.app.elsalin.Data;
using ns.tellania.usermng;
 




namespace garsator.app.elsalin.Pages.Me
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModifyPasswordPage : ContentPage
    {
        protected ModifyPasswordViewModel Vm;

        public ModifyPasswordPage()
        {
            InitializeComponent();
            this.Vm = new ModifyPasswordViewModel();
            this.BindingContext = this.Vm;
        }

        protected async void onBtnModifyPasswordClicked(object sender, EventArgs e)
        {
            string errorMsg = null;

            //检查表单
            if (!this.Vm.CanModify(ref errorMsg))
            {
                UiUtil.Toast(errorMsg);
                return;
            }


            #region 检查登录状态

            string gid = DataContext.Instance.AuthInfoCache.Get()?.User?.GId;

            // Needs both a valid login and a well-formed GId; gid is null when the cache has no
            // user, and it is the id sent to ModifyPassword.
            if (!DataContext.Instance.AuthInfoCache.IsLoginValid() || !ns.tellania.cmn.GarsatorItem.IsLegalGuid(gid))
            {
                UiUtil.Toast("未检测到有效的登录信息，请先退出登录或清除登录信息，重新登录后重试");
                return;
            }


            #endregion



            UiUtil.ShowLoading("修改密码...");

            ns.tellania.cmn.error.Error error = await DataContext.Instance.ModifyPassword(gid, this.Vm.OldPwd, this.Vm.NewPwd);

            UiUtil.HideLoading();

            if (!error.IsSuccess())
            {
                // Only the password-mismatch code gets its own message; any other error number is
                // shown in the generic toast.
                if((int)UserMngSvrErrCode.PasswordNotMatch == error.No)
                    UiUtil.Toast("密码错误");
                else
                    UiUtil.Toast($"修改密码失败，错误码：{error.No}");
                return;
            }


            UiUtil.ShowLoading("修改密码成功，正在退出登录...");


            error = await DataContext.Instance.Logout(true);

            UiUtil.HideLoading();


            UiUtil.Confirm("修改密码成功，请前往登录界面重新登录", "确定", () => {

                // Navigation is done on the main thread, because the confirm callback is not
                // assumed to run there.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await this.Navigation.PopModalAsync();
                });
            });


        }


        protected void onBtnBackClicked(object sender, EventArgs e)
        {
            this.Navigation.PopModalAsync();
        }

    }
}
