/*
 * Xunit tests that pin down how the search model behaves. They cover the case-insensitive value
 * sets, field maps and modifiers inside filter criteria groups, and how search criteria bind those
 * groups to content and security binders. They also check how a search container hands its shared
 * processing info and query modifications to each context, and which host, paging and traversal
 * state a copy keeps or resets. Wire.RoundTrip checks that each object keeps its state after a
 * round trip.
 */
using System;
using System.Collections.Generic;
using Pelvevel.InfoRetrieval;
using Pelvevel.InfoRetrieval.Search;
using Xunit;
using ValueType = Pelvevel.InfoRetrieval.ValueType;

namespace Pelvevel.InfoRetrieval.Tests
{
    public class FilterCriteriaGroupTests
    {
        [Fact]
        public void GroupHoldsValuesPerFieldAndNestedGroups()
        {
            // Two names that differ only in case, and a field name looked up in another case, show
            // that both the values and the field keys compare case-insensitively: the set keeps
            // one value, and "filename" finds the "FileName" entry.
            IRFilterCriteriaGroup group = new IRFilterCriteriaGroup("Files");
            ValueOperatorSet names = new ValueOperatorSet();
            names.AddValue("Report.doc");
            names.AddValue("REPORT.DOC");
            group.AddFieldValues("FileName", names);

            Assert.Single(group.FieldValueMap["filename"].Values);
            // A second aux group with the same name and ID is refused, so AddAuxCriteria reports
            // false and the group keeps one aux entry.
            Assert.True(group.AddAuxCriteria(new IRFilterCriteriaGroup("Aux", "a1")));
            Assert.False(group.AddAuxCriteria(new IRFilterCriteriaGroup("Aux", "a1")));

            // The copy shares the original's ID, grouping name and the same ValueOperatorSet
            // object, yet has its own aux list: adding "Aux2" to the copy gives it two entries and
            // leaves the original with one.
            IRFilterCriteriaGroup copy = new IRFilterCriteriaGroup(group);
            copy.AddAuxCriteria(new IRFilterCriteriaGroup("Aux2"));

            Assert.Equal(group.ID, copy.ID);
            Assert.Equal("Files", copy.GroupingName);
            Assert.Same(names, copy.FieldValueMap["FILENAME"]);
            Assert.Single(group.AuxCriteria);
            Assert.Equal(2, copy.AuxCriteria.Count);
        }

        [Fact]
        public void AddValuesKeepsTheValuesAlreadyThere()
        {
            ValueOperatorSet values = new ValueOperatorSet();
            values.AddValue("a");

            // "A" is dropped as a case-insensitive duplicate of "a", and a null list adds nothing,
            // so the set ends as a then b, in insertion order.
            values.AddValues(new List<string> { "A", "b" });
            values.AddValues(null);

            Assert.Equal(new[] { "a", "b" }, values.Values);
        }

        [Fact]
        public void EmptyFieldOrValueSetIsNotStored()
        {
            IRFilterCriteriaGroup group = new IRFilterCriteriaGroup("Files", "g1");
            ValueOperatorSet kept = new ValueOperatorSet();
            kept.AddValue("a");
            group.AddFieldValues("FileName", kept);

            // An empty value set, an empty field name and an empty value list are each ignored
            // rather than stored, and they don't overwrite the set already held under "FileName".
            group.AddFieldValues("FileName", new ValueOperatorSet());
            group.AddFieldValues("", kept);
            group.AddFieldValues("Owner", new List<string>(), new ValueType(), IRBooleanOperator.FTOr);

            Assert.Single(group.FieldValueMap);
            Assert.Same(kept, group.FieldValueMap["FileName"]);
        }

        [Fact]
        public void GroupNeedsNameAndID()
        {
            // Assert.Throws matches the exact type, so the constructors must throw
            // System.Exception itself for an empty name or a null ID, not a subclass.
            Assert.Throws<Exception>(() => new IRFilterCriteriaGroup(""));
            Assert.Throws<Exception>(() => new IRFilterCriteriaGroup("Files", null));
        }

