/*
 * Storage contract for device records keyed by GId. Every method returns an Error, and lookups
 * fill a ref argument instead of returning the record. Each Update method takes a tms value for
 * the change. BindDevUpdateInfo writes the whole BindDevUpdateData in one call, and
 * UpdateLimitAndConsume sets limits and consumption together.
 */
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.dev;
using System.Collections.Generic;

namespace ns.tellania.xdevdata.service.data
{
    public interface IDevRec
    {
        public Error Get(string gid, ref XDev? dev);

        public Error GetByManyGId( List<string> gids, ref List<XDev>? devList);

        public Error Add(XDev? dev);

        //trick interface open for service force update time
        public Error UpdateName(string gid, string name, long tms );

        public Error UpdateInfo(string gid, byte swVer, string customerCode, long tms); 

        public Error UpdateExt(string gid, XDevExt? ext, long tms);

        public Error UpdateLimit(string gid, List<XDevLimitItem>? limits, long tms);

        public Error UpdateLimitConsume(string gid, List<XDevLimitConsumeItem>? consumes, long tms);

        public Error UpdateLimitAndConsume(string gid, List<XDevLimitItem>? limits, List<XDevLimitConsumeItem>? consumes, long tms);

        //for bind device update, bind overwrite update data
        public Error BindDevUpdateInfo(string gid, xdevdata.data.dev.BindDevUpdateData info);

        public Error Delete(string gid);
    }
}
