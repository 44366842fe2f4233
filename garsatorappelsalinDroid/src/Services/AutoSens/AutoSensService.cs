/*
 * Android foreground service that hosts one AutoSensHandler and keeps a low-importance
 * notification showing its status. Each OnStartCommand reads the device and config JSON from the
 * intent, disposes any earlier handler, and posts the notification with StartForeground. It then
 * creates a new handler and subscribes to MSG_UPDATE_NOTIFICATION. Each message rebuilds the
 * notification from the JSON it carries and reposts it under the same id. OnDestroy unsubscribes
 * and disposes the handler.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;

using AndroidX.Core.App;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;

using Xamarin.Forms;

using garsator.app.elsalin.Droid.Services.AutoSens.Args;
using garsator.app.elsalin.Lang;
using garsator.app.elsalin.Droid.Services.Log;

using ns.tellania.xdevdata.dev;
using ns.tellania.xdevdata.dev.control;
using ns.lib.common;

using Application = Android.App.Application;

namespace garsator.app.elsalin.Droid.Services.AutoSens
{
    [Service(Exported = false)]
    public class AutoSensService : Android.App.Service
    {
        /// <summary>
        /// Intent extra keys and the message name shared with AutoSensManageService and
        /// AutoSensHandler; every side must use these exact strings.
        /// </summary>
        public const string PARAM_DEVICE = "device";
        public const string PARAM_SENSLOCKSCH1_CFG = "sens lock sch1 config";
        public const string MSG_UPDATE_NOTIFICATION = "update notification";

        protected IMyLog Logger;

        protected int ServiceStartId;

        protected const string NotificationChnlId = "garsator.app.elsalin.notificationchannelid";

        protected const string NotificationChannleName = "garsator.app.elsalin.notificationchannelname";
        /// <summary>
        /// A fixed id, so each StartForeground call replaces the one notification instead of adding
        /// another.
        /// </summary>
        protected const int NotificationId = 1636323788;

        protected NotificationChannel NotificationChnl;
        protected Notification Notification;

        protected AutoSensHandler SensHandler;

        /// <summary>
        /// Uses the registered IMyLog if there is one, otherwise writes its own log file.
        /// </summary>
        public AutoSensService() : base()
        {
            Logger = DependencyService.Get<IMyLog>();// Constructor
            if(Logger is null)
            {
                Logger = new CFLogService(new LogFileWriteService("elsalin"));//Constructor
            }

            Logger.Debug(this.GetType().FullName + " Construct");
        }

        [Obsolete]
        protected void HandleUpdateNotification(object sender, string message)
        {
            // A null message is treated as empty, and a null result falls back to empty title,
            // content and actions.
            var updateNotificationArg = JsonConvert.DeserializeObject<UpdateNotificationEventArgs>(message??"") ?? new UpdateNotificationEventArgs();

            this.Notification = CreateOrUpdateNotification(updateNotificationArg.Title, updateNotificationArg.Content, updateNotificationArg.Actions);
            // Calling StartForeground again with the same id updates the visible notification.
            StartForeground(NotificationId, this.Notification);

        }

        [Obsolete]
        protected Notification CreateOrUpdateNotification(string title, string content, List<string> actions)
        {
            // The channel is created once per service instance and only on API 26+, where a
            // notification needs a channel.
            if(NotificationChnl is null && Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                NotificationChnl = new NotificationChannel(NotificationChnlId, NotificationChannleName, NotificationImportance.Low);
                NotificationChnl.Description = "garsator.app.elsalin.notificationchannel";

                var NotificationManager = (NotificationManager)Application.Context.GetSystemService("notification");
                NotificationManager.CreateNotificationChannel(NotificationChnl);
            }

            var builder = new NotificationCompat.Builder(Application.Context)
                .SetContentTitle(title)
                .SetContentText(content)
                .SetSmallIcon(Resource.Mipmap.icon)
                .SetChannelId(NotificationChnlId);

            this.Notification = builder.Build();
            return this.Notification;
        }

        /* 生命周期 */
        public override void OnCreate()
        {
            Logger.Debug($"{this.GetType().FullName} OnCreate, startId:{this.ServiceStartId}");
            base.OnCreate();
        }

        [return: GeneratedEnum]
        public override StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
            this.ServiceStartId = startId;
            Logger.Debug($"{this.GetType().FullName} OnStartCommand, flg:{flags}, startId:{this.ServiceStartId}");

            string argStr = intent.GetStringExtra(PARAM_DEVICE) ?? "";
            var argDev = JsonConvert.DeserializeObject<XDev>(argStr);

            string slArgStr = intent.GetStringExtra(PARAM_SENSLOCKSCH1_CFG) ?? "";
            var slCfg = JsonConvert.DeserializeObject<DevCtrlSensLockCfg>(slArgStr);

            // A repeat start replaces the running handler instead of adding a second one.
            if (SensHandler is not null)
            {
                MessagingCenter.Unsubscribe<object, string>(this, MSG_UPDATE_NOTIFICATION);
                SensHandler.Dispose();
                SensHandler = null;
            }

            // With no device, the title falls back to the localized no-device text.
            string devName = argDev is not null ? argDev.Name : XResource.NoControlDevice ?? "";
            this.Notification = CreateOrUpdateNotification(devName, "", new List<string>());

            // Posted before the handler is created, meeting the requirement that comes with
            // StartForegroundService.
            StartForeground(NotificationId, this.Notification);

            SensHandler = new AutoSensHandler(Logger, argDev, slCfg);

            MessagingCenter.Subscribe<object, string>(this, MSG_UPDATE_NOTIFICATION, HandleUpdateNotification);

            return StartCommandResult.RedeliverIntent;
        }

        public override void OnDestroy()
        {
            Logger.Debug($"{this.GetType().FullName} OnDestroy, startId:{this.ServiceStartId}");

            MessagingCenter.Unsubscribe<object, string>(this, MSG_UPDATE_NOTIFICATION);

            if (this.SensHandler is not null)
            {
                this.SensHandler.Dispose();
                this.SensHandler = null;
            }

            base.OnDestroy();
        }

        /// <summary>
        /// Returning null means the service can only be started, not bound.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

    }
}