        [Fact]
        public void InsertModifierKeepsOneModifierPerField()
        {
            ValueType type = new ValueType { ValTyp = ValueDataType.datetime };
            // The second insert names the same field in another case and replaces the first
            // modifier instead of adding one. The "Slice" insert with an empty value adds nothing,
            // so exactly one modifier is left, with Val "atRange". The copy constructor carries it
            // over.
            type.InsertModifier("Date", "atTime", ValueDataType.datetime);
            type.InsertModifier("DATE", "atRange", ValueDataType.datetime);
            type.InsertModifier("Slice", "", ValueDataType.integral);

            Modifier only = Assert.Single(type.Modifiers);
            Assert.Equal("atRange", only.Val);
            Assert.Single(new ValueType(type).Modifiers);

            // After the round trip the modifier's field reads "DATE", so the replacing insert also
            // replaced the stored field name, not only the value.
            ValueType wired = Wire.RoundTrip(type);
            Assert.Equal(ValueDataType.datetime, wired.ValTyp);
            Modifier wiredModifier = Assert.Single(wired.Modifiers);
            Assert.Equal("DATE", wiredModifier.Field);
            Assert.Equal("atRange", wiredModifier.Val);
            Assert.Equal(ValueDataType.datetime, wiredModifier.ValTyp);
        }
    }

    public class SearchCriteriaTests
    {
        private static List<IRFilterCriteriaGroup> Groups(params IRFilterCriteriaGroup[] groups)
        {
            return new List<IRFilterCriteriaGroup>(groups);
        }

        [Fact]
        public void CriteriaBindsGroupsToBinders()
        {
            // The surrounding single quotes are stripped from the keyword. The two groups with the
            // same name and ID collapse to one bound group.
            IRSearchCriteria criteria = new IRSearchCriteria();
            criteria.keyword = "'annual report'";
            CriteriaGroupBinder content = new CriteriaGroupBinder("Content");

            Assert.True(criteria.AddContentFilterBinding(content, Groups(new IRFilterCriteriaGroup("Files", "g1"), new IRFilterCriteriaGroup("Files", "g1"))));
            criteria.AddSecurityFilterBinding(new CriteriaGroupBinder("Security"), Groups(new IRFilterCriteriaGroup("Acl", "s1")));

            Assert.Equal("annual report", criteria.keyword);
            Assert.Single(criteria.GetContentCriteriaGroupList(content));
            Assert.True(criteria.CheckContentCriteriaGroupBinder("Content"));
            Assert.False(criteria.CheckSecurityCriteriaGroupBinder("Content"));

            // Binder lookups ignore case ("SECURITY" finds "Security"), and content and security
            // bindings are kept apart. A missing binder returns false with a default pair whose
            // key is null, and asking the security side for a content-only binder gives null
            // rather than an empty list.
            KeyValuePair<CriteriaGroupBinder, HashSet<IRFilterCriteriaGroup>> pair;
            Assert.True(criteria.GetBinderCriteriaPairForSecurity("SECURITY", out pair));
            Assert.Equal("s1", Assert.Single(pair.Value).ID);
            Assert.False(criteria.GetBinderCriteriaPairForContent("Missing", out pair));
            Assert.Null(pair.Key);
            Assert.Null(criteria.GetSecurityCriteriaGroupList(content));
        }

        [Fact]
        public void BindingAnEmptyListReplacesTheEarlierGroups()
        {
            IRSearchCriteria criteria = new IRSearchCriteria();
            CriteriaGroupBinder binder = new CriteriaGroupBinder("Content");
            criteria.AddContentFilterBinding(binder, Groups(new IRFilterCriteriaGroup("Files", "g1")));

            // Binding null to a binder that already has groups replaces them with an empty
            // collection, so the list afterwards is empty, not null and not the old groups.
            criteria.AddContentFilterBinding(binder, null);

            Assert.Empty(criteria.GetContentCriteriaGroupList(binder));
        }

        [Fact]
        public void CopyHasItsOwnBindings()
        {
            IRSearchCriteria criteria = new IRSearchCriteria();
            criteria.Name = "search";
            criteria.AddContentFilterBinding(new CriteriaGroupBinder("Content"), Groups(new IRFilterCriteriaGroup("Files", "g1")));

            // The copy keeps the identifier and name but owns its bindings: a binder added to the
            // copy is not visible on the original.
            IRSearchCriteria copy = new IRSearchCriteria(criteria);
            copy.AddContentFilterBinding(new CriteriaGroupBinder("More"), Groups(new IRFilterCriteriaGroup("Mail", "g2")));

            Assert.Equal(criteria.Identifier, copy.Identifier);
            Assert.Equal("search", copy.Name);
            Assert.True(copy.CheckContentCriteriaGroupBinder("Content"));
            Assert.False(criteria.CheckContentCriteriaGroupBinder("More"));
        }

