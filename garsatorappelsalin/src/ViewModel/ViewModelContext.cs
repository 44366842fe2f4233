/*
 * Keeps one view model per device, keyed by device GId, in step with the device manager held by
 * DataContext. The constructor subscribes to the manager's events. Init disposes and rebuilds the
 * whole dictionary; it runs when the shared instance is first built and again on each load event.
 * The add and delete handlers patch single entries. The loaded, add and delete handlers queue
 * their work on the main thread, then publish the current list through DevVmListChangedEvent and
 * store the re-resolved concerned device GId. Other manager events become user messages or are
 * forwarded to page listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using garsator.app.elsalin.Data;
using garsator.app.elsalin.Data.Args;
using garsator.app.elsalin.Data.Dev;
using garsator.app.elsalin.Util;
using garsator.app.elsalin.ViewModel.Dev;
using ns.lib.common;

namespace garsator.app.elsalin.ViewModel
{
    public class ViewModelContext
    {
        #region private property and function
        private static readonly object _lock = new object();
        #endregion

        #region instance property
        protected IMyLog Logger;
        protected XDevManage DevInfoMng;
        #endregion

        public long LastRequestSmsVerifyCodeTms = 0;
        /// <summary>
        /// Maps a device GId to its view model. The models are disposed whenever they are removed
        /// or the dictionary is rebuilt.
        /// </summary>
        protected Dictionary<string, DevViewModel> DevVmDic;
        private static ViewModelContext _instance;

        /// <summary>
        /// Receives a new List built from the dictionary's values after a rebuild, addition or
        /// deletion, so listeners can change the list without touching the dictionary.
        /// </summary>
        public EventHandler<List<DevViewModel>> DevVmListChangedEvent;
        public EventHandler<AvatorEventArgs> DeviceAvatorUpdateEvent;

        /// <summary>
        /// Double-checked lock: the fast path returns without locking, and the second check inside
        /// the lock keeps two threads from both building an instance. The first access creates the
        /// context with the logger from DependencyService and runs Init on the calling thread.
        /// </summary>
        public static ViewModelContext Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }

                lock (_lock)
                {
                    if (_instance != null)
                    {
                        return _instance;
                    }

                    _instance = new ViewModelContext(
                        DependencyService.Get<IMyLog>(),
                        DataContext.Instance.DevInfoMng);
                    _instance.Init();
                    return _instance;
                }
            }
        }
        
        /// <summary>
        /// Events are subscribed on DataContext.Instance.DevInfoMng here, so events raised before
        /// Init runs still reach the handlers.
        /// </summary>
        public ViewModelContext(IMyLog logger
            , XDevManage devInfoMng)
        {
            this.Logger = logger;
            this.DevInfoMng = devInfoMng;
            this.DevVmDic = new Dictionary<string, DevViewModel>();
            this.AttachDevInfoMngAllEvents();
        }

        protected void Init()
        {
            // 清空psn dev dic
            foreach (KeyValuePair<string, DevViewModel> kvp in this.DevVmDic)
            {
                // Each old model is disposed before Clear, since after Clear this class can no
                // longer reach it.
                kvp.Value.Dispose();
            }
            this.DevVmDic.Clear();
            
            // 重建psn dev dic
            var allDevSnapshot = DataContext.Instance.DevInfoMng.DevInfoDic.Values.ToList();
            foreach (var dev in allDevSnapshot)
            {
                // Skips a GId already added from this snapshot, so Add never throws on a duplicate
                // key.
                if (this.DevVmDic.ContainsKey(dev.GId))
                {
                    continue;
                }
                
                var vm = DevViewModelFactory.Create(dev);
                // A device for which the factory returns null gets no view model and is left out
                // of the published list.
                if (vm != null)
                {
                    this.DevVmDic.Add(dev.GId, vm);
                }
            }

            // Raised even when the list is empty, so listeners also learn that no devices remain.
            this.RaiseDevVmListChangedEvent(this.DevVmDic.Values.ToList());

            // Write back the resolved device once the devices are loaded. A stale stored GId becomes
            // the first device's GId, or an empty string when no devices remain.
            if (DataContext.Instance.DevInfoMng.DataLoaded)
            {
                var concernGid = this.GetCurrConcertDeviceVm()?.GId ?? "";
                DataContext.Instance.SystemConfigManage.SetConcernDeviceGId(concernGid);
            }
        }

        /// <summary>
        /// Returns the model for the stored concerned GId if there is one, otherwise the
        /// dictionary's first enumerated entry, otherwise null. A null stored value becomes an
        /// empty string first, because ContainsKey throws on a null key. Example: a stored "B" with
        /// models for A and B returns B, and a stored "Z" returns the first entry.
        /// </summary>
        public DevViewModel GetCurrConcertDeviceVm()
        {
            var concerdGid = (DataContext.Instance.SystemConfigManage.GetConcernDeviceGId() ?? "");
            
            if (this.DevVmDic.ContainsKey(concerdGid))
            {
                return this.DevVmDic[concerdGid];
            }

            // 使用字典第一个设备
            if (this.DevVmDic.Count > 0)
            {
                return this.DevVmDic.First().Value;
            }

            return null;
        }

        protected void HandleDevicesLoadedEvent(object sender, EventArgs e)
        {
            // Init rebuilds the dictionary, so it is queued on the main thread, where the add and
            // delete handlers also change the dictionary.
            Device.BeginInvokeOnMainThread(() =>
            {
                this.Init();
            });
        }

        protected void HandleDevicesLoadHasEliminateDataEvent(object sender, EventArgs e)
        {
            // Fire-and-forget task: the handler returns at once, and the toast appears about two
            // seconds later and stays for five seconds.
            var _ = Task.Run(async () =>
            {
                await Task.Delay(2000);
                UiUtil.Toast(
                    "本地数据被损坏，您可以在 设备 界面同步数据修复",
                    TimeSpan.FromSeconds(5),
                    true);
            });
        }

        protected void HandleDeviceModelNotSupportEvent(object sender, EventArgs e)
        {
            // Shows a confirm dialog. Only the confirming choice, which passes true to the
            // callback, opens the fixed link in the system browser, and the task that call returns
            // is not awaited.
            UiUtil.Confirm(
                "当前App版本不支持该设备类型，可以尝试下载更新版本App",
                "去下载",
                "取消",
                (bool b) => {
                    if (b)
                    {
                        Browser.OpenAsync(
                            "https://appupdate.example/api/appupgrade/AppDownload/DownloadApp?appId=fengqishi"
                            , BrowserLaunchMode.SystemPreferred);
                    }
                }
                );
        }

        protected void HandleDeviceAddedEvent(object sender, XDevBasic xd)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // An existing model with the same GId is removed and disposed first, so adding a
                // device again replaces its model and Add does not throw.
                var tmpVm = this.DevVmDic.ContainsKey(xd.GId) ? this.DevVmDic[xd.GId] : null;
                if (tmpVm != null)
                {
                    this.DevVmDic.Remove(xd.GId);
                    tmpVm.Dispose();
                }
                
                var vm = DevViewModelFactory.Create(xd);
                if (vm != null)
                {
                    this.DevVmDic.Add(xd.GId, vm);
                    
                    // The list event fires only when the factory produced a model, but the
                    // concerned GId is stored either way.
                    this.RaiseDevVmListChangedEvent(this.DevVmDic.Values.ToList());
                }
                
                // Example: with no stored GId and this as the only device, the new device's GId
                // becomes the concerned one.
                var concernGid = this.GetCurrConcertDeviceVm()?.GId ?? string.Empty;
                DataContext.Instance.SystemConfigManage.SetConcernDeviceGId(concernGid);
            });
        }

        protected void HandleDeviceDeletedEvent(object sender, string gid)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // A null GId becomes an empty string because ContainsKey throws on a null key. An
                // unknown GId removes nothing but still logs, publishes the list and rewrites the
                // concerned GId.
                gid = gid ?? "";
                var concertVm = this.GetCurrConcertDeviceVm();
                var tmpVm = this.DevVmDic.ContainsKey(gid) ? this.DevVmDic[gid] : null;
                if (tmpVm != null)
                {
                    this.DevVmDic.Remove(gid);
                    tmpVm.Dispose();
                }
                this.Logger.Debug($"delete dev vm {gid} success");
                
                this.RaiseDevVmListChangedEvent(this.DevVmDic.Values.ToList());
                
                // If the deleted device was the concerned one, the GId of the first remaining
                // model is stored instead, or an empty string when no models remain.
                var concernGid = this.GetCurrConcertDeviceVm()?.GId ?? string.Empty;
                DataContext.Instance.SystemConfigManage.SetConcernDeviceGId(concernGid);
            });
        }

        // 设备头像更新，转给页面
        protected void HandleDeviceAvatorUpdateEvent(object sender, AvatorEventArgs e)
        {
            // Forwarded with this context as the sender, on whatever thread the manager raised the
            // event.
            this.DeviceAvatorUpdateEvent?.Invoke(this, e);
        }

        protected void AttachDevInfoMngAllEvents()
        {
            DataContext.Instance.DevInfoMng.DevicesLoadedEvent += this.HandleDevicesLoadedEvent;
            DataContext.Instance.DevInfoMng.DevicesLoadHasEliminateDataEvent += this.HandleDevicesLoadHasEliminateDataEvent;
            DataContext.Instance.DevInfoMng.DeviceModelNotSupportEvent += this.HandleDeviceModelNotSupportEvent;
            DataContext.Instance.DevInfoMng.DeviceAddedEvent += this.HandleDeviceAddedEvent;
            DataContext.Instance.DevInfoMng.DeviceDeletedEvent += this.HandleDeviceDeletedEvent;
            DataContext.Instance.DevInfoMng.DeviceAvatorUpdateEvent += this.HandleDeviceAvatorUpdateEvent;
        }

        protected void DetachDevInfoMngAllEvents()
        {
            DataContext.Instance.DevInfoMng.DevicesLoadedEvent -= this.HandleDevicesLoadedEvent;
            DataContext.Instance.DevInfoMng.DevicesLoadHasEliminateDataEvent -= this.HandleDevicesLoadHasEliminateDataEvent;
            DataContext.Instance.DevInfoMng.DeviceModelNotSupportEvent -= this.HandleDeviceModelNotSupportEvent;
            DataContext.Instance.DevInfoMng.DeviceAddedEvent -= this.HandleDeviceAddedEvent;
            DataContext.Instance.DevInfoMng.DeviceDeletedEvent -= this.HandleDeviceDeletedEvent;
            DataContext.Instance.DevInfoMng.DeviceAvatorUpdateEvent -= this.HandleDeviceAvatorUpdateEvent;
        }

        protected void RaiseDevVmListChangedEvent(List<DevViewModel> vmList)
        {
            if (this.DevVmListChangedEvent != null)
            {
                this.DevVmListChangedEvent(this, vmList);
            }
        }
    }
}
