/*
 * Keeps an in-memory dictionary of device objects in step with stored caches of devices,
 * user-device associations, device shares, sens-lock configs, FIds and avatars. Server results are
 * written into the caches, and LoadFromLocal rebuilds the dictionary from them. It filters out
 * malformed records, drops expired shares and devices with neither an owner association nor a
 * share, then builds each survivor through XDevFactory. Single-device calls (bind, consume share,
 * rename, delete, avatar, sens-lock) update a cache first and then the live object. Most public
 * members run under one lock and report through Error values plus events.
 */
using ns.tellania.cmn;
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.ass;
using ns.tellania.xdevdata.dev;
using ns.tellania.xdevdata.dev.control;
using ns.tellania.xdevdata.devshare;
using ns.tellania.xdevdata.fid;
using ns.tellania.xdevdata.res;
using ns.lib.common;
using ns.garsator.global.def;
using System;
using System.Collections.Generic;
using System.Linq;
using garsator.app.elsalin.Data.Args;
using garsator.app.elsalin.Data.Dev.Cache;
using garsator.app.elsalin.Data.Dev.Control.SensLock;
using garsator.app.elsalin.IService;

namespace garsator.app.elsalin.Data.Dev
{
    public class XDevManage
    {
        protected IMyLog Logger;
        protected IApplicationService AppSvc;
        /// <summary>
        /// Live device objects keyed by GId with the default case-sensitive comparer, whereas
        /// association and share matching below ignores case; lookups must use the GId exactly as
        /// stored.
        /// </summary>
        protected Dictionary<string, XDevBasic> devInfoDic;
        public Dictionary<string, XDevBasic> DevInfoDic { get { return devInfoDic; } }
        /// <summary>
        /// Set to true once LoadFromLocal finishes building the dictionary; nothing here sets it
        /// back to false.
        /// </summary>
        private bool _dataLoaded { get; set; }
        public bool DataLoaded { get { return _dataLoaded; } }

        protected AvatorCache AvatorCache { get; set; }
        protected DevCache DevCache { get; set; }
        protected DevSensLockCache DevSensLockCache { get; set; }
        protected DevFIdCache devFIdCache { get; set; }
        public DevFIdCache DevFIdCache { get { return devFIdCache; } }
        protected UserDevAssCache AssCache { get; set; }
        protected DevShareCache DevShareCache { get; set; }

        public event EventHandler DevicesLoadedEvent;
        public event EventHandler DevicesLoadHasEliminateDataEvent;
        public event EventHandler DeviceModelNotSupportEvent;
        public event EventHandler<XDevBasic> DeviceAddedEvent;
        public event EventHandler<string> DeviceDeletedEvent;
        public event EventHandler<AvatorEventArgs> DeviceAvatorUpdateEvent;
        public event EventHandler<string> DeviceAvatorDeletedEvent;

        /// <summary>
        /// Guards devInfoDic and the cache writes. C# lock is re-entrant, so XDevDataReload and
        /// ConsumeDevShare can call methods that take it again on the same thread.
        /// </summary>
        readonly object _locker = new object();

        public XDevManage(IMyLog logger, IStorageService storeSvc
            , IApplicationService appSvc)
        {
            Logger = logger;
            AppSvc = appSvc;

            devInfoDic = new Dictionary<string, XDevBasic>();
            _dataLoaded = false;

            // Each cache gets its own name plus the storage service; LoadFromLocal reads devices,
            // associations and shares back from these caches rather than from any argument.
            AvatorCache = new AvatorCache("avator_", logger, storeSvc);
            DevCache = new DevCache("deviceCache", logger, storeSvc);
            AssCache = new UserDevAssCache("userDeviceAssCache", logger, storeSvc);
            DevShareCache = new DevShareCache("deviceShareCache", logger, storeSvc);
            DevSensLockCache = new DevSensLockCache("devSensLock", logger, storeSvc);
            devFIdCache = new DevFIdCache("devFId", logger, storeSvc);
            devFIdCache.Get("");
        }

        /// <summary>
        /// Replaces the stored device, association and share collections with a server result, null
        /// lists becoming empty ones, then rebuilds from the caches. The whole sequence runs under
        /// the lock, so LoadFromLocal and its events run while it is held.
        /// </summary>
        public void XDevDataReload(LoadDevDataRes res)
        {
            lock (_locker)
            {
                AssCache.SetCol(res.UserDevList ?? new List<UserDevice>());
                DevShareCache.SetCol(res.DevShareList ?? new List<DevShare>());
                DevCache.SetCol(res.DevList ?? new List<XDev>());
                LoadFromLocal();
            }
        }

