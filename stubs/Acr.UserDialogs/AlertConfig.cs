// Stand-in for Acr.UserDialogs' AlertConfig (the package is not served).
using System;

namespace Acr.UserDialogs
{
    public class AlertConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; }
        public Action Action { get; set; }

        public AlertConfig SetAction(Action action)
        {
            Action = action;
            return this;
        }
    }
}
