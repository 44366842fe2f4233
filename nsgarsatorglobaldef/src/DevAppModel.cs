/*
 * Lists the known numeric device application model codes and answers whether a given code is one
 * of them through a key lookup in a shared static dictionary.
 */
using System;
using System.Collections.Generic;

namespace ns.garsator.global.def
{
    public class DevAppModel
    {
        public const UInt16 S1100 = 1;
        public const UInt16 B1100 = 2;
        public const UInt16 ST2200 = 3;
        public const UInt16 BT2200 = 4;

        public const UInt16 S2200 = 5;
        public const UInt16 B2100 = 6;
        public const UInt16 B2200 = 7;
        public const UInt16 B2210 = 8;

        public const UInt16 B2300C1 = 2001;
        protected static Dictionary<UInt16, string> DevAppModelDic = new Dictionary<UInt16, string>()
        {
            { S1100, "" },
            { B1100, "" },
            { ST2200, "" },
            { BT2200, "" },
            { S2200, "" },
            { B2100, "" },
            { B2200, "" },
            { B2210, "" },
            { B2300C1, "" }
        };

        /// <summary>
        /// Codes run 1 to 8 then 2001, so 9 returns false while 2001 returns true.
        /// </summary>
        public static bool IsDevAppModelExists(UInt16 model)
        {
            return DevAppModelDic.ContainsKey(model);
        }
    }
}
