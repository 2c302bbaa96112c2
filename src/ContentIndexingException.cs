/*
 * Defines an exception that carries a public numeric error code as well as a message and an
 * optional inner exception.
 */
using System;

namespace Pelvevel.InfoRetrieval
{
	/// <summary>
	///		This Exception type is the base Exception type for all the Content Indexing Manager's Exceptions.
	/// </summary>
	public class ContentIndexingException : Exception
	{
		/// <summary>
		/// Stays 0 for the constructors that take no code, so an uncoded error also reports 0.
		/// </summary>
		public int errorCode = 0;
		public ContentIndexingException() {}

		public ContentIndexingException(string message) : base(message) { }

        public ContentIndexingException(string message, int code) : base(message)
        {
            errorCode = code;
        }

        public ContentIndexingException(string message, Exception inner, int code) : base(message, inner)
        {
            errorCode = code;
        }

    }
}
