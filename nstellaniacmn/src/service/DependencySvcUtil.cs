using ns.tellania.cmn.actionResult;
using ns.tellania.cmn.error;
using ns.lib.common;
using System;
using System.Reflection;

namespace ns.tellania.cmn.service
{
    /// <summary>
    /// Calls a service method by reflection and always returns an R; failures come back as error
    /// codes instead of exceptions.
    /// </summary>
    public class DependencySvcUtil
    {
        public R InvokeSvcMethod<R>(object s, Type type, string methodName, Type[] paramsTypes, object[] pas)
            where R : XActionResult, new()
        {
            try
            {
                // Looks up a public method on type by name and exact parameter types; s is the
                // instance to call it on.
                MethodInfo mi = type.GetMethod(methodName, paramsTypes);

                if (null != mi)
                {
                    // A method that returns null, or a result that is not an R, is reported as
                    // SvcInvokeRsltConvertNull.
                    var rslt = mi.Invoke(s, pas) as R;
                    if (rslt == null)
                    {
                        rslt = new R();
                        rslt.C = (int)CmnErrCode.SvcInvokeRsltConvertNull;
                    }
                    return rslt;
                }
                else
                {
                    var rslt = new R();
                    rslt.C = (int)CmnErrCode.SvcNotSuppurtMethod;
                    // Reports the runtime type of s, which may differ from type.
                    rslt.D = string.Format("{0}.{1}", s.GetType(), methodName);
                    return rslt;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the lookup or the call, including ones thrown inside the target
                // method, end up here with their full text in D.
                var rslt = new R();
                rslt.C = (int)CmnErrCode.Exception;
                rslt.D = ex.ToString();
                return rslt;
            }
        }
    }
}
