using ns.tellania.cmn.actionResult;
using ns.tellania.cmn.error;
using ns.lib.common;
using System;

namespace ns.tellania.cmn
{
    /// <summary>
    /// XActionResult调用工具
    /// </summary>
    public class XActionResultInvokeUtil
    {
        /// <summary>
        /// 有参数，有返回值
        /// </summary>
        /// <typeparam name="P"></typeparam>
        /// <typeparam name="R"></typeparam>
        public class XActionResultFuncUtil_TPR<P, R>
        {
            /// <summary>
            /// Runs func with input p and an output R, and puts the Error number into C and the
            /// output into M.
            /// </summary>
            public delegate Error InvokeFuncDelegate(P tin, ref R tout);
            public static XActionResult<R> Invoke(IMyLog logger, P p, InvokeFuncDelegate func)
            {
                XActionResult<R> rslt = new XActionResult<R>();

                try
                {
                    R r = default(R);
                    // func must return a non-null Error; a null one throws here and is reported as
                    // Exception.
                    rslt.C = func.Invoke(p, ref r).No;
                    // If func throws, M stays at its default, because this line is never reached.
                    rslt.M = r;
                }
                catch (Exception ex)
                {
                    // logger must be non-null here, or this handler throws in turn.
                    rslt.C = (int)CmnErrCode.Exception;
                    logger.Error(ex);
                }

                return rslt;
            }
        }

        /// <summary>
        /// 有参数，无返回值
        /// </summary>
        /// <typeparam name="P"></typeparam>
        public class XActionResultFuncUtil_TP<P>
        {
            public delegate Error InvokeFuncDelegate(P p);

            /// <summary>
            /// Same pattern without an output: the Error number goes into C, and exceptions become
            /// Exception.
            /// </summary>
            public static XActionResult Invoke(IMyLog logger, P p, InvokeFuncDelegate func)
            {
                XActionResult rslt = new XActionResult();

                try
                {
                    rslt.C = func.Invoke(p).No;
                }
                catch (Exception ex)
                {
                    rslt.C = (int)CmnErrCode.Exception;
                    logger.Error(ex);
                }

                return rslt;
            }
        }

        /// <summary>
        /// 无参数，有返回值
        /// </summary>
        /// <typeparam name="R"></typeparam>
        public class XActionResultFuncUtil_TR<R>
        {
            public delegate Error InvokeFuncDelegate(ref R r);
 
            /// <summary>
            /// Same pattern with an output but no input.
            /// </summary>
            public static XActionResult<R> Invoke(IMyLog logger, InvokeFuncDelegate func)
            {
                XActionResult<R> rslt = new XActionResult<R>();

                try
                {
                    R r = default(R);
                    rslt.C = func.Invoke(ref r).No;
                    rslt.M = r;
                }
                catch (Exception ex)
                {
                    rslt.C = (int)CmnErrCode.Exception;
                    logger.Error(ex);
                }

                return rslt;
            }
        }
    }
}
