/*
 * Assigns numeric codes to device app models and checks whether a code belongs to a known, named
 * model.
 */
using System.Collections.Generic;

namespace ns.garsator.@global.def
{
    public class XDevAppModelDef
    {
        /// <summary>
        /// Reserved3 to Reserved5 are left out, so IsDevAppModelExists returns false for codes 3 to
        /// 5, for 0 and for anything above 11; a repeated key would make static initialization
        /// throw.
        /// </summary>
        protected static Dictionary<ushort, string> DevAppModelDic = new Dictionary<ushort, string>()
        {
            {S1100, "S1100"},
            {B1100, "B1100"},
            {B2100, "B2100"},
            {B2110, "B2110"},
            {B2220, "B2220"},
            {B3100, "B3100"},
            {B3200, "B3200"},
            {S3661, "S3661"},
        };

        public static bool IsDevAppModelExists(ushort model)
        {
            return DevAppModelDic.ContainsKey(model);
        }

        public const ushort S1100 = 1;

public const ushort B1100 = 2;

public const ushort Reserved3 = 3;

public const ushort Reserved4 = 4;

public const ushort Reserved5 = 5;

public const ushort B2100 = 6;

public const ushort B2110 = 7;

public const ushort B2220 = 8;

public const ushort B3200 = 9;

public const ushort B3100 = 10;

public const ushort S3661 = 11;
    }
}