        /// <summary>
        /// Prunes the already-validated lists in place and writes survivors back. Expired shares
        /// are removed and the share cache rewritten; then each device with neither an owner
        /// association nor a share is removed from the device cache, along with its sens-lock entry
        /// and FId. The association cache is not rewritten here. Because the lists are mutated, the
        /// caller's later loop never builds the removed devices.
        /// </summary>
        protected void CleanseData(IList<XDev> devCol
            , IList<UserDevice> assCol
            , IList<DevShare> dsCol)
        {
            long nowTms = TimeHelper.GetNowTimeStampInMs();

            // A share is expired when the current ms time is at or past its End; e.g. End=1000 and
            // now=1000 removes it.
            var dsEL = dsCol.Where(ds => {
                return nowTms >= ds.End;
            }).ToList();
            // Removal happens after ToList, so the list is not modified while Where is still
            // enumerating it.
            foreach (var dsItem in dsEL)
            {
                dsCol.Remove(dsItem);
            }
            DevShareCache.SetCol(dsCol);

            List<XDev> delDevCol = new List<XDev>();
            foreach (var dev in devCol)
            {
                // Take(1) followed by Any only tests whether at least one match exists; GIds are
                // compared case-insensitively.
                var ownerAss = assCol.Where(ass =>
                {
                    return ass.DevGId.Equals(dev.GId, StringComparison.OrdinalIgnoreCase);
                })
                    .Take(1);
                var devShares = dsCol.Where(ds =>
                {
                    return ds.DevGId.Equals(dev.GId, StringComparison.OrdinalIgnoreCase);
                })
                    .Take(1);
                // Example: a device with no association whose only share was just removed as
                // expired has nothing keeping it and is deleted.
                if (false == ownerAss.Any() 
                    && false == devShares.Any())
                {
                    delDevCol.Add(dev);
                }
            }

            foreach (var dev in delDevCol)
            {
                devCol.Remove(dev);
            }
            DevCache.SetCol(devCol);
            foreach (XDev xDev in delDevCol)
            {
                DevSensLockCache.Del(DevSensLockCache.MakeKey(xDev.GId));
            }
            foreach(XDev xDev in delDevCol)
            {
                DevFIdCache.Remove(xDev.GId);
            }
        }

        /// <summary>
        /// Returns a new list of devices passing every check; the input list is untouched. A device
        /// is dropped if it is null or its model is unsupported by the app, which raises
        /// DeviceModelNotSupportEvent once per such device. It is also dropped if its GId is not a
        /// legal GUID, its OGId is set but illegal, its model is unknown to XDevAppModelDef, or its
        /// Ext is missing or holds tokens IsTokenLegal rejects.
        /// </summary>
        protected IList<XDev> EliminateXDevData(IList<XDev> devList)
        {
            var devEL = devList
                .Where(d => {
                    // The null filter comes first, so the checks below never dereference a null
                    // item.
                    return null != d;
                });

            List<XDev> legalList = new List<XDev>();
            foreach (var item in devEL)
            {
                if (false == AppSvc.IsSupportDevice(item.Model))
                {
                    RaiseDeviceModelNotSupportEvent();
                    continue;
                }

                if (false == GarsatorItem.IsLegalGuid(item.GId))
                {
                    continue;
                }
                // OGId may be empty; only a non-empty value has to be a legal GUID.
                if (false == string.IsNullOrEmpty(item.OGId) 
                    && false == GarsatorItem.IsLegalGuid(item.OGId))
                {
                    continue;
                }

                // check XDev
                if (false == XDevAppModelDef.IsDevAppModelExists(item.Model))
                {
                    continue;
                }
                if (null == item.Ext
                    || false == XDev.IsTokenLegal(item.Model, item.Ext.TokenArr))
                {
                    continue;
                }

                legalList.Add(item);
            }

            // The two counts differ by the number dropped; LoadFromLocal compares them to decide
            // whether to raise the eliminate-data event.
            Logger?.Debug($"local xdev count:{devList.Count}, legal:{legalList.Count}");
            return legalList;
        }

