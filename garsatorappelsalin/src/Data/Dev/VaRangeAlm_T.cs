using System;

namespace garsator.app.elsalin.Data.Dev
{
    /// <summary>
    /// Inclusive value range with a default value and low/high alarm marks.
    /// </summary>
    public class VaRangeAlm_T<T> where T : IComparable<T>
    {
        public T Min { get; set; }
        public T Max { get; set; }
        public T Default { get; set; }
        public T LowAlm { get; set; }
        public T HighAlm { get; set; }

        public VaRangeAlm_T() { }

        /// <summary>
        /// True when Min &lt;= va &lt;= Max.
        /// </summary>
        public bool IsLegal(T va)
        {
            return va.CompareTo(Min) >= 0 && va.CompareTo(Max) <= 0;
        }
    }
}
