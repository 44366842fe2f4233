// Stand-in for Acr.UserDialogs' UserDialogs.Instance (the package is not served). Toasts and the
// loading text print a line to the console. Alerts, confirms and prompts go through Xamarin.Forms'
// own alert/prompt messages (the ones Page.DisplayAlert/DisplayPromptAsync send), so the host that
// shows those dialogs shows these too; each dialog's action runs once, on the main thread, when
// the host sets the answer.
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Acr.UserDialogs
{
    public class UserDialogs
    {
        // The message names Page uses for DisplayAlert and DisplayPromptAsync.
        protected const string AlertSignalName = "Xamarin.SendAlert";
        protected const string PromptSignalName = "Xamarin.SendPrompt";

        public static UserDialogs Instance { get; } = new UserDialogs();

        public void Toast(ToastConfig cfg)
        {
            Console.WriteLine($"[toast] {cfg.Message}");
        }

        public void ShowLoading(string title)
        {
            Console.WriteLine($"[loading] {title}");
        }

        public void HideLoading()
        {
            Console.WriteLine("[loading] end");
        }

        public void Alert(AlertConfig cfg)
        {
            // One button, sent as DisplayAlert(title, message, cancel) sends it.
            var args = new AlertArguments(cfg.Title, cfg.Message, null, cfg.OkText);
            Device.BeginInvokeOnMainThread(() => MessagingCenter.Send(TopPage(), AlertSignalName, args));
            args.Result.Task.ContinueWith(t => Device.BeginInvokeOnMainThread(() => cfg.Action?.Invoke()));
        }

        public void Confirm(ConfirmConfig cfg)
        {
            // An empty cancel text means an OK-only dialog, whose one button answers true.
            bool okOnly = string.IsNullOrEmpty(cfg.CancelText);
            var args = okOnly
                ? new AlertArguments(null, cfg.Message, null, cfg.OkText)
                : new AlertArguments(null, cfg.Message, cfg.OkText, cfg.CancelText);
            Device.BeginInvokeOnMainThread(() => MessagingCenter.Send(TopPage(), AlertSignalName, args));
            args.Result.Task.ContinueWith(t => Device.BeginInvokeOnMainThread(() => cfg.Action?.Invoke(okOnly || t.Result)));
        }

        public void Prompt(PromptConfig cfg)
        {
            var keyboard = (InputType.Name == cfg.InputType) ? Keyboard.Text : Keyboard.Default;
            var args = new PromptArguments(cfg.Title, cfg.Message, cfg.OkText, cfg.CancelText, null, cfg.MaxLength, keyboard);
            Device.BeginInvokeOnMainThread(() => MessagingCenter.Send(TopPage(), PromptSignalName, args));
            args.Result.Task.ContinueWith(t =>
            {
                // A null answer is Cancel; the input box takes no more than MaxLength characters.
                string text = t.Result;
                if (null != text && cfg.MaxLength > 0 && text.Length > cfg.MaxLength)
                {
                    text = text.Substring(0, cfg.MaxLength);
                }
                Device.BeginInvokeOnMainThread(() => cfg.Action?.Invoke(new PromptResult(null != text, text ?? string.Empty)));
            });
        }

        // The page the dialog shows over: the top modal page, else the main page.
        protected static Page TopPage()
        {
            var main = Application.Current?.MainPage;
            if (null == main)
            {
                return new ContentPage();
            }
            return main.Navigation.ModalStack.LastOrDefault() ?? main;
        }
    }
}
