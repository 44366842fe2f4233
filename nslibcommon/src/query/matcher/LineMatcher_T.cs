/*
 * Matches values on one side of the bound Line: with Asc set, values above it, and otherwise
 * values below it, with the bound itself included only when IncludeLine is set. The flags are
 * bytes where nonzero means on.
 */
using System;

namespace ns.lib.common.query.matcher
{
    public class LineMatcher_T<T> : IMatcher_T<T> where T:IComparable<T>
    {
        public T Line { get; set; }
        public Byte IncludeLine { get; set; }
        public Byte Asc { get; set; }

        public LineMatcher_T()
        {
        }

        public LineMatcher_T(T line, bool includeLine, bool asc) {
            Line = line;
            IncludeLine = (Byte)(includeLine ? 1 : 0);
            Asc = (Byte)(asc ? 1 : 0);
        }

        public bool IsLegal()
        {
            // For non-nullable value types this is always true, so only reference types such as
            // string can be illegal here.
            return Line != null;
        }

        public bool IsMatch(T t)
        {
            if (t == null) {
                return false;
            }

            if (Asc>0) {
                return IncludeLine > 0 ? t.CompareTo(Line) >= 0 : t.CompareTo(Line) > 0;
            }

            return IncludeLine > 0 ? t.CompareTo(Line) <= 0 : t.CompareTo(Line) < 0;
        }
    }
}
