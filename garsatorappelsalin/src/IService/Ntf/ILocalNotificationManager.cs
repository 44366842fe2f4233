/*
 * Contract for local notifications: Initialize, SendNotification with an optional delivery time,
 * and ReceiveNotification, alongside the NotificationReceived event.
 */
using System;


namespace garsator.app.elsalin.IService.Ntf
{
    /// <summary>
    /// 本地通知
    /// </summary>
    public interface ILocalNotificationManager
    {
        void Initialize();

        void SendNotification(string title, string message, DateTime? notifyTime = null);

        void ReceiveNotification(string title, string message);

        event EventHandler NotificationReceived;
    }
}
