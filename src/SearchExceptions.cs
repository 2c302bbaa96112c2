/*
 * Defines the exceptions the search tier raises. SearchServerException and its subclasses record
 * the hostnames of search servers that failed, upper-casing each name so that later duplicate
 * checks ignore case. Hosts are recorded either by the constructors, which skip null or empty
 * input, or afterwards through AddFailedSolrHostname, which also skips duplicates. The remaining
 * types only wrap a message and an inner exception, except SolrSchemaUpdateException, which
 * carries a list of error messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelvevel.InfoRetrieval
{
	public class ExistingFilePathException : Exception
	{
		public ExistingFilePathException() {}
		public ExistingFilePathException(string message) : base(message) {}
        public ExistingFilePathException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// An exception thrown to the search business tier when there's a server communication issue
    /// </summary>
    public class SearchServerException : Exception
    {
        /// <summary>
        /// Every constructor calls init first, so the list is never null. Entries are always upper
        /// case, but constructors keep duplicates; only the Add methods filter them.
        /// </summary>
        private List<string> solrHostNames;

        private void init()
        {
            solrHostNames = new List<string>();
        }

        /// <summary>
        /// A null or empty host adds nothing and leaves an empty list, so GetFailedSolrHostnames
        /// can return an empty array.
        /// </summary>
        public SearchServerException(string failedSolrHost) : base()
        {
            init();
            if (!string.IsNullOrEmpty(failedSolrHost))
            {
                solrHostNames.Add(failedSolrHost.ToUpper());
            }
        }

        /// <summary>
        /// A null sequence is skipped, but a null element inside it throws at ToUpper. Duplicates
        /// are kept, so {"solr1","SOLR1"} gives ["SOLR1","SOLR1"].
        /// </summary>
        public SearchServerException(IEnumerable<string> failedSolrHosts) : base()
        { 
            init();
            if (failedSolrHosts != null)
            {
                solrHostNames.AddRange(failedSolrHosts.Select(host => host.ToUpper()));
            }
        }

        public SearchServerException(string message, string failedSolrHost) : base(message)
        {
            init();
            if (!string.IsNullOrEmpty(failedSolrHost))
            {
                solrHostNames.Add(failedSolrHost.ToUpper());
            }
        }

        public SearchServerException(string message, IEnumerable<string> failedSolrHosts) : base(message)
        { 
            init();
            if (failedSolrHosts != null)
            {
                solrHostNames.AddRange(failedSolrHosts.Select(host => host.ToUpper()));
            }
        }

        public SearchServerException(string message, Exception innerException, string failedSolrHost) : base(message, innerException)
        { 
            init();
            if (!string.IsNullOrEmpty(failedSolrHost))
            {
                solrHostNames.Add(failedSolrHost.ToUpper());
            }
        }

        public SearchServerException(string message, Exception innerException, IEnumerable<string> failedSolrHosts):base(message, innerException)
        {
            init();
            if (failedSolrHosts != null)
            {
                solrHostNames.AddRange(failedSolrHosts.Select(host => host.ToUpper()));
            }
        }

        /// <summary>
        /// The name is upper-cased before the check, so adding "solr1" after "SOLR1" changes
        /// nothing; null or empty names are ignored.
        /// </summary>
        public void AddFailedSolrHostname(string failedHostname) 
        {
            if (!string.IsNullOrEmpty(failedHostname) && !solrHostNames.Contains(failedHostname.ToUpper()))
            {
                solrHostNames.Add(failedHostname.ToUpper());
            }
        }

        public void AddFailedSolrHostname(IEnumerable<string> failedHostnames)
        {
            if (failedHostnames != null)
            {
                // Upper-cases the names before filtering, so names already stored in any case are
                // skipped; a null element throws at ToUpper.
                failedHostnames = failedHostnames.Select(host => host.ToUpper());
                solrHostNames.AddRange(failedHostnames.Where(host => !solrHostNames.Contains(host)));
            }
        }

        /// <summary>
        /// ToArray returns a new array, so changing it does not change the hosts recorded on the
        /// exception.
        /// </summary>
        public string[] GetFailedSolrHostnames()
        {
            return solrHostNames.ToArray();
        }
    }

    /// <summary>
    /// Adds no state of its own; callers can catch it separately from other server failures.
    /// CVHttpUtility throws it with an empty message and the request's host.
    /// </summary>
    public class SearchServerTimeoutException : SearchServerException
    {
        public SearchServerTimeoutException(string failedSolrHost) : base(failedSolrHost) { }

        public SearchServerTimeoutException(IEnumerable<string> failedSolrHosts) : base(failedSolrHosts) { }

        public SearchServerTimeoutException(string message, IEnumerable<string> failedSolrHosts) : base(message, failedSolrHosts) { }

        public SearchServerTimeoutException(string message, Exception innerException, string failedSolrHost) : base(message, innerException, failedSolrHost) { }

        public SearchServerTimeoutException(string message, Exception innerException, IEnumerable<string> failedSolrHosts) : base(message, innerException, failedSolrHosts) { }
    }

    public class NoAssociatedClientsException : Exception
    {
        public NoAssociatedClientsException() { }
        public NoAssociatedClientsException(string message) : base(message) { }
        public NoAssociatedClientsException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class SolrServerInitializationFailedException : SearchServerException
    {
        public SolrServerInitializationFailedException(string failedSolrHost) : base(failedSolrHost) { }

        public SolrServerInitializationFailedException(IEnumerable<string> failedSolrHosts) : base(failedSolrHosts) { }

        /// <summary>
        /// The host list defaults to null, which leaves the exception with no recorded hosts.
        /// </summary>
        public SolrServerInitializationFailedException(string message, IEnumerable<string> failedSolrHosts = null) : base(message, failedSolrHosts) { }

        public SolrServerInitializationFailedException(string message, Exception innerException, IEnumerable<string> failedSolrHosts = null) : base(message, innerException, failedSolrHosts) { }
    }

    public class SolrSchemaIncorrectException : SearchServerException
    {
        public SolrSchemaIncorrectException(string failedSolrHost) : base(failedSolrHost) { }

        /// <summary>
        /// Unlike its base, this constructor accepts only a List&lt;string&gt;; other sequences go
        /// through the message overloads.
        /// </summary>
        public SolrSchemaIncorrectException(List<string> failedSolrHosts) : base(failedSolrHosts) { }

        public SolrSchemaIncorrectException(string message, IEnumerable<string> failedSolrHosts) : base(message, failedSolrHosts) { }

        public SolrSchemaIncorrectException(string message, string failedSolrHost) : base(message, failedSolrHost) { }

        public SolrSchemaIncorrectException(string message, Exception innerException, IEnumerable<string> failedSolrHosts) : base(message, innerException, failedSolrHosts) { }

        public SolrSchemaIncorrectException(string message, Exception innerException, string failedSolrHost) : base(message, innerException, failedSolrHost) { }
    }

    /// <summary>
    /// Not derived from SearchServerException, so it records no hosts.
    /// </summary>
    public class SolrSchemaUpdateException : Exception
	{
        public string message = "";
        /// <summary>
        /// The constructor replaces this list with its argument, which may be null, so the initial
        /// empty list is discarded.
        /// </summary>
        public List<string> errorMessage = new List<string>();

        public SolrSchemaUpdateException(string message, List<string> errorMessage): base(message)
		{
            this.message = message;
            this.errorMessage = errorMessage;
		}
	}

    public class InvalidSiteModeException : Exception
    {
        public InvalidSiteModeException() { }
        public InvalidSiteModeException(string message) : base(message) { }
        public InvalidSiteModeException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class InvalidUserException : Exception
    {
        public InvalidUserException() { }
        public InvalidUserException(string message) : base(message) { }
        public InvalidUserException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    ///     An exception thrown to the search business tier when there's a problem retrieving an invalid archiving rule from server
    /// </summary>
    public class InvalidArchivingRetentionRuleException : Exception
    {
        public InvalidArchivingRetentionRuleException() { }
        public InvalidArchivingRetentionRuleException(string message) : base(message) { }
        public InvalidArchivingRetentionRuleException(string message, Exception innerException) : base(message, innerException) { }
    }
}
