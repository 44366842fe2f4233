/*
 * Event data reporting a device's BLE network state by GId, with an optional Error describing a
 * failure.
 */
using ns.tellania.cmn.error;
using System;
using garsator.app.elsalin.Data.Dev;

namespace garsator.app.elsalin.Data.Args
{
    public class DevBleNetworkStateEventArgs : EventArgs
    {
        /// <summary>
        /// With only a GId, State keeps its default value Stop (0) and Err stays null.
        /// </summary>
        public DevBleNetworkStateEventArgs(string gid)
        {
            GId = gid;
        }
        public DevBleNetworkStateEventArgs(string gid, XDevBleNetworkState state, Error err = null)
        {
            GId = gid;
            State = state;
            Err = err;
        }

        public string GId { get; set; }
        public XDevBleNetworkState State { get; set; }

        public Error Err { get; set; }

        public override string ToString()
        {
            // Err?.No gives null when Err is null, so the Err part of the text is then empty.
            return String.Format("GId:{0},State:{1},Err:{2}", GId, State, Err?.No);
        }
    }
}
