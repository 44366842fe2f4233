/*
 * Event data for device login progress: the GId, the login stage, a long timestamp Tms and an
 * Error that defaults to null.
 */
using ns.tellania.cmn.error;
using System;

namespace garsator.app.elsalin.Data.Args
{
    public class DevLoginEventArgs : EventArgs
    {
        public DevLoginEventArgs(String gid, LoginEventType type, long tms, Error err = null)
        {
            GId = gid;
            EventType = type;
            Tms = tms;
            Err = err;
        }

        public String GId { get; set; }
        public LoginEventType EventType { get; set; }
        public long Tms { get; set; }
        public Error Err { get; set; }
    }
    /// <summary>
    /// The stage values carried in DevLoginEventArgs.EventType.
    /// </summary>
    public enum LoginEventType
    {
        StartLogin,
        LoginFailed,
        LoginSuccess
    }
}
