/*
 * Chooses the view model class for a device object. Model S3661 is checked first and gets
 * B3101ViewModel before any type check runs. After that the type checks run in order and the first
 * match wins, so a type matching several checks gets the earliest one. An unmatched device returns
 * null, which callers must handle.
 */
namespace garsator.app.elsalin.ViewModel.Dev
{
    public class DevViewModelFactory
    {
        public static DevViewModel Create(Data.Dev.XDevBasic xd)
        {
            if(ns.garsator.global.def.XDevAppModelDef.S3661 == xd.Model)
            {
                return new B3101ViewModel(xd as Data.Dev.XDevB3101);
            }
            if (xd is Data.Dev.XDevB3200)
            {
                return new B3200ViewModel(xd as Data.Dev.XDevB3200);
            }
            else if (xd is Data.Dev.XDevB3100)
            {
                return new B3100ViewModel(xd as Data.Dev.XDevB3100);
            }
            else if (xd is Data.Dev.XDevB2220)
            {
                return new B2220ViewModel(xd as Data.Dev.XDevB2220);
            }
            else if(xd is Data.Dev.XDevB2110)
            {
                return new B2110ViewModel(xd as Data.Dev.XDevB2110);
            }
            else if(xd is Data.Dev.XDevB2100)
            {
                return new B2100ViewModel(xd as Data.Dev.XDevB2100);
            }
            else if (xd is Data.Dev.XDevB1100)
            {
                return new B1100ViewModel(xd as Data.Dev.XDevB1100);
            }
            else if (xd is Data.Dev.XDevS1100)
            {
                return new S1100ViewModel(xd as Data.Dev.XDevS1100);
            }
            return null;
        }
    }
}
