/*
 * Keeps the list of accepted third-party SMS platform codes and checks a given code against it by
 * exact, case-sensitive match.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ns.tellania.thirdsms
{
    public class ThirdSmsPlatform
    {
        public const string AliyunSmsCode = "aliyun_sms";
        public const string TecentSmsCode = "tencent_cloud_sms";

        private static readonly List<string> _thirdSmsPlatformList = new List<string> { AliyunSmsCode, TecentSmsCode };
        public static bool IsThirdSmsPlatformCodeLegal(string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                return false;
            }

            // The comparison is ordinal, so a code that differs only in case is rejected.
            return _thirdSmsPlatformList.Where(c => c.Equals(code, StringComparison.Ordinal)).Take(1).Any();
        }
    }
}
