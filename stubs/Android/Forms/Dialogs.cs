// Stand-in for the platform's handling of Page.DisplayAlert / DisplayActionSheet /
// DisplayPromptAsync: subscribes to their MessagingCenter messages and keeps the open dialogs.
using System.Collections.Generic;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class Dialogs
    {
        static readonly object subscriber = new object();
        static readonly List<Dialog> open = new List<Dialog>();
        static bool subscribed;

        public static void Subscribe()
        {
            if (subscribed)
            {
                return;
            }
            subscribed = true;
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, "Xamarin.SendAlert", (p, a) => Open(Dialog.FromAlert(a)));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, "Xamarin.ShowActionSheet", (p, a) => Open(Dialog.FromActionSheet(a)));
            MessagingCenter.Subscribe<Page, PromptArguments>(subscriber, "Xamarin.SendPrompt", (p, a) => Open(Dialog.FromPrompt(a)));
        }

        public static void Open(Dialog dialog)
        {
            lock (open) open.Add(dialog);
        }

        /// <summary>The open dialogs, the top one last.</summary>
        public static List<Dialog> Open()
        {
            lock (open) return new List<Dialog>(open);
        }

        /// <summary>Answers the top dialog; false when none is open or it does not take the text.</summary>
        public static bool Answer(string text)
        {
            Dialog top;
            lock (open)
            {
                if (open.Count == 0)
                {
                    return false;
                }
                top = open[open.Count - 1];
            }
            if (!top.Answer(text))
            {
                return false;
            }
            lock (open) open.Remove(top);
            return true;
        }
    }
}
