/*
 * Checks that when the responder throws on the first request, the client sees that request fail
 * while the server goes on answering the next one.
 */
using System;
using System.Net;
using FenroTia.Webserver;
using Xunit;

namespace FenroTia.Tests
{
    public class WebServerTests
    {
        [Fact]
        public void AResponderThatThrowsLosesOnlyItsOwnRequest()
        {
            int requests = 0;
            WebServer server = new WebServer(request =>
            {
                // Counting requests makes only the first one throw.
                if (++requests == 1)
                    throw new InvalidOperationException();
                return "<p>second</p>";
            }, "http://localhost:62082/lorbyscp/");
            server.Run();
            try
            {
                Assert.Throws<WebException>(() => new WebClient().DownloadString("http://localhost:62082/lorbyscp/"));
                Assert.Equal("<p>second</p>", new WebClient().DownloadString("http://localhost:62082/lorbyscp/"));
            }
            finally
            {
                // Stopping in finally frees the address that other tests reuse.
                server.Stop();
            }
        }
    }
}
