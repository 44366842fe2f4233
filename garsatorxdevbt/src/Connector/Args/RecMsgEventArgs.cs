/*
 * Wraps a list of received messages for an event; each MsgInfo pairs a message id with a decoded
 * object and a Raw flag. ToString renders the list for logging.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.Exceptions;

using ns.tellania.cmn.error;

using ns.protocol.xdev;

namespace garsator.xdev.bt.Connector.Args
{
    // receive message event arguments
    public class RecMsgEventArgs
    {
        protected IList<MsgInfo> msgList;
        /// <summary>
        /// Read-only view of the list reference given to the constructor; null when the
        /// parameterless constructor was used.
        /// </summary>
        public IList<MsgInfo> MsgList { get { return msgList; } }

        public RecMsgEventArgs()
        {
        }

        public RecMsgEventArgs(IList<MsgInfo> msgList)
        {
            this.msgList = msgList;
        }

        public override string ToString()
        {
            StringBuilder strBuilder = new StringBuilder();

            // A null list prints as zero messages instead of failing.
            if(null == msgList)
            {
                return "msg count:0";
            }

            strBuilder.Append(string.Format("msg count:{0}, as follow", msgList.Count));
            foreach(MsgInfo msgInfo in msgList)
            {
                // Logs the runtime type of Msg rather than its content, so every Msg must be
                // non-null here.
                strBuilder.Append(string.Format("\n  msgId:{0},msg:{1},raw:{2};", 
                    msgInfo.MsgId,
                    msgInfo.Msg.GetType(),
                    msgInfo.Raw));
            }

            return strBuilder.ToString();
        }
    }

    // receive message information
    public class MsgInfo
    {
        public ushort MsgId;
        public object Msg;
        public bool Raw;

        public MsgInfo()
        {
        }

        public MsgInfo(ushort msgId, object msg, bool raw)
        {
            MsgId = msgId;
            Msg = msg;
            Raw = raw;
        }
    }
}