        /// <summary>
        /// Keeps, as a new list, the non-null associations whose device and user GIds are both
        /// legal GUIDs.
        /// </summary>
        protected IList<UserDevice> EliminateUserDevice(IList<UserDevice> udList)
        {
            List<UserDevice> legalList = udList
                .Where(ud => 
                {
                    return null != ud;
                })
                .Where(ud => 
                {
                    return GarsatorItem.IsLegalGuid(ud.DevGId)
                        && GarsatorItem.IsLegalGuid(ud.UserGId);
                }).ToList();

            Logger?.Debug($"local user device count:{udList.Count}, legal:{legalList.Count}");
            return legalList;
        }

        /// <summary>
        /// Keeps non-null shares whose own, device and creator GIds are legal GUIDs; ConsumerGId is
        /// checked only when non-empty.
        /// </summary>
        protected IList<DevShare> EliminateDevShare(IList<DevShare> dsList)
        {
            var dsEL = dsList.Where(d =>
            {
                return null != d;
            });

            List<DevShare> ls = new List<DevShare>();
            foreach (var ds in dsEL)
            {
                if (!GarsatorItem.IsLegalGuid(ds.GId))
                {
                    continue;
                }
                else if (!GarsatorItem.IsLegalGuid(ds.DevGId))
                {
                    continue;
                }
                else if (!GarsatorItem.IsLegalGuid(ds.CreatorGId))
                {
                    continue;
                }
                if (false == string.IsNullOrEmpty(ds.ConsumerGId) 
                    && false == GarsatorItem.IsLegalGuid(ds.ConsumerGId))
                {
                    continue;
                }

                ls.Add(ds);
            }

            Logger?.Debug($"local dev share count:{dsList.Count}, legal:{ls.Count}");
            return ls;
        }

        /// <summary>
        /// Rebuilds the dictionary from the caches. It stops current devices' BLE connectors,
        /// clears the dictionary, validates the three cached collections, raises
        /// DevicesLoadHasEliminateDataEvent if any record was dropped, cleanses, then creates one
        /// object per remaining device. On success it sets DataLoaded and raises DevicesLoadedEvent
        /// after leaving its own lock block. An exception returns COMMON_TASK_EXCEPTION and raises
        /// no loaded event.
        /// </summary>
        public Error LoadFromLocal()
        {
            Error err = new Error() ;

            try
            {
                lock (_locker)
                {
                    // Connectors are stopped while the old objects are still in the dictionary;
                    // after Clear they can no longer be reached from here.
                    StopAllDevBleConnector();
                    devInfoDic.Clear();

                    var devList = DevCache.GetCol() ?? new List<XDev>();
                    var assList = AssCache.GetCol() ?? new List<UserDevice>();
                    var dsList = DevShareCache.GetCol() ?? new List<DevShare>();

                    var eliminatedDevList = EliminateXDevData(devList);
                    var eliminatedUdList = EliminateUserDevice(assList);
                    var eliminatedDsList = EliminateDevShare(dsList);

                    // Only counts are compared, so any of the three lists shrinking triggers the
                    // event; e.g. 5 cached devices of which 4 are legal.
                    if (devList.Count != eliminatedDevList.Count
                        || assList.Count != eliminatedUdList.Count
                        || dsList.Count != eliminatedDsList.Count)
                    {
                        RaiseDevicesLoadHasEliminateDataEvent();
                    }

                    CleanseData(eliminatedDevList
                        , eliminatedUdList
                        , eliminatedDsList);

                    // isShared is true when the device has no owner association in the validated
                    // list. The sens-lock config may be absent; only the B1100 branch of the
                    // factory substitutes a default.
                    foreach (var dev in eliminatedDevList)
                    {
                        var ownerAss = eliminatedUdList.Where(ass =>
                        {
                            return ass.DevGId.Equals(dev.GId, StringComparison.OrdinalIgnoreCase);
                        })
                            .Take(1);

                        var sensLockCfg = DevSensLockCache.Get(DevSensLockCache.MakeKey(dev.GId));
                        XDevBasic xdBasic = XDevFactory.CreateXDev(Logger, dev, !ownerAss.Any(), sensLockCfg);
                        // A null result (unknown model) is skipped, and for a duplicate GId the
                        // first device built stays.
                        if (null != xdBasic
                            && !devInfoDic.ContainsKey(xdBasic.GId))
                        {
                            devInfoDic.Add(xdBasic.GId, xdBasic);
                        }
                    }
                    _dataLoaded = true;
                }

                RaiseDevicesLoadedEvent();
            }
            catch (Exception e)
            {
                err.No = (int)Err.COMMON_TASK_EXCEPTION;
                Logger.Error(e);
            }

            return err;
        }

