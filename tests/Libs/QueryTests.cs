/*
 * Exercises QueryUtil over three records, only the second of which has a Parent. Each FmtFilter
 * wraps a property path and a matcher, and the collection helpers apply a list of them and stop at
 * the given count.
 */
using System.Collections.Generic;
using System.Linq;
using ns.lib.common.query;
using ns.lib.common.query.filter;
using ns.lib.common.query.matcher;
using Xunit;

namespace elsalin.Tests.Libs
{
    public class QueryTests
    {
        public class Rec
        {
            public int Age { get; set; }
            public string Name { get; set; }
            public Rec Parent { get; set; }
        }

        static readonly List<Rec> Recs = new List<Rec>
        {
            new Rec { Age = 3, Name = "a" },
            new Rec { Age = 5, Name = "b", Parent = new Rec { Age = 40, Name = "p" } },
            new Rec { Age = 9, Name = "c" },
        };

        [Fact]
        public void FmtFilterIsRebuiltByNameAndFilters()
        {
            var above4 = new FmtFilter(new IntLineFilter("Age", new LineMatcher_T<int>(4, false, true)));
            // The Age 4 filter drops a (3) and keeps b (5) and c (9); with a cap of 1 only the
            // first match, b, comes back.
            Assert.Equal(new[] { "b", "c" }, QueryUtil.FilterCollection(Recs, new List<FmtFilter> { above4 }, 10).Select(r => r.Name));
            Assert.Equal(new[] { "b" }, QueryUtil.FilterCollection(Recs, new List<FmtFilter> { above4 }, 1).Select(r => r.Name));

            // A dotted path reads nested properties; a null step fails the record.
            var parentOld = new FmtFilter(new IntLineFilter("Parent.Age", new LineMatcher_T<int>(40, true, true)));
            // Only b has a parent, aged 40, which these flags accept; a and c stop at their null
            // Parent.
            Assert.Equal(new[] { "b" }, QueryUtil.FilterCollectionMatchFilters(Recs, new List<FmtFilter> { parentOld }, 10).Select(r => r.Name));

            Assert.Null(QueryUtil.ConvertToFilter(new FmtFilter("no.such.Filter", "{}")));
            Assert.True(QueryUtil.CheckFmtFilter<Rec>(above4));
            // Rec has no Height property, so this filter fails the check against Rec while the Age
            // filter passes.
            Assert.False(QueryUtil.CheckFmtFilter<Rec>(new FmtFilter(new IntLineFilter("Height", new LineMatcher_T<int>(4, false, true)))));
        }

        [Fact]
        public void AndOrFiltersNeedAllAndsAndOneOr()
        {
            var above4 = new FmtFilter(new IntLineFilter("Age", new LineMatcher_T<int>(4, false, true)));
            var below6 = new FmtFilter(new IntLineFilter("Age", new LineMatcher_T<int>(6, false, false)));
            var nameC = new FmtFilter(new StrValuesFilter("Name", new ValuesMatcher_T<string>(new List<string> { "c" })));
            // Age above 4 and either below 6 or named c: a fails at 3, b passes with 5 and c
            // passes on its name.
            var rslt = QueryUtil.FilterCollectionWithAndOrFilters(Recs, new List<FmtFilter> { above4 }, new List<FmtFilter> { below6, nameC }, 10);
            Assert.Equal(new[] { "b", "c" }, rslt.Select(r => r.Name));
            // Either filter is enough here: a and b are below 6 and c matches by name, so all
            // three come back.
            var any = QueryUtil.FilterCollectionMatchAnyFilter(Recs, new List<FmtFilter> { below6, nameC }, 10);
            Assert.Equal(new[] { "a", "b", "c" }, any.Select(r => r.Name));
        }
    }
}
