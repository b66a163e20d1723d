using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Threading;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Britetia.Avalonia.Services;

/// <summary>The hosting lifetime over Avalonia's desktop lifetime: started, stopping and stopped follow the app.</summary>
public sealed class AvaloniaHostApplicationLifetime : IHostApplicationLifetime
{
    private readonly CancellationTokenSource _started = new(), _stopping = new(), _stopped = new();
    private readonly ILogger _logger;
    private readonly IClassicDesktopStyleApplicationLifetime? _desktop;

    public AvaloniaHostApplicationLifetime(ILoggerFactory loggerFactory, global::Avalonia.Controls.ApplicationLifetimes.IApplicationLifetime applicationLifetime)
    {
        _logger = loggerFactory.CreateLogger<AvaloniaHostApplicationLifetime>();
        _desktop = applicationLifetime as IClassicDesktopStyleApplicationLifetime;
        if (_desktop is null) _started.Cancel();
        else
        {
            _desktop.Startup += (_, _) => _started.Cancel();
            _desktop.Exit += (_, _) => Stop();
        }
    }

    public CancellationToken ApplicationStarted => _started.Token;
    public CancellationToken ApplicationStopping => _stopping.Token;
    public CancellationToken ApplicationStopped => _stopped.Token;

    private void Stop()
    {
        if (_stopping.IsCancellationRequested) return;
        _logger.LogInformation("Stopping.");
        _stopping.Cancel();
        _stopped.Cancel();
    }

    public void StopApplication()
    {
        if (_desktop is null) Stop();
        else Dispatcher.UIThread.Post(() => _desktop.Shutdown());
    }
}