        /// <summary>
        /// Null is looked up as the empty string, and an absent GId returns null rather than
        /// throwing.
        /// </summary>
        public XDevBasic GetDevice(string devGId)
        {
            lock (_locker)
            {
                string gid = devGId ?? "";

                return devInfoDic.ContainsKey(gid) ? devInfoDic[gid] : null;
            }
        }

        /// <summary>
        /// Stores a bind result: the FId only if legal, then the owner association, then the
        /// device. Writing the association first lets AddOrUpdateDevice find it and build the
        /// device as not shared. The returned Error is the one from AddOrUpdateDevice.
        /// </summary>
        public Error SaveBindDevRes(BindDevRes res)
        {
            Error err = new Error();

            if (null == res)
            {
                err.No = (int)Err.COMMON_PARAM_INVALID;
                Logger.Error("SaveBindDevRes input res is null");
                return err;
            }

            try
            {
                if (XDevFId.IsLegal(res.DFId))
                {
                    DevFIdCache.AddOrUpdate(res.DFId);
                }
                else
                {
                    Logger?.Warn($"save bind dev res XDevFId ilegal, not save");
                }

                AssCache.AddOrUpdate(res.UserDev);

                err = AddOrUpdateDevice(res.Dev);
            }
            catch (Exception e)
            {
                err.No = (int)Err.COMMON_TASK_EXCEPTION;
                Logger.Error(e);
            }

            return err;
        }

        /// <summary>
        /// Persists the device, then replaces any live object. The old one is disposed, removed and
        /// announced through DeviceDeletedEvent before the new one is created and announced through
        /// DeviceAddedEvent, so subscribers see an update as delete then add. Unsupported models
        /// fail with ELSALIN_NONSUPPORT_DEVICE before anything is stored.
        /// </summary>
        public Error AddOrUpdateDevice(XDev dev)
        {
            Error err = new Error();

            if (null == dev)
            {
                Logger.Error($"add dev input xdev null");
                err.No = (int)Err.COMMON_PARAM_INVALID;
                return err;
            }
            if (false == AppSvc.IsSupportDevice(dev.Model))
            {
                Logger.Error($"app not support device model {dev.Model}");
                RaiseDeviceModelNotSupportEvent();
                err.No = (int)Err.ELSALIN_NONSUPPORT_DEVICE;
                return err;
            }

            try
            {
                lock (_locker)
                {
                    DevCache.AddOrUpdate(dev);

                    // The object is built from what the cache now holds, not from the argument.
                    XDev newDev = DevCache.Get(dev.GId);
                    if (DevInfoDic.ContainsKey(dev.GId))
                    {
                        DevInfoDic[dev.GId].Dispose();
                        DevInfoDic.Remove(dev.GId);
                        RaiseDeviceDeletedEvent(dev.GId);
                    }

                    // Shared-ness comes from the association cache, as in LoadFromLocal; no
                    // association means shared.
                    var ownerAss = AssCache.GetCol()
                        .Where(ass =>
                        {
                            return ass.DevGId.Equals(dev.GId, StringComparison.OrdinalIgnoreCase);
                        })
                        .Take(1);

                    var sensLockCfg = DevSensLockCache.Get(DevSensLockCache.MakeKey(dev.GId));
                    XDevBasic xdBasic = XDevFactory.CreateXDev(Logger, newDev, !ownerAss.Any(), sensLockCfg);
                    // If the factory returns null, the old entry is already gone, so the device
                    // leaves the dictionary with no added event.
                    if (null != xdBasic)
                    {
                        DevInfoDic.Add(newDev.GId, xdBasic);
                        RaiseDeviceAddedEvent(xdBasic);
                    }
                }
            }
            catch (Exception e)
            {
                err.No = (int)Err.COMMON_TASK_EXCEPTION;
                Logger.Error(e);
            }

            return err;
        }

        /// <summary>
        /// Fails with ELSALIN_DEV_NOT_EXISTS unless the device is live. A null or empty name is
        /// stored as the empty string. The cache entry gets the name with the current ms time, then
        /// the live object is updated.
        /// </summary>
        public Error UpdateDeviceName(string gid, string name)
        {
            Error err = new Error();

            if (string.IsNullOrEmpty(gid))
            {
                err.No = (int)Err.COMMON_PARAM_INVALID;
                Logger.Error("update dev " + gid + " name is null");
                return err;
            }

            try
            {
                lock (_locker)
                {
                    if (!DevInfoDic.ContainsKey(gid))
                    {
                        Logger.Error("update dev " + gid + " name not exists");
                        err.No = (int)Err.ELSALIN_DEV_NOT_EXISTS;
                        return err;
                    }
                    name = string.IsNullOrEmpty(name) ? "" : name;
                    DevCache.UpdateName(gid, name, TimeHelper.GetNowTimeStampInMs());
                    DevInfoDic[gid].UpdateName(name);
                }
            }
            catch (Exception e)
            {
                err.No = (int)Err.COMMON_TASK_EXCEPTION;
                Logger.Error(e);
            }

            return err;
        }

