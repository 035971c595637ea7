/*
 * Checks Post.PostSyc against throwaway loopback servers. The first test sends one POST to an
 * HttpListener and checks the method, path, body bytes, User-Agent and Referer it received. The
 * second uses a raw socket server that drops every connection, so each attempt fails. It then
 * checks the retry count and what was written to the log file.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Cylerel.Http;
using Xunit;

public class HttpTests
{
    [Fact]
    public async Task PostSycDeliversTheBytesWithItsHeaders()
    {
        // Port 0 makes the OS pick a free port. Stopping the probe releases that port so the
        // HttpListener below can bind it, since HttpListener cannot choose a port itself.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        using (var listener = new HttpListener())
        {
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // The context task is started before the post so the wait below can see the request
            // arrive.
            var received = listener.GetContextAsync();

            Post.PostSyc($"http://127.0.0.1:{port}/upload", new byte[] { 1, 2, 3, 250 }, "", "PreviewAgent/2", "http://origin.test/page");

            // Task.WhenAny returns whichever task finishes first. If the 10-second delay wins,
            // Assert.Same fails instead of the test hanging.
            Assert.Same(received, await Task.WhenAny(received, Task.Delay(10000)));
            var context = await received;
            var request = context.Request;
            byte[] body;
            using (var ms = new MemoryStream()) { request.InputStream.CopyTo(ms); body = ms.ToArray(); }
            // Closing the response answers the client, after the body has been copied out.
            context.Response.Close();
            Assert.Equal("POST", request.HttpMethod);
            Assert.Equal("/upload", request.Url.AbsolutePath);
            Assert.Equal(new byte[] { 1, 2, 3, 250 }, body);
            Assert.Equal("PreviewAgent/2", request.UserAgent);
            Assert.Equal("http://origin.test/page", request.Headers["Referer"]);
        }
    }

    [Fact]
    public async Task PostSycRetriesAFailedPostThenLogsTheError()
    {
        var server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        int port = ((IPEndPoint)server.LocalEndpoint).Port, tries = 0;
        // Each accepted connection is closed at once, so every POST attempt fails and tries counts
        // the attempts. After server.Stop, AcceptSocket throws and ends this task.
        var accepting = Task.Run(() => { while (true) { server.AcceptSocket().Close(); tries++; } });
        // GetTempFileName creates an empty file, so a length of 0 below means nothing has been
        // logged yet.
        string log = Path.GetTempFileName();

        Post.PostSyc($"http://127.0.0.1:{port}/upload", new byte[] { 1 }, log, "PreviewAgent/2", "", failRetry: 2);

        // Polls up to 100 × 100 ms, about 10 s, for the log to get content. The extra 500 ms lets
        // later writes land before the count is read.
        for (int i = 0; i < 100 && new FileInfo(log).Length == 0; i++) await Task.Delay(100);
        await Task.Delay(500);
        server.Stop();
        string[] lines = File.ReadAllText(log).Split(new[] { "\r\n" }, System.StringSplitOptions.None);
        // Two parts means the log holds exactly one CRLF. The text after it must start with the
        // failure prefix and carry more text after that prefix.
        Assert.Equal(2, lines.Length);
        Assert.StartsWith("提交数据失败：", lines[1]);
        Assert.True(lines[1].Length > "提交数据失败：".Length);
        // With failRetry 2, the test expects the first attempt plus two retries, which makes 3
        // connections.
        Assert.Equal(3, tries);
    }
}
