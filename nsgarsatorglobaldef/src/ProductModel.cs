/*
 * Checks whether a string names one of the known product models via a key lookup in a static
 * dictionary.
 */
using System;
using System.Collections.Generic;

namespace ns.garsator.global.def
{
    public class ProductModel
    {
        public const string S1100_STD_F1 = "S1100-STD-F1";
        public const string B1100_STD_F1 = "B1100-STD-F1";
        public const string B2100_STD_F1 = "B2100-STD-F1";
        protected static Dictionary<string, string> ProductModelDic = new Dictionary<string, string>()
        {
            { S1100_STD_F1, "" },
            { B1100_STD_F1, "" },
            { B2100_STD_F1, "" }
        };

        public static bool IsProductModelExists(string prdModel)
        {
            // Null or empty input returns false before the lookup, since a null key would make
            // ContainsKey throw.
            if (String.IsNullOrEmpty(prdModel)) { return false; }
            return ProductModelDic.ContainsKey(prdModel);
        }
    }
}