        [Fact]
        public void BindingsSurviveTheWire()
        {
            IRSearchCriteria criteria = new IRSearchCriteria();
            IRFilterCriteriaGroup files = new IRFilterCriteriaGroup("Files", "g1");
            // The round trip must keep the nested group, its field value list and its aux
            // criteria, so all three are checked on the deserialized side.
            files.AddFieldValues("FileName", new List<string> { "report.doc" }, new ValueType(), IRBooleanOperator.FTOr);
            files.AddAuxCriteria(new IRFilterCriteriaGroup("Aux", "a1"));
            criteria.AddContentFilterBinding(new CriteriaGroupBinder("Content"), Groups(files));

            KeyValuePair<CriteriaGroupBinder, HashSet<IRFilterCriteriaGroup>> pair;
            Assert.True(Wire.RoundTrip(criteria).GetBinderCriteriaPairForContent("Content", out pair));
            IRFilterCriteriaGroup wired = Assert.Single(pair.Value);
            Assert.Equal("report.doc", Assert.Single(wired.FieldValueMap["FileName"].Values));
            Assert.Equal("a1", Assert.Single(wired.AuxCriteria).ID);
        }

        [Fact]
        public void BinderNeedsAGroupName()
        {
            Assert.Throws<Exception>(() => new CriteriaGroupBinder(""));
        }
    }

    public class SearchContainerTests
    {
        [Fact]
        public void ContainerHandsCommonInfoToEachContext()
        {
            // ProcessingInfo is set after the first context was added yet still reaches it, along
            // with the later one. The query modifications keep their ID "q1" in each context,
            // while EngineID takes that context's own Identifier. Setting container.ID sets the
            // criteria's Identifier.
            IRSearchContainer container = new IRSearchContainer();
            container.Criteria = new IRSearchCriteria();
            IRContextInfo first = new IRContextInfo(IRContextInfo.SearchType.keyword);
            container.AddSearchContext(first);
            QueryProcessingInfo info = new QueryProcessingInfo();
            container.ProcessingInfo = info;
            IRContextInfo second = new IRContextInfo();
            container.AddSearchContext(second);
            IRQueryRefinement refinement = new IRQueryRefinement("q1");
            container.QueryModifications = refinement;
            container.ID = "search-1";

            Assert.Same(info, first.ProcessingInfo);
            Assert.Same(info, second.ProcessingInfo);
            Assert.Equal("q1", first.QueryModifications.ID);
            Assert.Equal(first.Identifier, first.QueryModifications.EngineID);
            Assert.Equal(second.Identifier, second.QueryModifications.EngineID);
            Assert.Equal("search-1", container.Criteria.Identifier);
        }

        [Fact]
        public void ContainerSurvivesTheWire()
        {
            IRSearchContainer container = new IRSearchContainer();
            container.AddSearchContext(new IRContextInfo());
            container.QueryModifications = new IRQueryRefinement("q1");

            // DataGroup is passed as an extra type to Wire.RoundTrip alongside the container, and
            // the ID, query modification ID and single context are compared after the trip.
            IRSearchContainer wired = Wire.RoundTrip(container, typeof(DataGroup));

            Assert.Equal(container.ID, wired.ID);
            Assert.Equal("q1", wired.QueryModifications.ID);
            Assert.Single(wired.ContextSet);
        }

        [Fact]
        public void ContextKeepsItsOwnInfoWhenCommonInfoIsOff()
        {
            IRSearchContainer container = new IRSearchContainer();
            // With common processing info switched off, a context keeps the info object it was
            // created with. Adding null is refused with false.
            container.EnableCommonProcessingInfo = false;
            container.ProcessingInfo = new QueryProcessingInfo();
            IRContextInfo context = new IRContextInfo();
            QueryProcessingInfo own = context.ProcessingInfo;

            Assert.True(container.AddSearchContext(context));
            Assert.False(container.AddSearchContext(null));
            Assert.Same(own, context.ProcessingInfo);
        }

