/*
 * Turns serialized filter descriptions (FmtFilter, which carries a type name and a JSON payload)
 * into IFilter objects and applies them to lists. A fixed table maps full type names to filter
 * classes, and ConvertToFilter checks the FmtFilter, looks up the name and deserializes the
 * payload with Newtonsoft.Json. The Check methods only test whether that conversion succeeds, and
 * in the generic forms also whether the filter's field resolves on T. The FilterCollection methods
 * convert first, then keep items that pass every filter, any filter, or every and-filter plus some
 * or-filter, stopping once matchCount items are kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ns.lib.common.query.filter;
using Newtonsoft.Json;

namespace ns.lib.common.query
{
    public class QueryUtil
    {
        /// <summary>
        /// Keys are Type.FullName, so FilterName must be the namespace-qualified name, for example
        /// "ns.lib.common.query.filter.IntLineFilter". Only the classes listed here can be produced
        /// by ConvertToFilter, so a new filter class needs an entry here before it can be used.
        /// </summary>
        static private Dictionary<string, Type> NameTypeDic = new Dictionary<string, Type>()
        {
            {typeof(BoolValuesFilter).FullName, typeof(BoolValuesFilter) },
            {typeof(BoolLineFilter).FullName, typeof(BoolLineFilter) },
            {typeof (CharValuesFilter).FullName , typeof(CharValuesFilter)},
            {typeof (CharLineFilter).FullName , typeof(CharLineFilter)},
            {typeof (DecimalValuesFilter).FullName , typeof(DecimalValuesFilter)},
            {typeof (DecimalLineFilter).FullName , typeof(DecimalLineFilter)},
            {typeof (DoubleValuesFilter).FullName , typeof(DoubleValuesFilter)},
            {typeof (DoubleLineFilter).FullName , typeof(DoubleLineFilter)},
            {typeof (FloatValuesFilter).FullName , typeof(FloatValuesFilter)},
            {typeof (FloatLineFilter).FullName , typeof(FloatLineFilter)},
            {typeof (IntValuesFilter).FullName , typeof(IntValuesFilter)},
            {typeof (IntLineFilter).FullName , typeof(IntLineFilter)},
            {typeof (LongValuesFilter).FullName , typeof(LongValuesFilter)},
            {typeof (LongLineFilter).FullName , typeof(LongLineFilter)},
            {typeof (SbyteValuesFilter).FullName , typeof(SbyteValuesFilter)},
            {typeof (SbyteLineFilter).FullName , typeof(SbyteLineFilter)},
            {typeof (ShortValuesFilter).FullName , typeof(ShortValuesFilter)},
            {typeof (ShortLineFilter).FullName , typeof(ShortLineFilter)},
            {typeof (StrValuesFilter).FullName , typeof(StrValuesFilter)},
            {typeof (StrLineFilter).FullName , typeof(StrLineFilter)},
            {typeof (StrFuzzyFilter).FullName , typeof(StrFuzzyFilter)},
            {typeof (UIntValuesFilter).FullName , typeof(UIntValuesFilter)},
            {typeof (UIntLineFilter).FullName , typeof(UIntLineFilter)},
            {typeof (ULongValuesFilter).FullName , typeof(ULongValuesFilter)},
            {typeof (ULongLineFilter).FullName , typeof(ULongLineFilter)},
            {typeof (UShortValuesFilter).FullName , typeof(UShortValuesFilter)},
            {typeof (UShortLineFilter).FullName , typeof(UShortLineFilter)},
        };

        /// <summary>
        /// Builds a new list on each call, so a caller can change it without touching the table.
        /// </summary>
        public static List<string> GetSupportFilterTypes() {
            return NameTypeDic.Keys.ToList();
        }

        static public IFilter? ConvertToFilter(FmtFilter fmtFlt)
        {
            // Rejected descriptions return null before the name lookup and before any JSON
            // parsing.
            if (!FmtFilter.IsLegal(fmtFlt)) {
                return null;
            }
            if (!NameTypeDic.ContainsKey(fmtFlt.FilterName)){
                return null;
            }

            var targetType = NameTypeDic[fmtFlt.FilterName];
            // The type comes from the table, so the payload's properties fill that class's Field
            // and Matcher; a JSON literal null deserializes to null, which the cast passes
            // through.
            return JsonConvert.DeserializeObject(fmtFlt.FormatValue, targetType) as IFilter;
        }


        /// <summary>
        /// Yields one entry per input in the same order, with null for each description that fails
        /// to convert. The count therefore equals the input count: it is zero only for an empty
        /// input, and a list of invalid descriptions becomes a non-empty list of nulls, which the
        /// matching methods below handle.
        /// </summary>
        static public List<IFilter> ConvertToFilters(List<FmtFilter> fmtFltList) {
            return fmtFltList.Select(f=> {
                return ConvertToFilter(f);
            }).ToList();
        }

        static public bool CheckFmtFilter(FmtFilter fmtFlt) {
            return ConvertToFilter(fmtFlt) != null;
        }

        static public bool CheckFmtFilters(List<FmtFilter> fmtFlts) {
            // All-pass test: Take(1) stops at the first description that fails, and an empty list
            // gives true.
            return !fmtFlts.Where(ff => !CheckFmtFilter(ff)).Take(1).Any();
        }

        /// <summary>
        /// Passes only when the description converts and the filter's Field is found on T through
        /// CanFilter.
        /// </summary>
        static public bool CheckFmtFilter<T>(FmtFilter fmtFlt) where T: class
        {
            var flt = ConvertToFilter(fmtFlt);
            if (flt == null)
            {
                return false;
            }

            return flt.CanFilter<T>();
        }

        static public bool CheckFmtFilters<T>(List<FmtFilter> fmtFlts) where T : class
        {
            return !fmtFlts.Where(ff => !CheckFmtFilter<T>(ff)).Take(1).Any();
           
        }

        /// <summary>
        /// Every filter must accept the bare value; an empty list accepts anything.
        /// </summary>
        static public bool MatchValuesWithFilters(object va, List<IFilter> fltList) {
            return !fltList.Where(f => !f.MatchValue(va)).Any();
        }

        static public bool MatchObjWithFilters(object obj, List<IFilter> fltList)
        {
            // A null entry counts as a failure, so a list holding any unconvertible description
            // rejects every object; an empty list accepts every object.
            return !fltList.Where(f => f == null || !f.MatchObj(obj)).Take(1).Any();
        }


        /// <summary>
        /// With no filters, the result is orgList itself when it holds at most matchCount items,
        /// otherwise a new list of the first matchCount items. With filters, the result is a lazy
        /// sequence that filters again on each enumeration.
        /// </summary>
        static public IEnumerable<T> FilterCollection<T>(List<T> orgList, List<IFilter> fltList, int matchCount) where T : class
        {
            if (fltList.Count == 0) {
                if (orgList.Count > matchCount) {
                    return orgList.Take(matchCount).ToList();
                }
                return orgList;
            }

            return orgList.Where(t => {
                return MatchObjWithFilters(t, fltList);
            }).Take(matchCount);
        }

        /// <summary>
        /// Because conversion keeps nulls, the no-filter shortcut applies only when fltList is
        /// empty. For example, fltList [bad] gives fList [null], so no object passes.
        /// </summary>
        static public IEnumerable<T> FilterCollection<T>(List<T> orgList, List<FmtFilter> fltList, int matchCount) where T : class
        {
            var fList = ConvertToFilters(fltList);
            if (fList.Count == 0) {
                if (orgList.Count > matchCount) {
                    return orgList.Take(matchCount).ToList();
                }
                return orgList;
            }

            return orgList.Where(t => {
                return MatchObjWithFilters(t, fList);
            }).Take(matchCount);
        }

        /// <summary>
        /// Lazy: each enumeration runs flt.MatchObj again on the items of orgList at that time.
        /// </summary>
        static public IEnumerable<T> FilterCollection<T>(List<T> orgList, IFilter flt, int matchCount) where T: class
        {
            return orgList.Where(t => {
                return flt.MatchObj(t);
            }).Take(matchCount);
        }

        static public IEnumerable<T> FilterCollection<T>(List<T> orgList, FmtFilter flt, int matchCount) where T : class
        {
            // When conversion fails, f is null and the predicate rejects every item, so the
            // sequence is empty.
            var f = ConvertToFilter(flt);
            return orgList.Where(t => {
                return f != null && f.MatchObj(t);
            }).Take(matchCount);
        }

        /// <summary>
        /// Any-pass: an item is kept once one filter matches it, and null entries never match. For
        /// example, filters [null, A] keep exactly the items that A matches.
        /// </summary>
        static public IEnumerable<T> FilterCollectionMatchAnyFilter<T>(List<T> orgList, List<FmtFilter> fmtFlts, int matchCount) where T : class
        {
            var flts = ConvertToFilters(fmtFlts);
            if (flts.Count == 0) {
                if (orgList.Count > matchCount) {
                    return orgList.Take(matchCount).ToList();
                }
                return orgList;
            }

            return orgList.Where(t => {
                return flts.Where(f => f != null && f.MatchObj(t)).Take(1).Any();
            }).Take(matchCount);
        }

        /// <summary>
        /// Eager all-pass version: a matchCount of zero returns an empty list before any
        /// conversion, and the loop stops as soon as matchCount items are kept.
        /// </summary>
        static public List<T> FilterCollectionMatchFilters<T>(List<T> orgList, List<FmtFilter> fmtFlts, int matchCount) where T : class
        {
            var filterResults = new List<T>();
            if (matchCount == 0) {
                return filterResults;
            }

            var flts = ConvertToFilters(fmtFlts);
            if (flts.Count == 0) {
                if (orgList.Count > matchCount) {
                    return orgList.Take(matchCount).ToList();
                }
                return orgList;
            }
            
            foreach (T t in orgList)
            {
                // The item is added only if no entry is null and no filter rejects it.
                if (!flts.Where(f => f == null || !f.MatchObj(t)).Take(1).Any()) { 
                    filterResults.Add(t);
                    if (filterResults.Count >= matchCount) {
                        break;
                    }
                }
            }
            
            return filterResults;
        }

        /// <summary>
        /// Both lists are converted up front, and the unfiltered shortcut applies only when both
        /// results are empty.
        /// </summary>
        static public List<T> FilterCollectionWithAndOrFilters<T>(List<T> orgList, List<FmtFilter> andfmtFlts, List<FmtFilter> orFmtFlts, int matchCount) where T : class
        {
            var filterResults = new List<T>();
            if (matchCount == 0) {
                return filterResults;
            }

            var andFlts = ConvertToFilters(andfmtFlts);
            var orFlts = ConvertToFilters(orFmtFlts);
            if (andFlts.Count == 0 && orFlts.Count== 0) {
                if (orgList.Count > matchCount) {
                    return orgList.Take(matchCount).ToList();
                }
                return orgList;
            }

            foreach (T t in orgList)
            {
                // The and-part rejects null entries while the or-part only skips them; && means
                // the or-filters run only for items that pass every and-filter.
                if (!andFlts.Where(af => af == null || !af.MatchObj(t)).Take(1).Any()
                    &&
                    orFlts.Where(of => of != null && of.MatchObj(t)).Take(1).Any()
                ) {
                    filterResults.Add(t);
                    if (filterResults.Count >= matchCount) {
                        break;
                    }
                }
            }

            return filterResults;
        }


    }
}
