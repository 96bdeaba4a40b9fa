/*
 * Tests the version readers against a local HttpListener that serves pages from the Data folder by
 * request path, each with the body bytes and Content-Type the test chose. The SonetBlog tests read
 * a version, a localized store link and a fetch through a proxy. The VectorRank tests read a
 * Shift_JIS page. Other tests check that a missing marker or a short version fails, and that
 * DetermineEncodingAsync finds Shift_JIS from either the header or a meta tag.
 */
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;

namespace ControlLibrary.Tests;

public sealed class VersionCheckTests : IDisposable
{
    readonly HttpListener _listener = new();
    readonly Dictionary<string, (byte[] Body, string Type)> _pages = new();
    readonly string _url;
    readonly Encoding _sjis;

    public VersionCheckTests()
    {
        // Shift_JIS is available on .NET Core only after the code-pages provider is registered.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        _sjis = Encoding.GetEncoding("shift_jis");
        // Binding port 0 lets the OS pick a free port, which the listener then takes over.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        _url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
        probe.Stop();
        _listener.Prefixes.Add(_url);
        _listener.Start();
        // Serving runs in the background for the lifetime of the test instance.
        _ = Serve();
    }

    async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext ctx;
            // GetContextAsync throws once Dispose closes the listener, and that ends the loop.
            try { ctx = await _listener.GetContextAsync(); }
            catch (Exception) { return; }
            // Only paths registered through Add are served. Any other path throws and ends the
            // serving loop.
            var (body, type) = _pages[ctx.Request.Url!.AbsolutePath];
            ctx.Response.ContentType = type;
            await ctx.Response.OutputStream.WriteAsync(body);
            ctx.Response.Close();
        }
    }

    public void Dispose() => _listener.Close();

    static string Page(string name) => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", name));

    /// <summary>
    /// Encodes the page with the given encoding, so the bytes match what a real server in that
    /// charset would send.
    /// </summary>
    string Add(string path, string html, Encoding enc, string type)
    {
        _pages[path] = (enc.GetBytes(html), type);
        return _url + path.TrimStart('/');
    }

    [Fact]
    public async Task SonetBlog_ReadsVersionAndLocalizesStoreLink()
    {
        string url = Add("/blog", Page("softblog.html"), Encoding.UTF8, "text/html; charset=utf-8");
        var culture = Thread.CurrentThread.CurrentUICulture;
        try
        {
            // The store link's hl parameter follows the UI culture: ja-jp here, en-us for the
            // invariant culture.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("ja-JP");
            var ja = await new SonetBlog().GetSoftVer(url);
            Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
            var en = await new SonetBlog().GetSoftVer(url);

            Assert.True(ja.Result);
            Assert.Equal("サンプルアプリ", ja.Name);
            Assert.Equal(new Version(1, 2, 3, 4), ja.Ver);
            Assert.Equal("https://apps.microsoft.com/store/detail/sample/9ABCDEF?hl=ja-jp&gl=jp", ja.DL);
            Assert.True(en.Result);
            Assert.Equal("https://apps.microsoft.com/store/detail/sample/9ABCDEF?hl=en-us&gl=jp", en.DL);
        }
        finally
        {
            Thread.CurrentThread.CurrentUICulture = culture;
        }
    }

    [Fact]
    public async Task SonetBlog_FetchesThroughGivenProxy()
    {
        var proxy = new TcpListener(IPAddress.Loopback, 0);
        proxy.Start();
        // Stands in for an HTTP proxy. It reads request lines up to the blank line that ends the
        // headers, then returns the page once and closes.
        _ = Task.Run(async () =>
        {
            using var client = await proxy.AcceptTcpClientAsync();
            using var stream = client.GetStream();
            var reader = new StreamReader(stream);
            while (!string.IsNullOrEmpty(await reader.ReadLineAsync())) { }
            byte[] body = Encoding.UTF8.GetBytes(Page("softblog.html"));
            await stream.WriteAsync(Encoding.ASCII.GetBytes($"HTTP/1.1 200 OK\r\nContent-Type: text/html; charset=utf-8\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n"));
            await stream.WriteAsync(body);
        });
        try
        {
            // A host under .invalid never resolves, so a successful result shows that the request
            // went through the proxy.
            var ver = await new SonetBlog($"http://127.0.0.1:{((IPEndPoint)proxy.LocalEndpoint).Port}").GetSoftVer("http://softblog.invalid/viewer");

            Assert.True(ver.Result);
        }
        finally
        {
            proxy.Stop();
        }
    }

    [Fact]
    public async Task VectorRank_ReadsShiftJisLibraryPage()
    {
        // The Content-Type has no charset, so the encoding has to come from the page's meta tag.
        string url = Add("/soft/sample", Page("library.html"), _sjis, "text/html");

        var ver = await new VectorRank().GetSoftVer(url);

        Assert.True(ver.Result);
        Assert.Equal("サンプルアプリ", ver.Name);
        Assert.Equal(new Version(1, 2, 3, 4), ver.Ver);
        // The page's relative download link is resolved against the page address.
        Assert.Equal(_url + "download/file/sample.html", ver.DL);
    }

    [Fact]
    public async Task GetSoftVer_FailsOnMissingMarkerOrShortVersion()
    {
        string blog = Page("softblog.html"), library = Page("library.html");
        var type = "text/html; charset=utf-8";

        // Each page loses one needed marker, or its version loses parts, so every reader must
        // report failure.
        Assert.False((await new SonetBlog().GetSoftVer(Add("/b1", blog.Replace("<h2>履歴</h2>", ""), Encoding.UTF8, type))).Result);
        Assert.False((await new SonetBlog().GetSoftVer(Add("/b2", blog.Replace("1.2.3.4", "1.2.3"), Encoding.UTF8, type))).Result);
        Assert.False((await new VectorRank().GetSoftVer(Add("/v1", library.Replace("/download/", "/soft/"), Encoding.UTF8, type))).Result);
        Assert.False((await new VectorRank().GetSoftVer(Add("/v2", library.Replace("1.2.3.4", "1.2"), Encoding.UTF8, type))).Result);
    }

    [Theory]
    [InlineData("text/html; charset=Shift_JIS", false)]
    [InlineData("text/html", true)]
    public async Task DetermineEncodingAsync_ReadsShiftJis(string type, bool meta)
    {
        string html = Page("library.html");
        // With meta false, the meta tag's charset is removed, so only the header names the
        // encoding.
        if (!meta)
            html = html.Replace("charset=Shift_JIS", "");
        using var client = new HttpClient();
        using var response = await client.GetAsync(Add("/enc", html, _sjis, type));

        var enc = await VectorRank.DetermineEncodingAsync(response);

        // Code page 932 is Shift_JIS.
        Assert.Equal(932, enc.CodePage);
        // The body is read again after DetermineEncodingAsync, which checks that buffering left it
        // readable and that it decodes back to the original text.
        Assert.Equal(html, enc.GetString(await response.Content.ReadAsByteArrayAsync()));
    }
}
