/*
 * Combines filters of the same input type. In all-mode every filter must match, and in any-mode
 * one match is enough.
 */
namespace garsator.xdev.bt.Filter.Basic
{
    using ns.lib.common;
    using System.Collections.Generic;
    using System.Linq;

    public class XDevBtLeComposeFilter_T<T> : IXDevBtLeFilter_T<T>
    {
        protected IMyLog Logger;
        protected IList<IXDevBtLeFilter_T<T>> Filters;
        protected bool MatchAll;

        public XDevBtLeComposeFilter_T(IMyLog logger, List<IXDevBtLeFilter_T<T>> filters, bool matchAll)
        {
            this.Logger = logger;
            // A null list is replaced by an empty one, so subclasses can pass null and then Add
            // their own filters.
            this.Filters = filters ?? (new List<IXDevBtLeFilter_T<T>>());
            this.MatchAll = matchAll;
        }

        public bool IsMatch(T t)
        {
            if (MatchAll)
            {
                // All-mode runs every filter, with no early stop, and compares the match count. An
                // empty list gives true here and false in any-mode.
                return Filters.Where(f => f.IsMatch(t)).ToList().Count == Filters.Count;
            }

            return Filters.Where(f => f.IsMatch(t)).Take(1).Any();
        }
    }
}
