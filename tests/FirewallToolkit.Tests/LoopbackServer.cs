/*
 * Runs a small HTTP server on loopback that returns fixed byte arrays by path. The constructor
 * picks a free port, starts the listener and leaves a background loop answering requests. A
 * one-shot timer closes the listener after a minute even if Dispose is never called. Zip builds
 * the archives that the update tests serve.
 */
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;

namespace FirewallToolkit.Tests;

/// <summary>
/// Serves fixed files at http://127.0.0.1:&lt;free port&gt;/ until disposed, one minute at most.
/// </summary>
public sealed class LoopbackServer : IDisposable
{
    private readonly HttpListener _listener = new();
    private readonly Timer _limit;

    public string Url { get; }

    public LoopbackServer(Dictionary<string, byte[]> files)
    {
        // Port 0 lets the OS choose a free port. The probe is stopped so HttpListener can bind
        // that port itself.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
        probe.Stop();
        _listener.Prefixes.Add(Url);
        _listener.Start();
        // Fires once, since the period is infinite.
        _limit = new Timer(_ => _listener.Close(), null, TimeSpan.FromMinutes(1), Timeout.InfiniteTimeSpan);
        _ = Task.Run(async () =>
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                // Closing the listener, through Dispose or the timer, makes the pending wait
                // throw, and that ends the loop.
                try { ctx = await _listener.GetContextAsync(); }
                catch (Exception) { return; }
                // The key is the path without its leading slash, so a request for /countries.zip
                // looks up "countries.zip".
                if (files.TryGetValue(ctx.Request.Url!.AbsolutePath.TrimStart('/'), out var body))
                    ctx.Response.OutputStream.Write(body);
                else
                    ctx.Response.StatusCode = 404;
                // Close sends the response: 200 with the body when one was found, otherwise an
                // empty 404.
                ctx.Response.Close();
            }
        });
    }

    /// <summary>
    /// A zip whose entries hold their own names as text.
    /// </summary>
    public static byte[] Zip(params string[] entries)
    {
        // The bytes are taken only after the archive is disposed, because disposing writes the
        // zip's closing directory. Names such as "asn/as13335.zone" become entries in folders.
        var ms = new MemoryStream();
        using (var zip = new ZipArchive(ms, ZipArchiveMode.Create))
            foreach (var name in entries)
                using (var w = new StreamWriter(zip.CreateEntry(name).Open()))
                    w.Write(name);
        return ms.ToArray();
    }

    public void Dispose()
    {
        _limit.Dispose();
        _listener.Close();
    }
}