        [Fact]
        public void FirstQueryHostIsTheAdministrativeHost()
        {
            IRContextInfo context = new IRContextInfo();
            // Three hosts are offered but the list ends with two: the empty HostInfo is skipped
            // and the URL-only one is kept. The first accepted host, "search1", becomes the
            // administrative host.
            context.AddQueryHost(new HostInfo());
            context.AddQueryHost(new HostInfo { Host = "search1", Port = 8983, PortOffset = 2 });
            context.AddQueryHost(new HostInfo { URL = "http://search2/" });

            Assert.Equal(2, context.HostsList.Count);
            Assert.Equal("search1", context.AdministrativeHost.Host);

            // The copy deep-copies its hosts: its administrative host is its own first list entry,
            // a different object from the original's, with the same host and PortOffset 2.
            IRContextInfo copy = new IRContextInfo(context);
            Assert.Same(copy.HostsList[0], copy.AdministrativeHost);
            Assert.NotSame(context.AdministrativeHost, copy.AdministrativeHost);
            Assert.Equal("search1", copy.AdministrativeHost.Host);
            Assert.Equal(2U, copy.AdministrativeHost.PortOffset);
        }

        [Fact]
        public void CopiesCarryPagingStateToTheNextPage()
        {
            QueryProcessingInfo info = new QueryProcessingInfo { ResultOffset = 100, PageSize = 50, Name = "first" };
            IRParameter parameter = new IRParameter { Param = "p", Value = "v" };
            info.QueryParameters.Add(parameter);
            info.TraversalContext.EstimatedTotalHits = 1234;
            info.TraversalContext.StartOffset = 7;
            info.TraversalContext.LastOffsetRetrieved = 149;

            // The copy keeps ResultOffset and PageSize but drops Name. It has a new parameter list
            // holding the same parameter objects. Its traversal context keeps EstimatedTotalHits
            // and LastOffsetRetrieved while StartOffset goes back to 0. A context built from null
            // starts at 0 hits.
            QueryProcessingInfo next = new QueryProcessingInfo(info);

            Assert.Equal(100UL, next.ResultOffset);
            Assert.Equal(50U, next.PageSize);
            Assert.Null(next.Name);
            Assert.NotSame(info.QueryParameters, next.QueryParameters);
            Assert.Same(parameter, Assert.Single(next.QueryParameters));
            Assert.Equal(1234, next.TraversalContext.EstimatedTotalHits);
            Assert.Equal(149, next.TraversalContext.LastOffsetRetrieved);
            Assert.Equal(0, next.TraversalContext.StartOffset);
            Assert.Equal(0, new QueryResultsContext(null).EstimatedTotalHits);
            Assert.Equal(1234, Wire.RoundTrip(info).TraversalContext.EstimatedTotalHits);
        }
    }

    public class FieldMapTests
    {
        [Fact]
        public void CriteriaGroupMapHoldsTheKnownGroups()
        {
            // Assert.Equal on Keys checks the four group names and their order, not only their
            // presence.
            Dictionary<string, HashSet<string>> groups = CriteriaGroupMapMgr.CriteriaGrouphashSet;

            Assert.Equal(new[] { "SECURITY", "COMMON", "EMAIL", "FILESYSTEM" }, groups.Keys);
            Assert.Contains("EMAIL_SUBJECT", groups["EMAIL"]);
            Assert.Contains("COMMCELLNO", groups["SECURITY"]);
        }

        [Fact]
        public void UpdateDictionaryGathersFieldsPerGroup()
        {
            FilterGroupToFieldsMap map = new FilterGroupToFieldsMap();
            // An empty group name is ignored and Map stays null, so the map is only created by the
            // first valid update.
            map.UpdateDictionary("", "ignored");
            Assert.Null(map.Map);

            // Repeating "FileName" keeps one copy, and a null field for "Mail" creates no entry,
            // so Map ends with the single group "Files" holding FileName then Owner.
            map.UpdateDictionary("Files", "FileName");
            map.UpdateDictionary("Files", "Owner");
            map.UpdateDictionary("Files", "FileName");
            map.UpdateDictionary("Mail", null);

            Assert.Equal(new[] { "FileName", "Owner" }, Assert.Single(map.Map).Value);
        }
    }
}
