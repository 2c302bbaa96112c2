/*
 * Provides helpers for the search code. It matches modifiers by field name, strips trailing GUID
 * segments from semicolon-separated names, and parses on/true/1 strings as booleans.
 * SearchCriteriaHelper keeps a dictionary that maps each criteria group binder to its set of
 * filter criteria groups. CVHttpUtility sends GET and POST requests to the search server and turns
 * failures into timeout exceptions, socket exceptions, or exceptions that carry the server's
 * response text. GetXmlDocumentFromGet builds the query string, performs the GET, and parses the
 * response body as XML.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using DM2ContentIndexingMsg;
using System.Web;
using System.IO.Compression;
using System.Text;

using Pelvevel.InfoRetrieval.Search.Utils;
using System.Linq;
using System.Net;
using System.Security.Cryptography;

namespace Pelvevel.InfoRetrieval.Utils
{
    public static class Helper
    {
        /// <summary>
        /// Compares each modifier's Field with mod, ignoring case. It returns false for a null or
        /// empty set or name, and null modifiers are skipped.
        /// </summary>
        public static bool ContainsModifier(string mod, HashSet<Modifier> modifiers)
        {
            bool result = false;

            if(modifiers != null && modifiers.Count > 0 && !string.IsNullOrEmpty(mod))
            {
                foreach (Modifier m in modifiers)
                {
                    if (m != null && string.Compare(m.Field, mod, true) == 0)
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        ///     Removes the GUID from a comma-delimited string of names
        /// </summary>
        /// <param name="commaDelimitedString">comma-delimited string with GUIDS appended to names</param>
        /// <returns>The comma-delimited string with GUIDs removed</returns>
        public static string RemoveGUID(string commaDelimitedString)
        {
            if (string.IsNullOrEmpty(commaDelimitedString) || commaDelimitedString.Trim().Length == 0)
            {
                return string.Empty;
            }

            // Splits on semicolons, drops empty entries and rejoins with ';'. For example,
            // "a||1|g1;;b" becomes "a||1;b". A whitespace-only entry becomes an empty name, so "a;
            // ;b" gives "a;;b".
            string[] splitStrings = commaDelimitedString.Split(new[] { ";"}, StringSplitOptions.RemoveEmptyEntries);
            return string.Join(";", splitStrings.Select(item => getName(item)).ToArray());
        }

        /// <summary>
        ///     Returns the non-GUID portion of the input string.
        ///     Example
        ///     Given the string "dir2\\client1||12|2233-889-556-9090", this function will return "dir2\client1||12"
        ///     If the input contains no GUID, the same will be returned
        ///     No validations will be performed to ensure that the remainder is a valid GUID
        /// </summary>
        /// <param name="value">The name or GUID string. May or may not include a GUID appended to name</param>
        /// <returns>name, without GUIDs</returns>
        private static string getName(string value)
        {
            if (string.IsNullOrEmpty(value) || value.Trim().Length == 0)
            {
                return string.Empty;
            }

            string pureVal = value.Trim();
            char singleSeperator = '|';
            string doubleSeperator = "||";
            // Trims whitespace first, then outer pipes, so a trailing '|' is never taken as the
            // cut point.
            pureVal = pureVal.Trim(singleSeperator);

            int index = pureVal.LastIndexOf(singleSeperator);

            // Cuts at the last '|' only when it lies more than one character after the first "||".
            // "x||12|abc" (5 - 1 = 4) becomes "x||12". In "x||abc" the last pipe is the second
            // half of the pair (2 - 1 = 1), so the name is unchanged. With no "||", IndexOf
            // returns -1, so "name|abc" (4 + 1 = 5) becomes "name".
            if ((index - pureVal.IndexOf(doubleSeperator)) > 1)
            {
                pureVal = pureVal.Remove(index);
            }

            return pureVal;
        }

        /// <summary>
        ///     Converts the passed value into a boolean value
        /// </summary>
        /// <param name="value">Value to be conerted into a boolean value</param>
        /// <returns>bool</returns>
        public static bool ConvertValToBoolean(string value)
        {
            bool result = false;
            // A null value throws here. There is no trimming, so " true" returns false; any other
            // text also returns false.
            string val = value.ToLower();
            if (val == "on" || val == "true" || val == "1")
            {
                result = true;
            }
            return result;
        }
    }

    internal static class SearchCriteriaHelper
    {
        /// <summary>
        /// Adds binding between criteria groups and a search criteria group binder
        /// </summary>
        /// <param name="binder">The CriteriaGroupBinder object</param>
        /// <param name="critGroups">The criteria group list</param>
        /// <param name="criteriaBinding">The binding dictionary</param>
        /// <returns>true if successful, false otherwise</returns>
        internal static bool AddCriteriaBinding(CriteriaGroupBinder binder, ICollection<IRFilterCriteriaGroup> critGroups, 
                                Dictionary<CriteriaGroupBinder, HashSet<IRFilterCriteriaGroup>> criteriaBinding)
        {
            // Uniqueness is decided by CriteriaGroupComparer, so groups that it treats as equal
            // are stored once.
            HashSet<IRFilterCriteriaGroup> criteriaGroupSet = new HashSet<IRFilterCriteriaGroup>(new CriteriaGroupComparer());
            if(binder != null && critGroups != null && critGroups.Count > 0 && criteriaBinding != null)
            {
                foreach(IRFilterCriteriaGroup cg in critGroups)
                {
                    if(cg != null)
                    {
                        criteriaGroupSet.Add(cg);
                    }
                }
            }

            // Runs even when the check above fails, so a null or empty group list maps the binder
            // to an empty set and replaces any earlier set. A null binder or dictionary throws
            // here, so true is the only value returned.
            criteriaBinding[binder] = criteriaGroupSet; 
            
            return true;
        }

        /// <summary>
        /// Retrieves the list of criteria groups for a binder
        /// </summary>
        /// <param name="binder">The criteria group binder</param>
        /// <param name="criteriaBinding">The binding dictionary</param>
        /// <returns>A collection of criteria groups assigned to the binder</returns>
        internal static ICollection<IRFilterCriteriaGroup> GetCriteriaGroupList(CriteriaGroupBinder binder, 
                                Dictionary<CriteriaGroupBinder, HashSet<IRFilterCriteriaGroup>> criteriaBinding)
        {
            HashSet<IRFilterCriteriaGroup> criteriaGroups = null;
            if(binder != null && criteriaBinding != null)
            {
                try
                {
                    // Leaves criteriaGroups null when the binder has no entry. Otherwise it
                    // returns the stored set itself, so a caller that edits it also changes the
                    // binding.
                    criteriaBinding.TryGetValue(binder, out criteriaGroups);
                }
                catch (Exception ex)
                {
                    // Any exception is logged and the method returns null, the same result as a
                    // missing binder.
                    CVInfoRetrievalModule.Recorder.debugLvl(1, "Exception:[{0}] occurred at:[{1}]", ex.Message, ex.Source);
                    CVInfoRetrievalModule.Recorder.debugLvl(5, "Exception StackTrace:[{0}]\nInnerException:[{1}]", ex.StackTrace, ex.InnerException?.ToString());
                }
            }
            return criteriaGroups;
        }

        /// <summary>
        /// Helper function to retrieve the key-value pair for a given binder name.
        /// </summary>
        /// <param name="binderName">Name of the binder.</param>
        /// <param name="criteriabinding">The criteriabinding dictionary.</param>
        /// <param name="result">The result.</param>
        /// <returns>true if a key-value pair was found for the binder name</returns>
        internal static bool GetBinderCriteriaGroupPair(string binderName, 
            Dictionary<CriteriaGroupBinder, HashSet<IRFilterCriteriaGroup>> criteriabinding, 
            out KeyValuePair<CriteriaGroupBinder, HashSet<IRFilterCriteriaGroup>> result)
        {
            bool retVal = false;
            // On failure the caller gets the default pair, whose key and value are both null.
            result = new KeyValuePair<CriteriaGroupBinder, HashSet<IRFilterCriteriaGroup>>();
            if(!string.IsNullOrEmpty(binderName) && (criteriabinding != null && criteriabinding.Count > 0))
            {
                foreach(KeyValuePair<CriteriaGroupBinder, HashSet<IRFilterCriteriaGroup>> pair in criteriabinding)
                {
                    // Scans the entries linearly and compares GroupName without regard to case;
                    // the first match in the dictionary's enumeration order wins.
                    if(string.Compare(pair.Key.GroupName, binderName, true) == 0)
                    {
                        result = pair;
                        retVal = true;
                        break;
                    }
                }
            }

            return retVal;
        }

    }

    public static class CVHttpUtility
    {
        /// <summary>
        /// Timeouts are recognized by the WebException message text starting with this string,
        /// ignoring case, so both "...timed out" and "...timed out." match; the status is not read.
        /// </summary>
        static string timeoutExceptMsg = @"The operation has timed out";

        /// <summary>
        /// Returns the open response, and the caller must dispose it. The timeout is in
        /// milliseconds plus 1000, so a 30000 ms query timeout gives a 31000 ms request timeout.
        /// </summary>
        public static HttpWebResponse GetHttpWebResponseFromGet(string url, int timeout, string contentType = @"application/x-www-form-urlencoded")
        {
            HttpWebRequest httpReq = (HttpWebRequest)WebRequest.Create(url);

            httpReq.Method = @"GET";

            // A null or empty contentType leaves the request's ContentType unset.
            if (!string.IsNullOrEmpty(contentType))
            {
                httpReq.ContentType = contentType;
            }

            //
            // Setting the timeout intentionally 1 second greater than the query
            // time out to return appropriate search server timeout exception
            //
            httpReq.Timeout = timeout + 1000;

            string sErrMsg = string.Empty;

            HttpWebResponse httpResponse = null;

            try
            {
                httpResponse = (HttpWebResponse)httpReq.GetResponse();
            }
            catch (WebException webEx)
            {
                // Without a response, for example when no connection was made, the status stays
                // default(HttpStatusCode), which is 0.
                System.Net.HttpStatusCode httpStatCode = default(HttpStatusCode);
                HttpWebResponse errorResponse = webEx.Response as HttpWebResponse;
                if (errorResponse != null)
                {
                    httpStatCode = errorResponse.StatusCode;
                }
                
                //
                // Throw search server timeout exception
                //
                if (webEx.Message.StartsWith(timeoutExceptMsg, StringComparison.CurrentCultureIgnoreCase))
                {
                    string host = new Uri(url).Host;
                    throw new SearchServerTimeoutException(string.Empty, webEx, host);
                }
                else if (webEx.Response != null)
                {
                    Stream stream = webEx.Response.GetResponseStream();
                    string responseText = "";
                    if (stream != null)
                        using (StreamReader reader = new StreamReader(stream))
                            responseText = reader.ReadToEnd();
                    webEx.Response.Close();

                    // A body containing the Java connection-refused text is rethrown as a
                    // SocketException with the ConnectionRefused code instead of a general
                    // exception, so callers that catch socket errors handle it.
                    if (responseText.Contains("java.net.ConnectException: Connection refused"))
                    {
                        throw new System.Net.Sockets.SocketException((int)System.Net.Sockets.SocketError.ConnectionRefused);
                    }

                    sErrMsg = @"Error in SolrSearchers-GetXml-GetResponseStream" + Environment.NewLine;

                    // Because default(HttpStatusCode) is 0, the status line is added only when a
                    // real status was read.
                    if (httpStatCode != default(HttpStatusCode))
                    {
                        sErrMsg += "HttpStatusCode: " + httpStatCode + Environment.NewLine;
                    }

                    if (responseText != "")
                    {
                        sErrMsg += "StreamResponse: " + responseText + Environment.NewLine + "End-of-stream-response" + Environment.NewLine;
                    }
                }
                else
                {
                    // With no response there is no body to report, so only the WebException
                    // message is used.
                    sErrMsg += webEx.Message;
                }

                // In both branches the URL is appended last, and the text is thrown as a plain
                // Exception that wraps webEx.
                sErrMsg += string.Format(" while accessing url:[{0}]", url);

                throw new Exception(sErrMsg, webEx);
            }

            return httpResponse;
        }

        public static HttpWebResponse GetHttpWebResponseFromPost(string url, string queryparameters, int timeout, string contentType = @"application/x-www-form-urlencoded")
        {
            HttpWebRequest httpReq = (HttpWebRequest)WebRequest.Create(url);
            
            // The parameters are sent as a UTF-8 body, and ContentLength counts bytes, not
            // characters, so "q=é" is 4 bytes.
            byte[] encodedParamsAsBytes = System.Text.Encoding.UTF8.GetBytes(queryparameters);

            httpReq.Method = @"POST";
            httpReq.ContentType = contentType;
            httpReq.ContentLength = encodedParamsAsBytes.Length;

            //
            // Setting the timeout intentionally 1 second greater than the query
            // time out to return appropriate search server timeout exception
            //
            httpReq.Timeout = timeout + 1000;

            Stream requestStream = null;

            try
            {
                // The body is written in the finally block below only if this call succeeds; when
                // it fails, requestStream stays null and the exception passes through unchanged.
                requestStream = httpReq.GetRequestStream();
            }
            catch (System.Net.Sockets.SocketException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Compares exact types, so subclasses of SocketException or WebException fall
                // through to the general error. The new SocketException does not keep ex as its
                // inner exception.
                if (ex.InnerException != null && ex.InnerException.GetType() == typeof(System.Net.Sockets.SocketException))
                {
                    throw new System.Net.Sockets.SocketException();
                }
                else if ((ex.InnerException != null && ex.InnerException.GetType() == typeof(WebException)
                    && ex.InnerException.Message.StartsWith(timeoutExceptMsg, StringComparison.CurrentCultureIgnoreCase))
                    || (ex.GetType() == typeof(WebException) && ex.Message.StartsWith(timeoutExceptMsg, StringComparison.CurrentCultureIgnoreCase)))
                {
                    string host = new Uri(url).Host;
                    throw new SearchServerTimeoutException(string.Empty, ex, host);
                }
                else
                {
                    // The message includes the full URL and every query parameter.
                    throw new Exception(@"Error in SolrSearchers-GetXml-GetRequestStream" + Environment.NewLine
                        + @"Url: " + url + Environment.NewLine
                        + @"QueryParameters: " + queryparameters + Environment.NewLine, ex);
                }
            }
            finally
            {
                if (requestStream != null)
                {

                    // Writes the whole body and closes the stream before GetResponse below,
                    // because the request declared ContentLength and must send that many bytes.
                    requestStream.Write(encodedParamsAsBytes, 0, encodedParamsAsBytes.Length);
                    requestStream.Close();
                }
            }

            HttpWebResponse httpResponse = null;

            try
            {
                // Failures here are mapped like the GET version, except that the URL is not
                // appended to the message.
                httpResponse = (HttpWebResponse)httpReq.GetResponse();
            }
            catch (WebException webEx)
            {
                System.Net.HttpStatusCode httpStatCode = default(HttpStatusCode);
                HttpWebResponse errorResponse = webEx.Response as HttpWebResponse;
                if (errorResponse != null)
                {
                    httpStatCode = errorResponse.StatusCode;
                }
                
                //
                // Throw search server timeout exception
                //
                if (webEx.Message.StartsWith(timeoutExceptMsg, StringComparison.CurrentCultureIgnoreCase))
                {
                    string host = new Uri(url).Host;
                    throw new SearchServerTimeoutException(string.Empty, webEx, host);
                }
                else if (webEx.Response != null)
                {
                    Stream stream = webEx.Response.GetResponseStream();
                    string responseText = "";
                    if (stream != null)
                        using (StreamReader reader = new StreamReader(stream))
                            responseText = reader.ReadToEnd();
                    webEx.Response.Close();

                    if (responseText.Contains("java.net.ConnectException: Connection refused"))
                    {
                        throw new System.Net.Sockets.SocketException((int)System.Net.Sockets.SocketError.ConnectionRefused);
                    }

                    string sErrMsg = @"Error in SolrSearchers-GetXml-GetResponseStream" + Environment.NewLine;

                    if (httpStatCode != default(HttpStatusCode))
                    {
                        sErrMsg += "HttpStatusCode: " + httpStatCode + Environment.NewLine;
                    }


                    if (responseText != "")
                    {
                        sErrMsg += "StreamResponse: " + responseText + Environment.NewLine + "End-of-stream-response" + Environment.NewLine;
                    }
                    throw new Exception(sErrMsg, webEx);
                }
                else
                {
                    // With no response, the message is the WebException message alone.
                    throw new Exception(webEx.Message, webEx);
                }
            }

            return httpResponse;
        }

        public static XmlDocument GetXmlDocumentFromGet(string url, string queryparameters, int timeout, string urlParameters = "", string contentType = @"application/x-www-form-urlencoded")
        {
            XmlDocument xmlRes = new XmlDocument();

            //
            // no parameters are expected to be sent in the 'last' solr version
            // had to add it to support unclean shutdown code where we retrieve status as a GET operation without any parameters
            // 
            if (!string.IsNullOrEmpty(urlParameters))
            {
                url = string.Format("{0}?{1}", url, urlParameters);
            }

            // The using block disposes the response even when parsing throws; errors from the GET
            // pass straight to the caller.
            using (var httpResponse = CVHttpUtility.GetHttpWebResponseFromGet(url, timeout, contentType))
            {
                //
                // If the http response is null, do not process furthur, simply return xmlRes
                // to hold the flow in the caller
                //
                if (httpResponse != null)
                {

                    StreamReader rdr = new StreamReader(httpResponse.GetResponseStream());
                    // LoadXml throws on a body that is not well-formed XML, so a server error page
                    // in another format surfaces as an XmlException.
                    xmlRes.LoadXml(rdr.ReadToEnd());
                }
            }

            return xmlRes;
        }
    }
}
