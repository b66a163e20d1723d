/*
 * Lets at most one cancellable operation run at a time, using the _cts slot. RunAsync claims the
 * slot atomically, exposes the operation's name and running state as bindable properties, and
 * frees the slot in finally. Cancel signals whichever run holds the slot.
 */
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

    public bool IsRunning { get; private set => this.RaiseAndSetIfChanged(ref field, value); }
    public string Status { get; set => this.RaiseAndSetIfChanged(ref field, value); } = "";

    public async Task<bool> RunAsync(string name, Func<CancellationToken, Task> work)
    {
        // The token source is linked to ApplicationStopping, so host shutdown cancels the work
        // just as Cancel does.
        using var cts = CancellationTokenSource.CreateLinkedTokenSource(hostApplicationLifetime.ApplicationStopping);
        // CompareExchange stores cts only when the slot is null. A non-null result means another
        // run owns the slot, so this call returns false and leaves Status alone.
        if (Interlocked.CompareExchange(ref _cts, cts, null) is not null)
        {
            xabbotComponent.ShowMessage("An operation is already running.");
            return false;
        }
        (Status, IsRunning) = (name, true);
        try
        {
            await work(cts.Token);
            return true;
        }
        catch (OperationCanceledException) when (cts.IsCancellationRequested)
        {
            // Only a cancellation of this run's token is reported here; an
            // OperationCanceledException from any other source propagates.
            xabbotComponent.ShowMessage($"{name}: cancelled.");
            return false;
        }
        finally
        {
            // Emptying the slot lets the next RunAsync claim it. The using statement disposes cts
            // after finally has run.
            _cts = null;
            (IsRunning, Status) = (false, "");
        }
    }

    public bool Cancel()
    {
        var cts = _cts;
        cts?.Cancel();
        return cts is not null;
    }
}
