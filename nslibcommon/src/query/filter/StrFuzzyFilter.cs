/*
 * Follows a dot-separated property path on an object with reflection, the same way the typed
 * filters do, and hands the string it reaches to a StrFuzzyMatch. It carries no type parameter, so
 * it is registered by its own name and deserialized directly from a FmtFilter payload.
 */
using System;
using ns.lib.common.query.matcher;
using System.Reflection;

namespace ns.lib.common.query.filter
{
    public class StrFuzzyFilter : IFilter
    {
        public String Field { get; set; }
        
        public StrFuzzyMatch Matcher { get; set; }
        
        public StrFuzzyFilter()
        {
        }

        public StrFuzzyFilter(string field, StrFuzzyMatch matcher)
        {
            Field = field;
            Matcher = matcher;
        }

        static public bool CheckValid(StrFuzzyFilter filter) {
            if (filter == null ) { 
                return false;
            }

            return filter.IsLegal();
        }

        /// <summary>
        /// Valid only with a non-empty Field and a matcher whose Part is set.
        /// </summary>
        virtual protected bool IsLegal()
        {
            if (Matcher == null) {
                return false;
            }

            return !string.IsNullOrEmpty(Field) && Matcher.IsLegal();
        }

        public bool MatchObj(object obj)
        {

            if (obj == null)
            {
                return false;
            }

            // For example, "Profile.Name" reads obj.Profile and then its Name; an unknown property
            // or a null on the way returns false before the matcher runs.
            var parentNodeNames = Field.Split('.');

            object targetObj = obj;

            for (int i = 0; i < parentNodeNames.Length; i++)
            {
                var p = targetObj.GetType().GetProperty(parentNodeNames[i]);
                if (null == p)
                    return false;

                targetObj = p.GetValue(targetObj);
                if (targetObj == null)
                {
                    return false;
                }
            }

            return MatchValue(targetObj);

        }

        public bool MatchValue(object obj)
        {
            // A final value that is not a string, such as an int, gives false rather than being
            // converted to text.
            return obj is string && Matcher.IsMatch(obj as string);
        }

        public bool CanFilter<TObj>() where TObj : class
        {
            return AssemblyUtil.GetProperty<TObj>(Field) != null;
        }

    }
}
