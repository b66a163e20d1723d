using Avalonia.Threading;
using Britetia.Services.Abstractions;

namespace Britetia.Avalonia.Services;

public sealed class AvaloniaUiContext : IUiContext
{
    public void Invoke(Action action)
    {
        if (Dispatcher.UIThread.CheckAccess()) action();
        else Dispatcher.UIThread.Post(action);
    }

    public Task InvokeAsync(Action action) => Dispatcher.UIThread.InvokeAsync(action).GetTask();
}
