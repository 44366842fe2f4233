/*
 * Tests an object by following a dot-separated property path with reflection and comparing the
 * value it reaches against a one-sided threshold held in a LineMatcher_T. It is the base of the
 * typed line filters, and its parameterless constructor and public setters let Newtonsoft.Json
 * fill it from a FmtFilter payload.
 */
using System;
using ns.lib.common.query.matcher;
using System.Reflection;

namespace ns.lib.common.query.filter
{
    public class LineFilter_T<T> : IFilter where T:IComparable<T>
    {
        public String? Field { get; set; }

        public LineMatcher_T<T>? Matcher { get; set; }

        public LineFilter_T()
        {
        }

        public LineFilter_T(string field, LineMatcher_T<T> matcher)
        {
            Field = field;
            Matcher = matcher;
        }

        /// <summary>
        /// A null filter is invalid; otherwise validity needs a non-empty Field and a matcher whose
        /// IsLegal passes.
        /// </summary>
        static public bool CheckValid(LineFilter_T<T> filter)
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
            // The type test is exact on the boxed value, so an int property never matches a
            // LongLineFilter.
            return obj is T && Matcher.IsMatch((T)obj);
        }

        public bool MatchObj(object obj)
        {

            if (obj == null)
            {
                return false;
            }

            // For example, Field "Owner.Age" reads obj.Owner and then its Age; a missing property
            // or a null at any step gives false.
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

        public bool CanFilter<TObj>() where TObj:class
        {
            return AssemblyUtil.GetProperty<TObj>(Field) != null;
        }
    }
}
