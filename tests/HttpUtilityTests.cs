/*
 * Integration tests drive the GET and POST helpers of CVHttpUtility against a real loopback HTTP
 * server, SearchServer, which xUnit creates once for the test class through IClassFixture and
 * disposes afterwards. The server claims a free port and answers each request on its own task,
 * choosing the reply by path. Each test therefore picks a behaviour (echo, slow answer, error
 * body, missing core) by its URL suffix. The tests cover successful round trips and how timeouts,
 * refused connections and error responses are turned into exceptions and messages.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Pelvevel.InfoRetrieval;
using Pelvevel.InfoRetrieval.Utils;
using Xunit;

namespace Pelvevel.InfoRetrieval.Tests
{
    /// <summary>
    /// A search server on 127.0.0.1 that answers by path: /ok echoes the query and body as XML,
    /// /refused and /missing fail with a body, /slow answers after the client's timeout.
    /// </summary>
    public sealed class SearchServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public string BaseUrl { get; }

        public SearchServer()
        {
            // Binding to port 0 lets the operating system choose a free port; the probe is stopped
            // at once so that HttpListener can claim the same port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // HttpListener accepts a prefix only if it ends with '/'.
            BaseUrl = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            // Serve runs unawaited in the background, so the constructor returns as soon as the
            // listener has started.
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // GetContextAsync throws once Dispose closes the listener, which ends the
                    // loop; each request gets its own task, so a /slow reply does not hold up the
                    // others.
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Answer(context));
            }
        }

        private static void Answer(HttpListenerContext context)
        {
            try
            {
                // The whole body is read first so that /ok can echo it, and ContentLength64 is
                // reported separately, letting a test compare the byte count with the character
                // count.
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                string reply;
                switch (context.Request.Url.AbsolutePath)
                {
                    case "/ok":
                        // SecurityElement.Escape keeps the query and body valid inside the quoted
                        // XML attributes, so the client can parse the reply as XML.
                        reply = string.Format("<r q=\"{0}\" body=\"{1}\" length=\"{2}\"/>", SecurityElement.Escape(context.Request.Url.Query),
                            SecurityElement.Escape(body), context.Request.ContentLength64);
                        break;
                    case "/refused":
                        context.Response.StatusCode = 500;
                        reply = "java.net.ConnectException: Connection refused";
                        break;
                    case "/slow":
                        // The 2500 ms delay is far longer than the 0 ms timeout the timeout test
                        // passes, so the client gives up before any reply arrives.
                        Thread.Sleep(2500);
                        reply = "<r/>";
                        break;
                    default:
                        context.Response.StatusCode = 404;
                        reply = "no such core";
                        break;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client may have given up already
            }
        }

        public void Dispose()
        {
            // Closing the listener makes the pending GetContextAsync fail, which ends Serve.
            listener.Close();
        }
    }

    public class HttpUtilityTests : IClassFixture<SearchServer>
    {
        private readonly string baseUrl;

        public HttpUtilityTests(SearchServer server)
        {
            baseUrl = server.BaseUrl;
        }

        [Fact]
        public void GetAndPostReachTheServer()
        {
            // The query string is passed separately and appended after '?', as the echoed
            // Url.Query value '?q=report' shows.
            XmlDocument doc = CVHttpUtility.GetXmlDocumentFromGet(baseUrl + "ok", null, 5000, "q=report");
            Assert.Equal("?q=report", doc.DocumentElement.GetAttribute("q"));

            using (HttpWebResponse response = CVHttpUtility.GetHttpWebResponseFromPost(baseUrl + "ok", "q=é", 5000))
            {
                XmlDocument posted = new XmlDocument();
                posted.Load(response.GetResponseStream());
                Assert.Equal("q=é", posted.DocumentElement.GetAttribute("body"));
                // 'é' takes two bytes in UTF-8, so the three-character body 'q=é' arrives with a
                // Content-Length of 4, which shows that the POST helper sends UTF-8 with an
                // explicit length.
                Assert.Equal("4", posted.DocumentElement.GetAttribute("length"));
            }
        }

        [Fact]
        public void TimeoutBecomesSearchServerTimeoutException()
        {
            // A 0 ms timeout against /slow makes both helpers throw SearchServerTimeoutException,
            // recording the host part of the URL as the failed host.
            SearchServerTimeoutException onGet = Assert.Throws<SearchServerTimeoutException>(() => CVHttpUtility.GetHttpWebResponseFromGet(baseUrl + "slow", 0));
            SearchServerTimeoutException onPost = Assert.Throws<SearchServerTimeoutException>(() => CVHttpUtility.GetHttpWebResponseFromPost(baseUrl + "slow", "q=1", 0));

            Assert.Equal(new[] { "127.0.0.1" }, onGet.GetFailedSolrHostnames());
            Assert.Equal(new[] { "127.0.0.1" }, onPost.GetFailedSolrHostnames());
        }

        [Fact]
        public void ConnectionRefusedBodyBecomesSocketException()
        {
            // A 500 reply whose body is a Java connection-refused message is turned into a
            // SocketException with ConnectionRefused, for both GET and POST.
            Assert.Equal(SocketError.ConnectionRefused, Assert.Throws<SocketException>(() => CVHttpUtility.GetHttpWebResponseFromGet(baseUrl + "refused", 5000)).SocketErrorCode);
            Assert.Throws<SocketException>(() => CVHttpUtility.GetHttpWebResponseFromPost(baseUrl + "refused", "q=1", 5000));
        }

        [Fact]
        public void FailureMessageCarriesStatusBodyAndUrl()
        {
            // Other HTTP errors become a plain Exception whose message holds the status name and
            // the response body and ends with the URL; on POST the original WebException is kept
            // as InnerException.
            Exception onGet = Assert.Throws<Exception>(() => CVHttpUtility.GetHttpWebResponseFromGet(baseUrl + "missing", 5000));
            Exception onPost = Assert.Throws<Exception>(() => CVHttpUtility.GetHttpWebResponseFromPost(baseUrl + "missing", "q=1", 5000));

            Assert.Contains("HttpStatusCode: NotFound", onGet.Message);
            Assert.Contains("StreamResponse: no such core", onGet.Message);
            Assert.EndsWith(" while accessing url:[" + baseUrl + "missing]", onGet.Message);
            Assert.Contains("StreamResponse: no such core", onPost.Message);
            Assert.IsType<WebException>(onPost.InnerException);
        }

        [Fact]
        public void UnreachableServerGivesTheWebExceptionMessage()
        {
            // A port is found free and then released, so connecting to it fails without any HTTP
            // reply.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string closedUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/ok";
            probe.Stop();

            Exception failure = Assert.Throws<Exception>(() => CVHttpUtility.GetHttpWebResponseFromGet(closedUrl, 5000));

            // With no response to read, the message starts with the inner WebException's message
            // and still ends with the URL.
            Assert.StartsWith(failure.InnerException.Message, failure.Message);
            Assert.EndsWith("while accessing url:[" + closedUrl + "]", failure.Message);
        }
    }
}
