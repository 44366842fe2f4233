using System.Collections.Generic;

namespace garsator.app.elsalin.Data.Dev
{
    /// <summary>
    /// Set of allowed values with a default value.
    /// </summary>
    public class VaCollect_T<T>
    {
        protected List<T> col;
        public T Default { get; set; }

        public VaCollect_T(List<T> col, T dft)
        {
            this.col = col ?? new List<T>();
            Default = dft;
        }

        public bool IsContain(T va)
        {
            return col.Contains(va);
        }
    }
}
