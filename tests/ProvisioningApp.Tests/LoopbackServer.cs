/*
 * Provides an HTTP server on loopback for tests, listening on a port free at construction time. A
 * background loop takes one request at a time and stores it in `Requests` together with its body,
 * which is read as text. The handler then supplies the status and reply; with no handler, the
 * reply is 200 with "{}". Dispose closes the listener, which ends the loop.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using alroZa.Core.IoC;

namespace ProvisioningApp.Tests;

/// <summary>
/// An HTTP endpoint on 127.0.0.1 that records every request and answers through the handler.
/// </summary>
[DoNotRegisterInIoc]
public sealed class LoopbackServer : IDisposable
{
    private readonly HttpListener _listener = new();

    public LoopbackServer(Func<HttpListenerRequest, (int Status, string Body)>? handler = null)
    {
        // Binding a TcpListener to port 0 lets the system choose a free port, which is read and
        // then released for HttpListener to use.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = $"http://127.0.0.1:{port}/";
        _listener.Prefixes.Add(Url);
        _listener.Start();
        _ = Task.Run(async () =>
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // Once Dispose closes the listener, GetContextAsync throws and the loop returns.
                try { context = await _listener.GetContextAsync(); }
                catch (Exception) { return; }
                // The body is read before the handler runs, so it is recorded even though the
                // request stream can be read only once.
                var body = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
                Requests.Add((context.Request, body));
                // When there is no handler, the null-conditional call yields null and the reply
                // becomes 200 with "{}".
                var (status, reply) = handler?.Invoke(context.Request) ?? (200, "{}");
                context.Response.StatusCode = status;
                // Disposing the writer closes the response stream, which sends the response.
                await using (var writer = new StreamWriter(context.Response.OutputStream)) await writer.WriteAsync(reply);
            }
        });
    }

    public string Url { get; }

    /// <summary>
    /// BlockingCollection lets a test wait on Take until the next request is recorded.
    /// </summary>
    public BlockingCollection<(HttpListenerRequest Request, string Body)> Requests { get; } = new();

    public void Dispose() => _listener.Close();
}
