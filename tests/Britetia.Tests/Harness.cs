/*
 * Starts a GEarthHost on a free port and connects a real GEarthExtension to it. StartAsync returns
 * only after both sides report the connection, and DisposeAsync tears them down in order. Fakes
 * supplies the app's services to the tests: UI work runs inline, settings are defaults, and game
 * data is read from stubs/gamedata.
 */
using Britetia.Configuration;
using Britetia.Core.GameData;
using Britetia.GEarth;
using Britetia.Messages;
using Britetia.Services.Abstractions;
using GEarthStandIn;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Britetia.Tests;

/// <summary>The stand-in G-Earth on a free port with a real GEarthExtension connected to it.</summary>
public sealed class Harness : IAsyncDisposable
{
    /// <summary>
    /// Cancelled in DisposeAsync to stop the extension's RunAsync.
    /// </summary>
    private readonly CancellationTokenSource _stop = new();

    private Harness(GEarthHost host, GEarthExtension extension, ILoggerFactory loggerFactory) =>
        (Host, Extension, LoggerFactory) = (host, extension, loggerFactory);

    public GEarthHost Host { get; }
    public GEarthExtension Extension { get; }
    public ILoggerFactory LoggerFactory { get; }
    public Task Run { get; private set; } = Task.CompletedTask;

    public static async Task<Harness> StartAsync(string clientType = "NITRO")
    {
        await StartTests.RunUiJobsAsync();
        var host = new GEarthHost(GEarthHost.LoadMessages(GEarthHost.DefaultMessagesFile), TextWriter.Null) { ClientType = clientType };
        // Port 0 lets the host pick a free port, which the extension then reads back from
        // host.Port.
        host.Start(0);
        var loggerFactory = Microsoft.Extensions.Logging.LoggerFactory.Create(b => b.AddSimpleConsole().SetMinimumLevel(LogLevel.Warning));
        var extension = new GEarthExtension(new GEarthOptions { Port = host.Port }, new MessageManager(), loggerFactory);
        // Asynchronous continuations keep the code after the await below from running inside the
        // Connected event handler.
        var connected = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        extension.Connected += (_, _) => connected.TrySetResult();
        var h = new Harness(host, extension, loggerFactory);
        h.Run = extension.RunAsync(h._stop.Token);
        // WhenAny returns the first task to finish, and awaiting that task rethrows Run's fault if
        // Run ended first; after five seconds a TimeoutException is thrown instead.
        await await Task.WhenAny(connected.Task, h.Run).WaitAsync(TimeSpan.FromSeconds(5));
        // The host also has to see the connection before any test sends through it.
        await host.Connected;
        return h;
    }

    public Task<string> SendAsync(string expression) => Host.SendAsync(expression).WaitAsync(TimeSpan.FromSeconds(5));

    public Task<GamePacket> NextSentAsync(string name) => Host.NextSentAsync(name, TimeSpan.FromSeconds(5));

    public async ValueTask DisposeAsync()
    {
        _stop.Cancel();
        await Host.DisposeAsync();
        // Any fault or timeout from the run is swallowed, so that the logger factory is always
        // disposed last.
        await Run.WaitAsync(TimeSpan.FromSeconds(5)).ContinueWith(_ => { });
        LoggerFactory.Dispose();
    }
}

/// <summary>The app's services for tests: UI work runs at once, default settings, game data from stubs/gamedata.</summary>
internal sealed class Fakes : IUiContext, IClipboardService, IAppPathProvider, IConfigProvider<AppConfig>, IHostApplicationLifetime, IFigureConverterService, IGameDataLoader
{
    /// <summary>
    /// Cancelled only by StopApplication; it backs ApplicationStopping.
    /// </summary>
    private readonly CancellationTokenSource _stop = new();
    /// <summary>
    /// Holds the last text passed to SetTextAsync.
    /// </summary>
    public string Text = "";
    public void Invoke(Action action) => action();
    public Task InvokeAsync(Action action) { action(); return Task.CompletedTask; }
    public Task SetTextAsync(string text) { Text = text; return Task.CompletedTask; }
    /// <summary>
    /// Each Fakes instance gets its own new temporary folder.
    /// </summary>
    public string AppDataPath { get; } = Directory.CreateTempSubdirectory().FullName;
    public AppConfig Value { get; } = new();
    public void Load() { }
    public void Save() { }
    public CancellationToken ApplicationStarted => default;
    public CancellationToken ApplicationStopping => _stop.Token;
    public CancellationToken ApplicationStopped => default;
    public void StopApplication() => _stop.Cancel();
    public string ToModernFigure(string figure) => figure;
    /// <summary>
    /// The host argument is ignored; the file is always read from stubs/gamedata.
    /// </summary>
    public Task<string> GetAsync(string host, string file, CancellationToken cancellationToken = default) =>
        File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/gamedata", file), cancellationToken);
}
