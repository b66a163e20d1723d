using Britetia.GEarth;
using Britetia.Messages;
using GEarthStandIn;
using Microsoft.Extensions.Logging;

namespace Britetia.Tests;

/// <summary>The stand-in G-Earth on a free port with a real GEarthExtension connected to it.</summary>
public sealed class Harness : IAsyncDisposable
{
    private readonly CancellationTokenSource _stop = new();

    private Harness(GEarthHost host, GEarthExtension extension, ILoggerFactory loggerFactory) =>
        (Host, Extension, LoggerFactory) = (host, extension, loggerFactory);

    public GEarthHost Host { get; }
    public GEarthExtension Extension { get; }
    public ILoggerFactory LoggerFactory { get; }
    public Task Run { get; private set; } = Task.CompletedTask;

    public static async Task<Harness> StartAsync(string clientType = "NITRO")
    {
        var host = new GEarthHost(GEarthHost.LoadMessages(GEarthHost.DefaultMessagesFile), TextWriter.Null) { ClientType = clientType };
        await host.StartAsync(0);
        var loggerFactory = Microsoft.Extensions.Logging.LoggerFactory.Create(b => b.AddSimpleConsole().SetMinimumLevel(LogLevel.Warning));
        var extension = new GEarthExtension(new GEarthOptions { Port = host.Port }, new MessageManager(), loggerFactory);
        var connected = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        extension.Connected += (_, _) => connected.TrySetResult();
        var h = new Harness(host, extension, loggerFactory);
        h.Run = extension.RunAsync(h._stop.Token);
        await await Task.WhenAny(connected.Task, h.Run).WaitAsync(TimeSpan.FromSeconds(5));
        await host.Connected;
        return h;
    }

    public Task<string> SendAsync(string expression) => Host.SendAsync(expression).WaitAsync(TimeSpan.FromSeconds(5));

    public Task<GamePacket> NextSentAsync(string name) => Host.NextSentAsync(name, TimeSpan.FromSeconds(5));

    public async ValueTask DisposeAsync()
    {
        _stop.Cancel();
        await Host.DisposeAsync();
        await Run.WaitAsync(TimeSpan.FromSeconds(5)).ContinueWith(_ => { });
        LoggerFactory.Dispose();
    }
}
