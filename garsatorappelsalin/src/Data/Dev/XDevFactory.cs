/*
 * Builds the runtime device object for a stored XDev by matching its Model against the app model
 * constants and calling the matching subclass constructor. XDevManage calls it for each device it
 * loads or updates, passing whether the device is shared and any cached sensitivity-lock config.
 */
using ns.tellania.xdevdata.dev;
using ns.lib.common;
using ns.garsator.global.def;
using garsator.app.elsalin.Data.Dev.Control.SensLock;

namespace garsator.app.elsalin.Data.Dev
{
    public class XDevFactory
    {
        public static XDevBasic CreateXDev(IMyLog logger
            , XDev xd
            , bool isShared
            , ns.tellania.xdevdata.dev.control.DevCtrlSensLockCfg slCfg)
        {
            if (XDevAppModelDef.S1100 == xd.Model)
            {
                return new XDevS1100(logger, xd, isShared);
            }
            else if (XDevAppModelDef.B1100 == xd.Model)
            {
                // Only the B1100 takes a sens-lock config; a missing or illegal one (per IsLegal)
                // is swapped for GetDefault() before construction.
                if (false == SensLockConfigRule.IsLegal(slCfg))
                {
                    slCfg = SensLockConfigRule.GetDefault();
                }
                return new XDevB1100(logger, xd, slCfg, isShared);
            }
            else if (XDevAppModelDef.B2100 == xd.Model)
            {
                return new XDevB2100(logger, xd, isShared);
            }
            else if (XDevAppModelDef.B2110 == xd.Model)
            {
                return new XDevB2110(logger, xd, isShared);
            }
            else if (XDevAppModelDef.B2220 == xd.Model)
            {
                return new XDevB2220(logger, xd, isShared);
            }
            else if (XDevAppModelDef.B3100 == xd.Model) 
            {
                return new XDevB3100(logger, xd, isShared);
            }
            else if (XDevAppModelDef.B3200 == xd.Model)
            {
                return new XDevB3200(logger, xd, isShared);
            }
            // Model 11, which DevViewModelFactory shows as a B3101.
            else if (XDevAppModelDef.S3661 == xd.Model)
            {
                return new XDevB3101(logger, xd, isShared);
            }

            // Any other model yields null; XDevManage skips null results, so such a device gets no
            // entry in its dictionary.
            return null;
        }
    }
}
