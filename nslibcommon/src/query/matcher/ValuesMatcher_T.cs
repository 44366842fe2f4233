/*
 * Matches a value when it compares equal, by CompareTo giving zero, to any entry in Values; an
 * empty list matches nothing, and a null value matches only a null entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ns.lib.common.query.matcher
{
    public class ValuesMatcher_T<T> : IMatcher_T<T> where T:IComparable<T>
    {
        public List<T>? Values { get; set; }

        public ValuesMatcher_T()
        {
        }

        public ValuesMatcher_T(T t)
        {
            Values = new List<T>() { t };
        }

        public ValuesMatcher_T(List<T> values)
        {
            Values = values;
        }

        public bool IsLegal()
        {
            return Values != null;
        }

        public bool IsMatch(T t)
        {
            // Take(1) stops the scan at the first equal entry, so a list with duplicates costs no
            // more than one hit.
            return (Values.Where(v =>
            {
                //need consider object can be null.
                if (t == null) {
                    return v == null;
                }

                //t!= null
                return t.CompareTo(v) == 0;

            }).Take(1).Count()>0);
        }
    }
}
