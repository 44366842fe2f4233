/*
 * Lists the allowed record actions and tests a string against them, ignoring case.
 */
using ns.tellania.cmn;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ns.tellania.xdevdata.fid
{
    public class XDevFIdRecordAction
    {
        public const string Bind = "bind";

        public const string Added = "added";

        protected static List<string> recordActionList = new List<string>() {Bind, Added};

        public static bool IsLegal(string action)
        {
            // Null is compared as an empty string, which matches neither action; "BIND" passes.
            return recordActionList.Where(act => act.Equals(action ?? "", StringComparison.OrdinalIgnoreCase)).Take(1).Any();
        }
    }
}
