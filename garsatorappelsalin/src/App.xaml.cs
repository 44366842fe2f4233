/*
 * Runs the Xamarin.Forms application lifecycle. The constructor fixes the UI culture, resolves a
 * logger through DependencyService and sets the root page. OnStart loads stored device
 * information. OnSleep stops every device Bluetooth LE connector. OnResume restarts the current
 * device's connection when its state is Stop. Sleep and resume both return early when no current
 * device view model exists or its model is B1100.
 */
using garsator.app.elsalin.ViewModel;
using garsator.app.elsalin.Data;
using garsator.app.elsalin.Data.Dev;
using garsator.app.elsalin.Pages;

using System;
using System.Globalization;
using System.Threading;
using Xamarin.Forms;
using ns.lib.common;
using ns.garsator.global.def;
using ns.protocol.xdev;
using garsator.app.elsalin.ViewModel.Dev;
using garsator.app.elsalin.Util;

namespace garsator.app.elsalin
{
    public partial class App : Application
    {
        protected IMyLog Logger;
        public App()
        {
            // Set first so that everything built later in this constructor on this thread uses the
            // zh-CN UI culture.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-CN");

            InitializeComponent();

            // Logger is used at the end of the constructor and in every lifecycle method, so it
            // must be resolved here.
            Logger = DependencyService.Get<IMyLog>();
            
            MainPage = new NavMainPage();

            Logger.Debug("App construct");
        }

        protected override void OnStart()
        {
            DataContext.Instance.DevInfoMng.LoadFromLocal();
            Logger.Debug("OnStart");
        }

        protected override void OnSleep()
        {
            Logger.Debug("OnSleep");

            try
            {
                DevViewModel devViewModel = ViewModelContext.Instance.GetCurrConcertDeviceVm();
                if (devViewModel == null)
                {
                    return;
                }

                // B1100 devices keep their connections while the app sleeps.
                if (XDevAppModelDef.B1100 == devViewModel.DevInfo.Model)
                {
                    return;
                }
                DataContext.Instance.DevInfoMng.StopAllDevBleConnector();
                Thread.Sleep(100);
            }
            catch(Exception ex)
            {
                // Any failure while stopping is logged and swallowed, so OnSleep itself does not
                // throw.
                Logger.Error(ex);
            }
           
        }

        protected override void OnResume()
        {
            Logger.Debug("OnResume");
            DevViewModel devViewModel = ViewModelContext.Instance.GetCurrConcertDeviceVm();
            if (devViewModel == null)
            {
                return;
            }

            if (XDevAppModelDef.B1100 == devViewModel.DevInfo.Model)
            {
                return;
            }
            // Only a stopped connection is restarted, and connections in any other state are left
            // as they are.
            if (XDevBleNetworkState.Stop == devViewModel.DevInfo.BleNetworkState)
            {
                devViewModel.DevInfo.StartBleConnect();
            }
        }
    }
}
