/*
 * Holds the form for sharing one device and submits it. The constructor fills the pickers with
 * defaults: start now to the minute, end at the same time tomorrow, and both dates capped ten
 * years ahead. AddDevShare checks for a logged-in user, combines each date with its time into a
 * timestamp, sends the request and shows the outcome as a toast. On success it hands the returned
 * record to the management view model. The returned Error carries -1 without a login, the server
 * code otherwise, or -999 on an exception.
 */
using ns.tellania.cmn.error;
using garsator.app.elsalin.Data;
using garsator.app.elsalin.Pages.Login;
using garsator.app.elsalin.Util;
using ns.lib.common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace garsator.app.elsalin.ViewModel.DevShareCode
{
    public class AddDevShareViewModel : INotifyPropertyChanged
    {
        protected IMyLog Logger;
        protected Dev.DevViewModel DevVm;
        protected DevShareMngViewModel MngVm;

        public AddDevShareViewModel(IMyLog logger,Dev.DevViewModel devVm,DevShareMngViewModel mngVm) {
            Logger = logger;
            DevVm = devVm;
            MngVm = mngVm;
            {
                // Dates are cut to midnight and times to whole minutes, because the pickers hold
                // date and time separately and AddDevShare recombines them; seconds never reach
                // the request.
                var nowDateTime = DateTime.Now;
                var nowDate = new DateTime(nowDateTime.Year, nowDateTime.Month, nowDateTime.Day);
                StartMaxDate = nowDate.AddYears(10);
                StartDate = nowDate;
                StartTime = new TimeSpan(nowDateTime.Hour, nowDateTime.Minute, 0);

                EndMaxDate = nowDate.AddYears(10);
                EndDate = nowDate.AddDays(1);
                EndTime = new TimeSpan(nowDateTime.Hour, nowDateTime.Minute, 0);
            }
        }

        public async Task<Error> AddDevShare()
        {
            var err = new Error();
            try
            {
                // The loading indicator is hidden in finally, so it closes on every path,
                // including the early return when no login exists.
                UiUtil.ShowLoading("正在添加...");
                var xuserGid = DataContext.Instance.GetXUserGId();
                if (string.IsNullOrEmpty(xuserGid))
                {
                    err.No = -1;
                    // The dialog (no valid login, go to the login page) only offers navigation to
                    // LoginPage. The method returns -1 at once without waiting for the user.
                    UiUtil.Confirm($"无有效登录信息，请前往登录界面登录","确定",()=> {
                        Application.Current.MainPage.Navigation.PushModalAsync(new LoginPage());
                    });
                    return err;
                }

                // Start is rebuilt from the picked day plus the picked hours and minutes; for
                // example, StartTime 14:30 gives that day at 14:30:00. The end is built the same
                // way.
                DateTime start = new DateTime(StartDate.Year, StartDate.Month, StartDate.Day);
                start = start.AddHours(StartTime.Hours);
                start = start.AddMinutes(StartTime.Minutes);
                // TimeHelper's stamp is multiplied by 1000 before sending, for both ends of the
                // range.
                var startS = TimeHelper.GetTimeStamp(start) * 1000;
                DateTime end = new DateTime(EndDate.Year, EndDate.Month, EndDate.Day);
                end = end.AddHours(EndTime.Hours);
                end = end.AddMinutes(EndTime.Minutes);
                var endS = TimeHelper.GetTimeStamp(end) * 1000;
                var shareInfo = new ns.tellania.xdevdata.req.devshare.AddDevShareInfo
                {
                    DevGId = DevVm.GId,
                    Name = Name,
                    Comment = "",
                    From = DataContext.Instance.GetAppFrom(),
                    Start = startS,
                    End = endS,
                    Rights = new List<String>()
                };
                var req = new ns.tellania.xdevdata.req.devshare.AddDevShareReq(xuserGid, shareInfo);

                var r = await DataContext.Instance.NetHostSite.XDevDataSvc.AddDevShareAsync(req);
                err.No = r.C;
                // A negative code is a failure. Zero or positive stays in err.No and is treated as
                // success, so callers read err.No as the server's code.
                if (r.C < 0)
                {
                    UiUtil.Toast($"添加共享失败，错误码:{r.C}",null,true);
                    return err;
                }
                UiUtil.Toast($"添加共享成功",null,true);
                // The created share returned in r.M is added to the management view model's list.
                MngVm.Add(r.M);
            }
            catch (Exception ex)
            {
                // Exceptions are logged without a toast, so -999 is the caller's only sign of
                // failure.
                err.No = -999;
                Logger.Error(ex);
            }
            finally { UiUtil.HideLoading(); }
            return err;
        }

        private String _name { get; set; }
        public String Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        private DateTime _startMaxDate { get; set; }
        public DateTime StartMaxDate
        {
            get { return _startMaxDate; }

            set
            {
                _startMaxDate = value;
                RaisePropertyChanged("StartMaxDate");
            }
        }

        private DateTime _startDate { get; set; }
        public DateTime StartDate
        {
            get { return _startDate; }

            set
            {
                _startDate = value;
                RaisePropertyChanged("StartDate");
            }
        }


        private TimeSpan _startTime { get; set; }
        public TimeSpan StartTime
        {
            get { return _startTime; }

            set
            {
                _startTime = value;
                RaisePropertyChanged("StartTime");
            }
        }

        private DateTime _endMaxDate { get; set; }
        public DateTime EndMaxDate
        {
            get { return _endMaxDate; }

            set
            {
                _endMaxDate = value;
                RaisePropertyChanged("EndMaxDate");
            }
        }

        private DateTime _endDate { get; set; }
        public DateTime EndDate
        {
            get { return _endDate; }

            set
            {
                _endDate = value;
                RaisePropertyChanged("EndDate");
            }
        }


        private TimeSpan _endTime { get; set; }
        public TimeSpan EndTime
        {
            get { return _endTime; }

            set
            {
                _endTime = value;
                RaisePropertyChanged("EndTime");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(String field)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(field));
            }
        }
    }
}
