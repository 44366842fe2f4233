/*
 * Loads and keeps the share codes of one device. GetDevAllDevShare fetches them from the XDevData
 * service for the logged-in user and rebuilds DevShareList, wrapping each DevShare in a
 * DevShareItemViewModel that points back to this manager. Add and Delete change the list one entry
 * at a time, keyed by case-insensitive GId; Delete is what an item's DelDevShare calls after a
 * successful server delete. ItemTapped and SelectItem keep at most one row selected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.devshare;
using ns.tellania.xdevdata.req;
using ns.lib.common;
using garsator.app.elsalin.Data;
using garsator.app.elsalin.Lang;
using garsator.app.elsalin.Util;
using garsator.app.elsalin.ViewModel.Dev;

namespace garsator.app.elsalin.ViewModel.DevShareCode
{
    public class DevShareMngViewModel :INotifyPropertyChanged
    {
        /// <summary>
        /// 新增一个item
        /// </summary>
        public event EventHandler<DevShareItemViewModel> AddEvent;
        protected IMyLog Logger;
        private DevViewModel _devVm;
        public DevViewModel DevVm
        {
            get => _devVm;
        }
        /// <summary>
        /// The collection is created through the backing field, so no PropertyChanged is raised.
        /// GetDevAllDevShare reads DevVm.GId for its request and log text.
        /// </summary>
        public DevShareMngViewModel(IMyLog logger, DevViewModel deVm)
        {
            Logger = logger;
            this._devVm = deVm;
            this._DevShareList = new ObservableCollection<DevShareItemViewModel>();
        }

        /// <summary>
        /// Follows the same error convention as DevShareItemViewModel.DelDevShare: -1 without a
        /// logged-in user, the service code C on a failed call, -999 on any exception. The loading
        /// indicator is hidden in finally on every path.
        /// </summary>
        public async Task<Error> GetDevAllDevShare()
        {
            Error err = new Error();
            try
            {
                UiUtil.ShowLoading("正在加载...");
                string strGId = DataContext.Instance.AuthInfoCache.Get()?.User?.GId; 
                if (string.IsNullOrEmpty(strGId))
                {
                    err.No = -1;
                    Logger.Error($"get user gid is null");
                    UiUtil.Toast("未检测到有效的登录信息，请前往登录界面登录");
                    return err;
                }
                UserDevGIdReq req = new UserDevGIdReq(strGId, DevVm.GId);

                var res = await DataContext.Instance.NetHostSite.XDevDataSvc.GetDevAllShareAsync(req);
                err.No = res.C;
                if (!err.IsSuccess())
                {
                    Logger.Error($"get dev {DevVm.GId}'s all dev share failed {err.No}");
                    UiUtil.Toast("获取设备共享码失败");
                    return err;
                }

                // A null payload counts as an empty list, which still clears DevShareList.
                List<DevShare> dsList = res.M ?? new List<DevShare>();
                Logger.Debug($"get dev {DevVm.GId}'s all dev share success, count:{dsList.Count}");
                InitDevShareList(dsList);
            }
            catch (Exception e)
            {
                err.No = -999;
                UiUtil.Toast("发生异常");
            }
            finally
            {
                UiUtil.HideLoading();
            }

            return err;
        }
        /// <summary>
        /// Clears first, then appends in order. If a GId repeats, the earlier row is removed and
        /// the later record is appended at the end, so each GId appears once.
        /// </summary>
        protected void InitDevShareList( List<DevShare> dsList)
        {
            DevShareList.Clear();
            foreach (var ds in dsList)
            {
                
                // Where is lazy, but First() finishes reading the collection before Remove changes
                // it.
                var list = DevShareList.Where(v => v.DevShare.GId.Equals(ds.GId, StringComparison.OrdinalIgnoreCase));
                if (list.Any())
                {
                    this.DevShareList.Remove(list.First());
                }
                

                this.DevShareList.Add(new DevShareItemViewModel(ds, this));
            }
        }

        
        /// <summary>
        /// Replaces every row with the same GId by one new row at the end, then raises AddEvent
        /// with it. The replaced row's Selected state is not carried over.
        /// </summary>
        public void Add(DevShare ds)
        {
            var list = DevShareList.Where(v => v.DevShare.GId.Equals(ds.GId, StringComparison.OrdinalIgnoreCase));
            // ToList takes a snapshot, so removals do not change the collection while the lazy
            // query is still enumerating it, which would throw.
            foreach (var item in list.ToList())
            {
                DevShareList.Remove(item);
            }
            var itemAdd = new DevShareItemViewModel(ds, this);
            DevShareList.Add(itemAdd);
            if (AddEvent != null)
            {
                AddEvent(this, itemAdd);
            }
        }
        public void Delete(string gid)
        {
            // Only the first match is removed; an unknown GId leaves the list untouched.
            var list = DevShareList.Where(v => v.DevShare.GId.Equals(gid, StringComparison.OrdinalIgnoreCase))
                .Take(1);
            if (list.Any())
            {
                DevShareItemViewModel del = list.First();
                DevShareList.Remove(del);
                if (del.Selected)
                {
                    // Deleting the selected row leaves no row selected.
                    SelectItem(null);
                }
            }
        }
        public void ItemTapped(DevShareItemViewModel item)
        {
            SelectItem(item);
        }
        /// <summary>
        /// Clears Selected on every row, then sets it on item if one is given, so at most one row
        /// is selected.
        /// </summary>
        protected void SelectItem(DevShareItemViewModel item) 
        {
            foreach (var search in DevShareList) {
                search.Selected = false;
            }

            if (item != null)
            {
                item.Selected = true;
            }
        }


        private ObservableCollection<DevShareItemViewModel> _DevShareList { get; set; }
        /// <summary>
        /// Replacing the whole collection raises DevShareList; adds and removes inside it are
        /// reported by ObservableCollection itself.
        /// </summary>
        public ObservableCollection<DevShareItemViewModel> DevShareList {
            get => _DevShareList;
            set {
                this._DevShareList = value;
                this.RaisePropertyChanged("DevShareList");
            }
        }

        
        
        
        // Basic implementation of INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string field)
        {
            // Raise the event if there are any subscribers
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(field));
            }
        }
    }
}
