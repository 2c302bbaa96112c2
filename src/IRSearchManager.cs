/*
 * Holds the abstract bases for running searches, whose contracts are declared in IRInterface.cs:
 * ExportStream adds export counters to CVStream; a results manager is initialized with a context,
 * turns search criteria into a result collection, and is de-initialized; a factory supplies
 * managers or proxies for a search container. The abstract proxy base forwards Name, ID and
 * Context to the wrapped manager and falls back to defaults when no manager is set.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

using DM2WebLib;
using DM2ContentIndexingMsg;

namespace Pelvevel.InfoRetrieval
{
	/// <summary>
	/// Adds export counters and a list of output files on top of CVStream; the constructor only
	/// passes the name to the base.
	/// </summary>
	public abstract class ExportStream : CVStream
	{
		public ExportStream(string name) : base(name) { }
		public virtual ulong TotalHits { set; get; }
		public virtual ulong TotalRecordsRead { set; get; }
        public virtual ulong TotalGroupCount { set; get; }
		public virtual List<string> OutputFiles { set; get; }
	}

	public abstract class ASearchResultsManager : ISearchResultsManager
	{
		public string Name { set; get; }
        public string ID { set; get; }
		public ulong CurrentOffset { set; get; }
        public ulong CurrentPage { set; get; }
        public IRContextInfo Context { get; set; }
        public int LastErrorCode { get; set; }
        public string LastErrorMessage { get; set; }

        /// <summary>
        /// Evaluated once for each manager instance, when it is constructed.
        /// </summary>
        protected bool VERBOSE = CVInfoRetrievalModule.Recorder.GetLogLevel() >= 5;

        public abstract bool InitializeSearchResultsManager(IRContextInfo context);
		public abstract IRResultCollection ExecuteSearch(IRSearchCriteria criteria);
		public abstract bool DeInitializeSearchResultsManager();
	}

	public abstract class ASearchResultsManagerProxy : ISearchResultsManagerProxy
	{
		/// <summary>
		/// Write-only. The forwarding properties below read this field on every access, so values
		/// set before a manager is assigned are dropped and not replayed later.
		/// </summary>
		public ISearchResultsManager ResultsMgr
		{
			set { _resultsMgr = value; }
		}

		public IRResultCollection Results { get { return _results; } }

		protected ISearchResultsManager _resultsMgr;

		/// <summary>
		/// Filled only by subclasses, so Results returns null until a subclass sets it.
		/// </summary>
		protected IRResultCollection _results;


		public IRContextInfo Context
		{
			// Silently does nothing when no manager is set.
			set 
			{ 
				if(_resultsMgr != null)
				{
					_resultsMgr.Context = value;
				}
			}
			get 
			{ 
				if (_resultsMgr != null)
				{
					return _resultsMgr.Context;
				}

				// Context falls back to null, while Name and ID fall back to String.Empty.
				return null;
			}
		}

		public string Name
		{
			set
			{
				if (_resultsMgr != null)
				{
					_resultsMgr.Name = value;
				}
			}
			get
			{
				if (_resultsMgr != null)
				{
					return _resultsMgr.Name;
				}

				return String.Empty;
			}
		}

		public string ID
		{
			set
			{
				if (_resultsMgr != null)
				{
                    _resultsMgr.ID = value;
				}
			}
            get
            {
                if (_resultsMgr != null)
                {
                    return _resultsMgr.ID;
                }

                return String.Empty;
            }
		}

		public abstract object ExecuteSearch(object searchCriteria);
	}

	public abstract class ASearchResultsFactory : ISearchResultsFactory
	{
		public abstract List<ISearchResultsManager> GetSearchResultsManager(IRSearchContainer criteriaBox);

		public abstract List<ISearchResultsManagerProxy> GetSearchResultsManagerProxy(IRSearchContainer criteriaBox);
	}
}
