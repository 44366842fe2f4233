/*
 * Edits the OSK settings through an OSKCfgViewModel that the caller supplies. Taps pick arm or
 * disarm as a two-way choice, and two buttons reset single values to their defaults in the view
 * model. Save sends the config through the OSK module, shows the outcome in a toast and closes the
 * modal page only on success; Back closes without sending.
 */
using System;
using ns.tellania.cmn.error;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using garsator.app.elsalin.Util;
using garsator.app.elsalin.ViewModel.Property;

namespace garsator.app.elsalin.Pages.Property.OSK
{
    /// <summary>
    /// 启停按钮配置: the config is sent with the OSK module's SendSetOSKCfgReq.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OSKSetPage : ContentPage
    {
        protected OSKCfgViewModel Vm;

        public OSKSetPage(OSKCfgViewModel vm)
        {
            InitializeComponent();
            this.Vm = vm;
            this.BindingContext = this.Vm;
        }

        protected void onArmStateSlTapped(object sender, EventArgs e)
        {
            // Both flags are written on every tap as opposites, which keeps exactly one state
            // selected.
            Vm.ArmStateSelected = true;
            Vm.DisarmStateSelected = false;
        }

        protected void onDisarmStateSlTapped(object sender, EventArgs e)
        {
            Vm.ArmStateSelected = false;
            Vm.DisarmStateSelected = true;
        }

        protected void onBtnSndTmsDefaultClicked(object sender, EventArgs e)
        {
            // Resets only the send-times value in the view model; the device is untouched until
            // Save.
            Vm.RestoreSndTms();
        }

        protected void onBtnDisarmEfctSecDefaultClicked(object sender, EventArgs e)
        {
            // Resets only the disarm-effect seconds in the view model; the device is untouched
            // until Save.
            Vm.RestoreDisarmEfctSec();
        }

        protected void onBtnSaveClicked(object sender, EventArgs e)
        {
            // The device's Seq goes with the config; on failure the error number is shown and the
            // page stays open for another attempt.
            Error err = Vm.DevVm.DevInfo.OSKMod.SendSetOSKCfgReq(Vm.DevVm.DevInfo.Seq, Vm.GetCfg());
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
