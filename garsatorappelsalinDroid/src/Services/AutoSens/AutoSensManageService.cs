/*
 * Starts and stops AutoSensService and forwards notification text to it. StartMonitor packs the
 * device and sens-lock config into the intent as JSON strings under the service's extra keys, then
 * starts the service (as a foreground service from Android 8.0). StopMonitor stops it, and
 * UpdateNotification publishes the same MessagingCenter message that the worker sends.
 */
using Android.App;
using Android.Content;
using Android.OS;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;

using garsator.app.elsalin.IService;
using garsator.app.elsalin.Droid.Services.AutoSens.Args;

using ns.tellania.xdevdata.dev;
using ns.tellania.xdevdata.dev.control;

namespace garsator.app.elsalin.Droid.Services.AutoSens
{
    public class AutoSensManageService : IAutoSensManageService
    {
        public void StartMonitor(DevCtrlSensLockCfg slCfg, XDev dev)
        {
            var serviceIntent = new Intent(Application.Context, typeof(AutoSensService));

            // A null argument is sent as an empty string, not left out.
            string lpdevStr = dev is null ? "" : JsonConvert.SerializeObject(dev);
            string slArgStr= slCfg is null ? "" : JsonConvert.SerializeObject(slCfg);

            serviceIntent.PutExtra(AutoSensService.PARAM_DEVICE, lpdevStr);
            serviceIntent.PutExtra(AutoSensService.PARAM_SENSLOCKSCH1_CFG, slArgStr);

            // From API 26 a start must go through StartForegroundService, which requires the
            // service to call StartForeground soon after; AutoSensService does this in
            // OnStartCommand.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                Application.Context.StartForegroundService(serviceIntent);
            }
            else
            {
                Application.Context.StartService(serviceIntent);
            }
        }

        public void UpdateNotification(string title, string content, List<string> actions)
        {
            var updNotificationArg = new UpdateNotificationEventArgs(title, content, actions);

            Xamarin.Forms.MessagingCenter.Send<object, string>(this, AutoSensService.MSG_UPDATE_NOTIFICATION, JsonConvert.SerializeObject(updNotificationArg));
        }

        public void StopMonitor()
        {
            var serviceIntent = new Intent(Application.Context, typeof(AutoSensService));
            // Stopping the service leads to OnDestroy, which disposes the worker.
            Application.Context.StopService(serviceIntent);
        }

    }
}
