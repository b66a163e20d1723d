using Avalonia.Controls;
using Britetia.Avalonia.Views;
using Britetia.Services.Abstractions;

namespace Britetia.Avalonia.Services;

/// <summary>Opens URLs in the user's browser through the main window's launcher.</summary>
public sealed class LauncherService(Lazy<MainWindow> mainWindow) : ILauncherService
{
    public void Launch(string url)
    {
        if (Uri.TryCreate(url, UriKind.Absolute, out var uri))
            _ = TopLevel.GetTopLevel(mainWindow.Value)?.Launcher.LaunchUriAsync(uri);
    }
}
