/*
 * Triggers device vibration through Xamarin.Essentials, logging any exception it raises instead of
 * rethrowing it. The logger is resolved lazily from DependencyService and cached once it is
 * non-null. VibrateEn uses a fixed 200 ms; Vibrate takes the length in milliseconds.
 */
using ns.lib.common;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace garsator.app.elsalin.Util
{
    public class VibrateUtil
    {
        static IMyLog logger { get; set; }
        protected static IMyLog Logger
        {
            get
            {
                if (null == logger)
                {
                    logger = DependencyService.Get<IMyLog>();
                }
                return logger;
            }
        }
        public static void VibrateEn()
        {
            try
            {
                Vibration.Vibrate(TimeSpan.FromMilliseconds(200));
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }
        public static void Vibrate(int ms)
        {
            try
            {
                Vibration.Vibrate(TimeSpan.FromMilliseconds(ms));
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }
    }
}
