/*
 * Keeps the device list for the device-management screen, driven by events from two shared
 * singletons. When ViewModelContext reports a new DevViewModel list, DevItemVmList is rebuilt with
 * the concerned device at the top and nothing selected. When the system configuration reports a
 * different concerned device, that device is moved to the top and selected. SelectItem clears
 * every item before marking one, so at most one item is selected, and GetSelectedItem reads it
 * back.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ns.tellania.xdevdata.dev;
using garsator.app.elsalin.Data;
using garsator.app.elsalin.ViewModel.Dev;

namespace garsator.app.elsalin.ViewModel.DevMng
{
    public class DevMngViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts empty and is filled only when DevVmListChangedEvent fires.
        /// </summary>
        public ObservableCollection<DevViewModel> DevItemVmList = new ObservableCollection<DevViewModel>();
        public DevMngViewModel()
        {
            // Subscribes to events of long-lived singletons, which from then on hold references to
            // this instance.
            ViewModelContext.Instance.DevVmListChangedEvent += HandleDevVmListChangedEvent;
            DataContext.Instance.SystemConfigManage.ConcernDeviceChangedEvent += HandleConcernDevVmChangedEvent;
        }

        protected void HandleDevVmListChangedEvent(object sender, List<DevViewModel> vmList)
        {
            // A null list is treated as empty, leaving the collection cleared.
            vmList = vmList ?? new List<DevViewModel>();
            DevItemVmList.Clear();
            var concernDev = ViewModelContext.Instance.GetCurrConcertDeviceVm();
            foreach (var vm in vmList)
            {
                // GIds are compared case-insensitively. Each match is inserted at index 0, so with
                // several matches the last one ends up first.
                if (vm.GId.Equals(concernDev.GId, System.StringComparison.OrdinalIgnoreCase))
                {
                    DevItemVmList.Insert(0, vm); 
                }
                else
                {
                    DevItemVmList.Add(vm);
                }
            }

            this.RaisePropertyChanged("DevItemVmList");
            // Rebuilding leaves nothing selected: SelectItem(null) clears Selected on every item
            // now in the list.
            SelectItem(null);
        }

        protected void HandleConcernDevVmChangedEvent(object sender, string concernGId)
        {
            concernGId = concernGId ?? "";
            // Nothing is done when the concerned device is already at the top. A null GId becomes
            // empty and then matches only an empty GId.
            if (DevItemVmList.Count > 0 && concernGId.Equals(DevItemVmList.First().GId, System.StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // Only the first case-insensitive match is moved and selected. If nothing matches, the
            // list and selection stay unchanged.
            var list = DevItemVmList.Where(v => concernGId.Equals(v.GId, System.StringComparison.OrdinalIgnoreCase))
                .Take(1);
            if (list.Any())
            {
                DevViewModel target = list.First();
                DevItemVmList.Remove(target);
                DevItemVmList.Insert(0, target);
                SelectItem(target);
                this.RaisePropertyChanged("DevItemVmList");
            }
        }

        /// <summary>
        /// Removes the first device whose GId matches. The selection is cleared only if the removed
        /// item was the selected one, and the change notification is raised even when nothing
        /// matched.
        /// </summary>
        protected void HandleDeviceDeletedEvent(object sender, string devGId)
        {
            devGId = devGId ?? "";
            var list = DevItemVmList.Where(vm => devGId.Equals(vm.GId, System.StringComparison.OrdinalIgnoreCase))
                .Take(1);
            if (list.Any())
            {
                DevViewModel target = list.First();
                DevItemVmList.Remove(target);
                if (target.Selected)
                {
                    SelectItem(null);
                }
            }

            this.RaisePropertyChanged("DevItemVmList");
        }

        /// <summary>
        /// Returns the first item with Selected set, or null when none is.
        /// </summary>
        public DevViewModel GetSelectedItem()
        {
            var list = DevItemVmList.Where(dvm => dvm.Selected).Take(1);
            if (!list.Any())
            {
                return null;
            }

            return list.First();
        }
        public void ItemTapped(DevViewModel item)
        {
            SelectItem(item);
        }

        /// <summary>
        /// Deselects every item first so at most one stays selected; passing null just clears the
        /// selection.
        /// </summary>
        protected void SelectItem(DevViewModel item) 
        {
            foreach (var search in DevItemVmList) {
                search.Selected = false;
            }

            if (item != null)
            {
                item.Selected = true;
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