        /// <summary>
        /// The device is looked up first, under GetDevice's own lock. It is then disposed, its
        /// device, association and share records and dictionary entry are removed, and
        /// DeviceDeletedEvent is raised.
        /// </summary>
        public Error DeleteDevice(string gid)
        {
            Error err = new Error();
            XDevBasic xdInfo = GetDevice(gid);
            if (null == xdInfo)
            {
                err.No = (int)Err.ELSALIN_DEV_NOT_EXISTS;
                Logger.Error($"del device {gid} but not exists");
                return err;
            }

            try
            {
                lock (_locker)
                {
                    xdInfo.Dispose();

                    DevCache.Delete(gid);
                    AssCache.DelByDevGId(gid);
                    DevShareCache.DelByDevGId(gid);
                    DevInfoDic.Remove(gid);
                    RaiseDeviceDeletedEvent(gid);
                }
            }
            catch (Exception e)
            {
                err.No = (int)Err.COMMON_TASK_EXCEPTION;
                Logger.Error(e);
            }

            return err;
        }

        /// <summary>
        /// Stores the consumed share, then adds or updates its device. Whether the device is built
        /// as shared still depends only on the association cache; the stored share lets later
        /// CleanseData runs keep it. Both steps run under one lock, so no reload can run between
        /// them.
        /// </summary>
        public Error ConsumeDevShare(ConsumeDevShareRes res)
        {
            Error err = new Error();

            if (null == res)
            {
                err.No = (int)Err.COMMON_PARAM_INVALID;
                Logger.Error("input ConsumeDevShareRes=null");
                return err;
            }
            else if (null == res.Dev
                || null == res.DevShare)
            {
                err.No = (int)Err.COMMON_PARAM_INVALID;
                Logger.Error("Dev or DevShare in ConsumeDevShareRes is null");
                return err;
            }

            try
            {
                lock (_locker)
                {
                    DevShareCache.AddOrUpdate(res.DevShare);
                    err = AddOrUpdateDevice(res.Dev);
                }
            }
            catch (Exception e)
            {
                err.No = (int)Err.COMMON_TASK_EXCEPTION;
                Logger.Error(e);
            }

            return err;
        }

