/*
 * Store of XDev records keyed by GId: whole-collection get, set and clear; add-or-update, lookup
 * and delete of one record; and field updates that each take a timestamp and return an XDev.
 */
using ns.tellania.xdevdata.dev;
using System.Collections.Generic;

namespace garsator.app.elsalin.IService
{
    public interface IXDevStore
    {
        IList<XDev> GetCol();

        void SetCol(IList<XDev> devList);

        void ClearCol();


        void AddOrUpdate(XDev dev);

        XDev Get(string gid);

        XDev Delete(string gid);

        XDev UpdateName(string gid, string name, long tms);
        XDev UpdateToken(string gid, byte[] tokenArr, long tms);
        XDev UpdateLimit(string gid, IList<XDevLimitItem> limits, long tms);
        XDev UpdateLimitConsume(string gid, IList<XDevLimitConsumeItem> limitConsumes, long tms);
    }
}
