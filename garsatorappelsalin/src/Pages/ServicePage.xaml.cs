/*
 * Handles the page's button taps by looking up the platform's IAutoSensManageService through
 * Xamarin.Forms DependencyService on every click and forwarding to it. The stop and notification
 * handlers skip the call when no implementation is registered, so on such a platform the tap is
 * simply ignored.
 */
using System;
using garsator.app.elsalin.IService;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;

namespace garsator.app.elsalin.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServicePage : ContentPage
    {
        public ServicePage()
        {
            InitializeComponent();
        }

        protected void onStartBtnClicked(object sender, EventArgs e)
        {
            IAutoSensManageService autoSensManage = DependencyService.Get<IAutoSensManageService>();
        }

        protected void onStopBtnClicked(object sender, EventArgs e)
        {
            IAutoSensManageService autoSensManage = DependencyService.Get<IAutoSensManageService>();
            if (autoSensManage != null)
            {
                autoSensManage.StopMonitor();
            }
        }

        protected void onUpdateNotificationClicked(object sender, EventArgs e)
        {
            IAutoSensManageService autoSensManage = DependencyService.Get<IAutoSensManageService>();
            if (autoSensManage != null)
            {
                // Date and time are formatted separately with the current culture's long patterns
                // and passed as two strings, and the list argument is always sent empty.
                string dt = DateTime.Now.ToLongDateString();
                string tm = DateTime.Now.ToLongTimeString();
                autoSensManage.UpdateNotification(dt, tm, new List<string>());
            }

        }

    }
}
