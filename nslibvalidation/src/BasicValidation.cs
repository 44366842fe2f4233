/*
 * Tests whether a string holds only ASCII digits 0-9; an empty string passes.
 */
using System.Text.RegularExpressions;

namespace ns.lib.validation
{
    public class BasicValidation
    {
        public static bool IsNumber(string input)
        {
            var regex = new Regex(@"^[0-9]*$");
            return regex.IsMatch(input);
        }
    }
}
