/*
 * Lists the accepted verify-code operation strings and tests a value against them by exact,
 * case-sensitive equality.
 */
using System.Collections.Generic;
using System.Linq;

namespace ns.tellania.xregist
{
    public class XRegistVerifyCodeOperation
    {
        /// <summary>
        /// The list is declared above the constants, but const values are fixed at compile time, so
        /// it still holds both strings.
        /// </summary>
        public static List<string> Operations = new List<string>(){
            NoRegist
            ,SetPasswordByNo
        };

        public const string NoRegist = "no regist";
        public const string SetPasswordByNo = "set password by no";

        public static bool IsLegal(string? operation)
        {
            if (string.IsNullOrEmpty(operation))
                return false;

            var query = from o in Operations
                        where o == operation
                        select o;
            // Null or empty input returns false before the query; otherwise the result is true
            // only when some entry equals the operation.
            return query.Take(1).Any();
        }//end of method
    }//end of class
}//end of namespace
