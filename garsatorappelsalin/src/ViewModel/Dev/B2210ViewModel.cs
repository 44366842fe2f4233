/*
 * View model variant that keeps the battery voltage label and also turns on the saddle lock
 * option.
 */
namespace garsator.app.elsalin.ViewModel.Dev
{
    public class B2210ViewModel : B2200ViewModel
    {
        public B2210ViewModel(Data.Dev.XDevB2200 devInfo) : base(devInfo)
        {
        }

        public override bool SupportOpenSaddleLock
        {
            get
            {
                return true;
            }
        }
    }
}
