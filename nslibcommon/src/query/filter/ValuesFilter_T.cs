/*
 * Tests an object by following a dot-separated property path with reflection and checking whether
 * the value it reaches equals one of a list held in a ValuesMatcher_T. It is the base of the typed
 * values filters, and its parameterless constructor and public setters let Newtonsoft.Json fill it
 * from a FmtFilter payload.
 */
using System;
using ns.lib.common.query.matcher;
using System.Reflection;

namespace ns.lib.common.query.filter
{
    public class ValuesFilter_T<T> : IFilter where T : IComparable<T>
    {
        public string? Field { get; set; }

        public ValuesMatcher_T<T>? Matcher { get; set; }

        public ValuesFilter_T()
        {
        }

        public ValuesFilter_T(string field, ValuesMatcher_T<T> matcher)
        {
            Field = field;
            Matcher = matcher;
        }

        /// <summary>
        /// A null filter is invalid; otherwise validity needs a non-empty Field and a matcher whose
        /// Values list exists, even if that list is empty.
        /// </summary>
        public static bool CheckValid(ValuesFilter_T<T> filter)
        {
            if (filter == null)
            {
                return false;
            }

            return filter.IsLegal();
        }

        virtual protected bool IsLegal()
        {
            if (Matcher == null)
            {
                return false;
            }

            return !string.IsNullOrEmpty(Field) && Matcher.IsLegal();
        }

        public virtual bool MatchValue(object obj)
        {
            // The type test is exact on the boxed value, so a short property never matches an
            // IntValuesFilter.
            return obj is T && Matcher.IsMatch((T)obj);
        }

        public bool MatchObj(object obj)
        {

            if (obj == null)
            {
                return false;
            }

            // Each segment is looked up on the runtime type of the current object; for example,
            // "Address.City" reads obj.Address and then its City, and a missing property or a null
            // at any step gives false.
            var parentNodeNames = Field.Split('.');

            object targetObj = obj;

            for (int i = 0; i < parentNodeNames.Length; i++) {
                var p = targetObj.GetType().GetProperty(parentNodeNames[i]);
                if (null == p)
                    return false;

                targetObj = p.GetValue(targetObj);
                if (targetObj == null) {
                    return false;
                }
            }


            return MatchValue(targetObj);
        }

        public bool CanFilter<TObj>() where TObj : class
        {
            return AssemblyUtil.GetProperty<TObj>(Field) != null;
        }
    }
}
