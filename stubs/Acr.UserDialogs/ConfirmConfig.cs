// Stand-in for Acr.UserDialogs' ConfirmConfig (the package is not served).
using System;

namespace Acr.UserDialogs
{
    public class ConfirmConfig
    {
        public string Message { get; set; }
        /// <summary>
        /// Button texts start null here, while Acr.UserDialogs gives them default texts.
        /// </summary>
        public string OkText { get; set; }
        public string CancelText { get; set; }
        public Action<bool> Action { get; set; }

        public ConfirmConfig SetMessage(string message)
        {
            Message = message;
            return this;
        }

        public ConfirmConfig SetOkText(string text)
        {
            OkText = text;
            return this;
        }

        public ConfirmConfig SetCancelText(string text)
        {
            CancelText = text;
            return this;
        }

        public ConfirmConfig SetAction(Action<bool> action)
        {
            Action = action;
            return this;
        }
    }
}
