/*
 * Contract for a service that starts monitoring a device under a sensor-lock configuration,
 * updates a notification's title, content and action labels, and stops monitoring.
 */
using ns.tellania.xdevdata.dev;
using ns.tellania.xdevdata.dev.control;
using garsator.app.elsalin.ViewModel.Control.Sens3;
using System.Collections.Generic;

namespace garsator.app.elsalin.IService
{
    public interface IAutoSensManageService
    {
        void StartMonitor(DevCtrlSensLockCfg slCfg, XDev dev);

        void UpdateNotification(string title,string content, List<string> actions);

        void StopMonitor();

    }
}
