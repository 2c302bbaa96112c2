/*
 * Unit tests pin down small shared helpers: name cleanup by Helper.RemoveGUID, truthy-string
 * parsing, case-insensitive modifier lookup, the host list kept by the search-server exceptions,
 * the error code of ContentIndexingException and the empty-map checks of the ExternalConstants
 * setters. Each test calls static members or constructors directly and compares the results with
 * literal expectations.
 */
using System;
using System.Collections.Generic;
using Pelvevel.InfoRetrieval;
using Pelvevel.InfoRetrieval.Utils;
using Xunit;

namespace Pelvevel.InfoRetrieval.Tests
{
    public class HelperTests
    {
        [Fact]
        public void RemoveGUIDStripsTheTrailingGuidOfEachName()
        {
            // In this case a trailing '|' segment is dropped from the first name, the empty name
            // between ';;' is removed, and the remaining names are joined again with ';'.
            Assert.Equal(@"dir2\client1||12;b", Helper.RemoveGUID(@"dir2\client1||12|2233-889-556-9090;;b"));
            // A last segment that follows '||' is kept, a name wrapped in outer pipes keeps only
            // its first inner segment, and whitespace-only input gives an empty string.
            Assert.Equal("x||abc", Helper.RemoveGUID("x||abc"));
            Assert.Equal("name", Helper.RemoveGUID("|name|abc|"));
            Assert.Equal(string.Empty, Helper.RemoveGUID("   "));
        }

        [Fact]
        public void ConvertValToBooleanTakesOnTrueAndOne()
        {
            Assert.True(Helper.ConvertValToBoolean("ON"));
            Assert.True(Helper.ConvertValToBoolean("True"));
            Assert.True(Helper.ConvertValToBoolean("1"));
            // Matching ignores case but nothing else, so 'ON', 'True' and '1' pass while a leading
            // space or another word such as 'yes' gives false; null throws NullReferenceException
            // rather than returning false.
            Assert.False(Helper.ConvertValToBoolean(" true"));
            Assert.False(Helper.ConvertValToBoolean("yes"));
            Assert.Throws<NullReferenceException>(() => Helper.ConvertValToBoolean(null));
        }

        [Fact]
        public void ContainsModifierMatchesFieldIgnoringCase()
        {
            // The set holds a null entry beside a real one, so ContainsModifier has to step past
            // null members while searching.
            HashSet<Modifier> modifiers = new HashSet<Modifier>(new ModifierComparer()) { null, new Modifier("Date", "atTime", ValueDataType.datetime) };

            // Lookup compares the field name without regard to case; an empty name and a null set
            // both give false instead of throwing.
            Assert.True(Helper.ContainsModifier("DATE", modifiers));
            Assert.False(Helper.ContainsModifier("Slice", modifiers));
            Assert.False(Helper.ContainsModifier("", modifiers));
            Assert.False(Helper.ContainsModifier("Date", null));
        }
    }

    public class ExceptionTests
    {
        [Fact]
        public void SearchServerExceptionRecordsFailedHostsInUpperCase()
        {
            // After all the adds, only three upper-cased names remain: two SOLR1 entries and one
            // SOLR2, so the empty name and some repeated spellings are not recorded.
            SearchServerException failure = new SearchServerException("failed", new[] { "solr1", "Solr1" });

            failure.AddFailedSolrHostname("SOLR1");
            failure.AddFailedSolrHostname("");
            failure.AddFailedSolrHostname(new[] { "solr2", "Solr2", "solr1" });

            Assert.Equal(new[] { "SOLR1", "SOLR1", "SOLR2" }, failure.GetFailedSolrHostnames());
            // A null host gives an empty list rather than a null entry, and the single host given
            // to SolrSchemaIncorrectException is upper-cased as well.
            Assert.Empty(new SearchServerTimeoutException((string)null).GetFailedSolrHostnames());
            Assert.Equal(new[] { "SOLR3" }, new SolrSchemaIncorrectException("bad schema", "solr3").GetFailedSolrHostnames());
        }

        [Fact]
        public void ContentIndexingExceptionCarriesItsCode()
        {
            InvalidOperationException inner = new InvalidOperationException();

            // errorCode is 0 when no code is passed, and the overload with an inner exception
            // keeps that same instance.
            Assert.Equal(42, new ContentIndexingException("failed", 42).errorCode);
            Assert.Same(inner, new ContentIndexingException("failed", inner, 7).InnerException);
            Assert.Equal(0, new ContentIndexingException("failed").errorCode);
        }
    }

    public class ExternalConstantsTests
    {
        [Fact]
        public void SettersRefuseEmptyMaps()
        {
            Dictionary<string, string> empty = new Dictionary<string, string>();

            // Null and empty dictionaries both throw a plain Exception, and Assert.Throws requires
            // exactly that type, not a subclass; the last call shows that a non-empty map is
            // accepted.
            Assert.Throws<Exception>(() => ExternalConstants.SetParameterMap(null));
            Assert.Throws<Exception>(() => ExternalConstants.SetParameterValueMap(empty));
            Assert.Throws<Exception>(() => ExternalConstants.SetModifierMap(empty));
            Assert.Throws<Exception>(() => ExternalConstants.SetModifierValueMap(null));
            ExternalConstants.SetParameterMap(new Dictionary<string, string> { { "p", "v" } });
        }
    }
}
