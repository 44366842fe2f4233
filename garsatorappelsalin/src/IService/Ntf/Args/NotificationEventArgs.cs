/*
 * Event data carrying a notification's title and message, set through the two-argument constructor
 * or the property setters.
 */
using System;

namespace garsator.app.elsalin.IService.Ntf.Args
{
    public class NotificationEventArgs : EventArgs
    {
        public string Title { get; set; }
        public string Message { get; set; }

        public NotificationEventArgs()
        {
        }
        public NotificationEventArgs(string title,string msg)
        {
            Title       = title;
            Message     = msg;
        }

    }
}
