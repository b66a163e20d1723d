using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Input.Platform;
using Britetia.Services.Abstractions;

namespace Britetia.Avalonia.Services;

/// <summary>Puts text on the clipboard of the program's main window.</summary>
public sealed class ClipboardService(global::Avalonia.Application application, IUiContext uiContext) : IClipboardService
{
    public async Task SetTextAsync(string text)
    {
        var tcs = new TaskCompletionSource();
        await uiContext.InvokeAsync(async () =>
        {
            try
            {
                var window = (application.ApplicationLifetime as IClassicDesktopStyleApplicationLifetime)?.MainWindow;
                if (TopLevel.GetTopLevel(window)?.Clipboard is { } clipboard)
                    await clipboard.SetTextAsync(text);
                tcs.SetResult();
            }
            catch (Exception ex) { tcs.SetException(ex); }
        });
        await tcs.Task;
    }
}
