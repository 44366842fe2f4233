/*
 * Serves app settings from a SystemConfigCache under the key "systemConfig". The setters wrap
 * their storage work in try/catch, log any exception and report it as an Error with No set to
 * -999; otherwise they return a new Error left at its defaults. SetConcernDeviceGId raises
 * ConcernDeviceChangedEvent only after the value has been stored.
 */
using ns.tellania.cmn.error;
using ns.lib.common;
using System;
using garsator.app.elsalin.IService;

namespace garsator.app.elsalin.Data.Config
{
    public class SystemConfigMange
    {
        public event EventHandler<string> ConcernDeviceChangedEvent;

        public SystemConfigMange(IMyLog logger, IStorageService storeSvc)
        {
            Logger = logger;
            Cache = new SystemConfigCache("systemConfig", logger, storeSvc);
        }
        public Error SetFirstAcceptPrivatePolicyTms(long tms)
        {
            Error err = new Error();
            try
            {
                SystemConfig syscfg = Cache.Get() ?? new SystemConfig();
                syscfg.FirstAcceptPrivatePolicyTms = tms;
                Cache.Set(syscfg);
            }
            catch (Exception e)
            {
                err.No = -999;
                Logger.Error(e);
            }
            return err;
        }
        public long GetFirstAcceptPrivatePolicy()
        {
            SystemConfig syscfg = Cache.Get();
            if (syscfg == null)
                return 0;
            return syscfg.FirstAcceptPrivatePolicyTms;
        }

        public Error SetConcernDeviceGId(string gid)
        {
            Error err = new Error();
            try
            {
                gid = gid ?? "";
                Cache.SetConcernDevGId(gid);
                // The event is raised inside the try, so an exception thrown by a subscriber is
                // also caught and reported as -999.
                RaiseConcernDeviceChangedEvent(gid);
            }
            catch (Exception e)
            {
                err.No = -999;
                Logger.Error(e);
            }

            return err;
        }
        public string GetConcernDeviceGId()
        {
            // Unlike the setters, there is no try/catch here, so a storage or JSON failure reaches
            // the caller.
            return Cache.Get().ConcernDevGId ?? "";
        }
        protected void RaiseConcernDeviceChangedEvent(string gid)
        {
            if (ConcernDeviceChangedEvent != null)
                ConcernDeviceChangedEvent(this, gid);
        }
        protected IMyLog Logger;
        protected SystemConfigCache Cache;
    }
}
