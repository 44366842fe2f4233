// Stands in for the cloud service: result helpers shared by the services.
using System;
using Newtonsoft.Json;
using ns.lib.common;
using ns.tellania.cmn.actionResult;

namespace elsalin.Server
{
    public class SvcBase
    {
        protected static XActionResult Ok()
        {
            return new XActionResult();
        }

        protected static XActionResult<T> Ok<T>(T m)
        {
            return new XActionResult<T>(0, "", m);
        }

        protected static XActionResult Fail(int no)
        {
            return new XActionResult(no);
        }

        /// <summary>
        /// The object of the JSON the function gives, or null when either fails.
        /// </summary>
        public static T Parse<T>(Func<string> json) where T : class
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json());
            }
            catch (Exception)
            {
                return null;
            }
        }

        protected static long Now()
        {
            return TimeHelper.GetNowTimeStampInMs();
        }
    }
}
