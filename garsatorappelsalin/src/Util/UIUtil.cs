/*
 * Shows toasts, loading indicators, alerts and confirm dialogs through Acr.UserDialogs. Every call
 * is queued onto the main thread, so callers may run on any thread. The awaitable variants create
 * an unstarted Task and await it. The dialog's action calls RunSynchronously on that task, so the
 * caller resumes only after the user responds.
 */
using Acr.UserDialogs;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace garsator.app.elsalin.Util
{
    public class UiUtil
    {
        public static void Toast(string title, TimeSpan? dismissTimer = default, bool top = true, bool allowQueue = false)
        {
            var toastCfg = new ToastConfig(title);
            toastCfg.Position = top ? ToastPosition.Top : ToastPosition.Bottom;
            // A null dismissTimer means 3 seconds.
            toastCfg.Duration = (dismissTimer == null) ? new TimeSpan(0, 0, 3) : dismissTimer.Value;

            Device.BeginInvokeOnMainThread(() => {
                UserDialogs.Instance.Toast(toastCfg);
            });
        }

        public static void ShowLoading(string msg)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                UserDialogs.Instance.ShowLoading(msg);
            });
        }
        public static void HideLoading()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                UserDialogs.Instance.HideLoading();
            });
        }

        public static async Task AlertAsync(string title, string msg, string btnText, Action action = null)
        {
            // The task is never scheduled on its own and completes only when the OK action runs
            // it; if the dialog never calls back, the await never finishes.
            var alertTask = new Task(() => { return; });
            Device.BeginInvokeOnMainThread(async () =>
            {
                AlertConfig cfg = new AlertConfig();
                cfg.Title = title;
                cfg.Message = msg;
                cfg.OkText = btnText;
                cfg.SetAction(() =>
                {
                    if (null != action)
                    {
                        // action runs before alertTask completes, so its effects are visible when
                        // AlertAsync returns.
                        action();
                    }
                    alertTask.RunSynchronously();
                });
                UserDialogs.Instance.Alert(cfg);
            });

            await alertTask;
        }

        public static void Confirm(string msg, string okText, Action action)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                ConfirmConfig cfg = new ConfirmConfig();
                cfg.Message = msg;
                cfg.OkText = okText;
                cfg.CancelText = "";
                // The result is ignored, so action runs whichever button is pressed.
                cfg.SetAction((rslt) =>
                {
                    action?.Invoke();
                });
                UserDialogs.Instance.Confirm(cfg);
            });
        }

        public static async Task WaitConfirmAsync(string msg, string okText, Action action)
        {
            var alertTask = new Task(() => { return; });
            Device.BeginInvokeOnMainThread(async () =>
            {
                ConfirmConfig cfg = new ConfirmConfig();
                cfg.Message = msg;
                cfg.OkText = okText;
                cfg.CancelText = "";
                // This follows the same pattern as AlertAsync: action runs before the awaiting
                // caller resumes, whatever button was pressed.
                cfg.SetAction((rslt) =>
                {
                    action?.Invoke();
                    alertTask.RunSynchronously();
                });
                UserDialogs.Instance.Confirm(cfg);
            });

            await alertTask;
        }
        public static async Task<bool> WaitConfirmAsync(string msg, string okText, string cancleText)
        {
            var alertTask = new Task(() => { return; });
            var yes = false;
            Device.BeginInvokeOnMainThread(async () =>
            {
                ConfirmConfig cfg = new ConfirmConfig();
                cfg.Message = msg;
                cfg.OkText = okText;
                cfg.CancelText = cancleText;
                cfg.SetAction((rslt) =>
                {
                    // yes is written before the task completes, so the value returned after the
                    // await is the user's choice.
                    yes = rslt;
                    alertTask.RunSynchronously();
                });
                UserDialogs.Instance.Confirm(cfg);
            });

            await alertTask;
            return yes;
        }
        public static void Confirm(string msg, string okText, string cancelText, Action<bool> action)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                ConfirmConfig cfg = new ConfirmConfig();
                cfg.Message = msg;
                cfg.OkText = okText;
                cfg.CancelText = cancelText;
                // action receives the dialog's bool result directly, and nothing waits for it.
                cfg.SetAction(action);
                UserDialogs.Instance.Confirm(cfg);
            });
        }
    }
}
