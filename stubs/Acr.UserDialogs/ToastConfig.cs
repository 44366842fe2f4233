// Stand-in for Acr.UserDialogs' ToastConfig (the package is not served).
using System;

namespace Acr.UserDialogs
{
    public class ToastConfig
    {
        public string Message { get; set; }
        public ToastPosition Position { get; set; }
        public TimeSpan Duration { get; set; }

        public ToastConfig(string message)
        {
            Message = message;
        }
    }
}
