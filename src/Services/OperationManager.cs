using Britetia.Components;
using Britetia.Services.Abstractions;

using Microsoft.Extensions.Hosting;

using ReactiveUI;

namespace Britetia.Services;

/// <summary>Runs one cancellable operation at a time; the running one is cancelled when the program stops.</summary>
public sealed class OperationManager(IHostApplicationLifetime hostApplicationLifetime, XabbotComponent xabbotComponent)
    : ReactiveObject, IOperationManager
{
    private CancellationTokenSource? _cts;
    private bool _isRunning;
    private string _status = "";

    public bool IsRunning { get => _isRunning; private set => this.RaiseAndSetIfChanged(ref _isRunning, value); }
    public string Status { get => _status; set => this.RaiseAndSetIfChanged(ref _status, value); }

    public async Task<bool> RunAsync(string name, Func<CancellationToken, Task> work)
    {
        var cts = CancellationTokenSource.CreateLinkedTokenSource(hostApplicationLifetime.ApplicationStopping);
        if (Interlocked.CompareExchange(ref _cts, cts, null) is not null)
        {
            xabbotComponent.ShowMessage("An operation is already running.");
            return false;
        }
        Status = name;
        IsRunning = true;
        try
        {
            await work(cts.Token);
            return true;
        }
        catch (OperationCanceledException) when (cts.IsCancellationRequested)
        {
            xabbotComponent.ShowMessage($"{name}: cancelled.");
            return false;
        }
        finally
        {
            _cts = null;
            cts.Dispose();
            IsRunning = false;
            Status = "";
        }
    }

    public bool Cancel()
    {
        var cts = _cts;
        if (cts is null) return false;
        cts.Cancel();
        return true;
    }
}