        /// <summary>
        /// Exceptions are logged and not rethrown, so LoadFromLocal goes on to clear the dictionary
        /// even if stopping fails.
        /// </summary>
        public void StopAllDevBleConnector()
        {
            try
            {
                lock (_locker)
                {
                    foreach (var item in DevInfoDic.Values)
                    {
                        item.StopBleConnector();
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// DevicesLoadedEvent passes null as its EventArgs, unlike the other parameterless events,
        /// so handlers must not use the argument.
        /// </summary>
        protected void RaiseDevicesLoadedEvent()
        {
            if (DevicesLoadedEvent != null)
            {
                DevicesLoadedEvent.Invoke(this, null);
            }
        }

        protected void RaiseDevicesLoadHasEliminateDataEvent()
        {
            if (DevicesLoadHasEliminateDataEvent != null)
            {
                DevicesLoadHasEliminateDataEvent.Invoke(this, new EventArgs());
            }
        }

        protected void RaiseDeviceModelNotSupportEvent()
        {
            if (DeviceModelNotSupportEvent != null)
            {
                DeviceModelNotSupportEvent.Invoke(this, new EventArgs());
            }
        }

        protected void RaiseDeviceAddedEvent(XDevBasic xdInfo)
        {
            if (DeviceAddedEvent != null)
            {
                DeviceAddedEvent.Invoke(this, xdInfo);
            }
        }

        protected void RaiseDeviceDeletedEvent(string devGId)
        {
            if (DeviceDeletedEvent != null)
            {
                DeviceDeletedEvent.Invoke(this, devGId);
            }
        }

        /// <summary>
        /// Reads without the lock and without checking that the device is live; the image comes
        /// back through the ref argument.
        /// </summary>
        public Error GetDeviceAvator(string gid, ref byte[] imgDataArr)
        {
            Error err = new Error();
            try
            {
                AvatorCache.GetDevAvator(gid, ref imgDataArr);
            }
            catch (Exception e)
            {
                err.No = (int)Err.COMMON_TASK_EXCEPTION;
                Logger.Error(e);
            }
            return err;
        }

        /// <summary>
        /// Only devices in the dictionary may get an avatar. DeviceAvatorUpdateEvent fires only
        /// when the cache reports success; otherwise the cache's error is returned.
        /// </summary>
        public Error AddOrUpdateDeviceAvator(string gid, byte[] imgDataArr)
        {
            Error err = new Error();

            if (string.IsNullOrEmpty(gid))
            {
                err.No = (int)Err.COMMON_PARAM_INVALID;
                Logger.Error("add or update device avator gid null or empty");
                return err;
            }

            try
            {
                lock (_locker)
                {
                    if (!DevInfoDic.ContainsKey(gid))
                    {
                        err.No = (int)Err.ELSALIN_DEV_NOT_EXISTS;
                        Logger.Error("update dev " + gid + " avator but not exists in dic");
                        return err;
                    }

                    err = AvatorCache.AddOrUpdateAvator(gid, imgDataArr);
                    if (false == err.IsSuccess())
                    {
                        return err;
                    }
                    else
                    {
                        RaiseAvatorChangedEvent(gid, imgDataArr);
                    }
                }
            }
            catch (Exception e)
            {
                err.No = (int)Err.COMMON_TASK_EXCEPTION;
                Logger.Error(e);
            }

            return err;
        }

        /// <summary>
        /// Unlike the add path, the device need not be live, and DeviceAvatorDeletedEvent is raised
        /// without checking DeleteAvator's outcome.
        /// </summary>
        public Error DeleteDeviceAvator(string gid)
        {
            Error err = new Error();

            if (string.IsNullOrEmpty(gid))
            {
                err.No = (int)Err.COMMON_PARAM_INVALID;
                Logger.Error("delete device avator gid null or empty");
                return err;
            }

            try
            {
                lock (_locker)
                {
                    AvatorCache.DeleteAvator(gid);
                    RaiseAvatorDeletedEvent(gid);
                }
            }
            catch (Exception e)
            {
                err.No = (int)Err.COMMON_TASK_EXCEPTION;
                Logger.Error(e);
            }

            return err;
        }

        protected void RaiseAvatorChangedEvent(string gid, byte[] imgDataArr)
        {
            if (DeviceAvatorUpdateEvent != null)
            {
                DeviceAvatorUpdateEvent.Invoke(this, new AvatorEventArgs(gid, imgDataArr));
            }
        }

        protected void RaiseAvatorDeletedEvent(string gid)
        {
            if (DeviceAvatorDeletedEvent != null)
            {
                DeviceAvatorDeletedEvent.Invoke(this, gid);
            }
        }

        /// <summary>
        /// Validates the GId and config, then requires a live device that implements
        /// ISensLockModule; otherwise it returns ELSALIN_DEV_NOT_EXISTS or ELSALIN_DEV_NOT_SUPPORT.
        /// The config is persisted first and then pushed to the object. The persisted copy is what
        /// LoadFromLocal and AddOrUpdateDevice hand to the factory next time.
        /// </summary>
        public Error UpdateDevSensLockConfig(string devGId
            , DevCtrlSensLockCfg cfg)
        {
            Error err = new Error();

            if (false == GarsatorItem.IsLegalGuid(devGId)
                || false == SensLockConfigRule.IsLegal(cfg))
            {
                Logger?.Error($"SaveDevSensLockConfig param invalid");
                err.No = (int)Err.COMMON_PARAM_INVALID;
                return err;
            }

            try
            {
                var dev = DevInfoDic.ContainsKey(devGId)
                    ? DevInfoDic[devGId]
                    : null;
                if (null == dev)
                {
                    err.No = (int)Err.ELSALIN_DEV_NOT_EXISTS;
                    return err;
                }

                if (false == (dev is ISensLockModule))
                {
                    err.No = (int)Err.ELSALIN_DEV_NOT_SUPPORT;
                    return err;
                }

                DevSensLockCache.Set(DevSensLockCache.MakeKey(devGId), cfg);
                (dev as ISensLockModule).UpdateSensLockConfig(cfg);
            }
            catch (Exception e)
            {
                err.No = (int)Err.COMMON_TASK_EXCEPTION;
                Logger?.Error(e);
            }

            return err;
        }
    }
}
