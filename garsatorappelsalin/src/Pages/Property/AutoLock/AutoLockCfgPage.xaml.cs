/*
 * Edits the auto-lock settings through an AutoLockViewModel that the caller supplies; the page
 * only binds to it and reads from it. Save sends the view model's config to the device, shows the
 * outcome in a toast and closes the modal page only on success. Back closes without sending.
 */
using System;
using ns.tellania.cmn.error;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using garsator.app.elsalin.Util;
using garsator.app.elsalin.ViewModel.Property;

namespace garsator.app.elsalin.Pages.Property.AutoLock
{
    /// <summary>
    /// 自动落锁配置: the config is sent with the auto-lock module's SendSetAutoLockCfgReq.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutoLockCfgPage : ContentPage
    {
        protected AutoLockViewModel Vm;

        public AutoLockCfgPage(AutoLockViewModel vm)
        {
            InitializeComponent();
            this.Vm = vm;
            this.BindingContext = this.Vm;
        }

        protected void onBtnSecDefaultClicked(object sender, EventArgs e)
        {
            // Resets only the seconds value in the view model; nothing reaches the device until
            // Save.
            Vm.RestoreSec();
        }

        protected void onBtnSaveClicked(object sender, EventArgs e)
        {
            // The device's Seq goes with the config. On failure the error number is shown and the
            // page stays open, so the user can edit and retry.
            Error err = Vm.DevVm.DevInfo.AutoLockMod.SendSetAutoLockCfgReq(Vm.DevVm.DevInfo.Seq, Vm.GetCfg());
            if (!err.IsSuccess())
            {
                UiUtil.Toast($"发送失败，错误码：{err.No}");
                return;
            }
            UiUtil.Toast("发送成功");
            Navigation.PopModalAsync();
        }

        protected void onBtnBackClicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }
    }
}
