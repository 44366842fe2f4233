/*
 * Wraps one DevShare record for a list row. The constructor copies its name and formats start, end
 * and consume times as local short date-and-time text, and Selected drives the row background.
 * DelDevShare asks the XDevData service to delete the share on behalf of the logged-in user. On
 * success it removes the row through the owning DevShareMngViewModel, with a loading indicator and
 * toasts along the way.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using ns.tellania.cmn.error;
using ns.tellania.xdevdata.devshare;
using ns.tellania.xdevdata.req;
using ns.lib.common;
using garsator.app.elsalin.Data;
using garsator.app.elsalin.Util;
using Xamarin.Forms;

namespace garsator.app.elsalin.ViewModel.DevShareCode
{
    public class DevShareItemViewModel : INotifyPropertyChanged
    {
        
        /// <summary>
        /// Owning manager, used by DelDevShare to drop this row after a successful delete.
        /// </summary>
        protected DevShareMngViewModel MngVm;
        private DevShare _devShare { get; set; }

        public DevShare DevShare
        {
            get { return _devShare; }
        }

        /// <summary>
        /// Starts white, matching the unselected state.
        /// </summary>
        private Color _backgroundColor = Color.White;

        public DevShareItemViewModel(DevShare ds, DevShareMngViewModel mngVm)
        {
           
            this._devShare = ds;
            this.MngVm = mngVm;
            Name = DevShare.Name;
            // Timestamps are divided by 1000 before TimeHelper converts them, so Start, End and
            // ConsumeTime are handled as milliseconds. The result is shifted to local time and
            // formatted in the current culture.
            DateTime tStart = TimeHelper.ConvertTimeStampToDateTime(ds.Start/1000).ToLocalTime();
            StartDesc = tStart.ToShortDateString() + " " + tStart.ToShortTimeString();
            DateTime tEnd = TimeHelper.ConvertTimeStampToDateTime(ds.End/1000).ToLocalTime();
            EndDesc = tEnd.ToShortDateString() + " " + tEnd.ToShortTimeString();
            // 共享时间: when the code was consumed; blank until then.
            if (ds.ConsumeTime > 0)
            {
                DateTime tConsume = TimeHelper.ConvertTimeStampToDateTime(ds.ConsumeTime/1000).ToLocalTime();
                ConsumeDesc = tConsume.ToShortDateString() + " " + tConsume.ToShortTimeString();
            }
        }

        /// <summary>
        /// The returned Error's No is -1 without a logged-in user, the service's code C after the
        /// call, or -999 if anything throws. The finally block hides the loading indicator on every
        /// path, including the early returns.
        /// </summary>
        public async Task<Error> DelDevShare()
        {
            Error err = new Error();
            try
            {
                UiUtil.ShowLoading("正在删除...");
                // The null-conditional chain yields null when there is no cached auth info or
                // user, which the check below treats like an empty GId.
                string strGId = DataContext.Instance.AuthInfoCache.Get()?.User?.GId;
                if (string.IsNullOrEmpty(strGId))
                {
                    err.No = -1;
                    UiUtil.Toast("未检测有效的登录信息，请前往登录界面登录");
                    return err;
                }

                UserGIdRequestReq req = new UserGIdRequestReq(strGId, DevShare.GId);
                var res = await DataContext.Instance.NetHostSite.XDevDataSvc.DelDevShareAsync(req);
                // Success is judged only from the result code through Error.IsSuccess; nothing
                // else in the response is read.
                err.No = res.C;
                if (!err.IsSuccess())
                {
                    UiUtil.Toast(string.Format("删除失败，错误码:{0}", err.No));
                    return err;
                }
                UiUtil.Toast("删除成功");
                // Removes this row from the manager's list, which also clears the selection if
                // this row was selected.
                MngVm.Delete(DevShare.GId);
            }
            catch (Exception e)
            {
                // The exception is not rethrown; callers see only the -999 code.
                err.No = -999;
                UiUtil.Toast("发生异常");
            }
            finally
            {
                UiUtil.HideLoading();
            }

            return err;
        }


        private string _name { get; set; }
        public string Name {
            get => _name;
            set {
                this._name = value;
                this.RaisePropertyChanged("Name");
            }
        }
        
        private string _startDesc { get; set; }
        public string StartDesc {
            get => _startDesc;
            set {
                this._startDesc = value;
                this.RaisePropertyChanged("StartDesc");
            }
        }
        private string _endDesc { get; set; }
        public string EndDesc {
            get => _endDesc;
            set {
                this._endDesc = value;
                this.RaisePropertyChanged("EndDesc");
            }
        }

        private string _consumeDesc { get; set; }
        public string ConsumeDesc {
            get => _consumeDesc;
            set {
                this._consumeDesc = value;
                this.RaisePropertyChanged("ConsumeDesc");
            }
        }
        
        
        
        private bool _selected { get; set; }
        public bool Selected
        {
            get => _selected;
            set
            {
                this._selected = value;
                this.RaisePropertyChanged("Selected");
                // Selected rows are painted light grey (RGB 237,237,237) and others white.
                // BackgroundColor raises its own notification after the one for Selected.
                BackgroundColor = _selected ? Color.FromRgb(237, 237, 237) : Color.White;
            }
        }

        public Color BackgroundColor
        {
            get => _backgroundColor;
            set
            {
                this._backgroundColor = value;
                this.RaisePropertyChanged("BackgroundColor");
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
