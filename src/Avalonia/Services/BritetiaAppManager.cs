using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;

using Britetia.Avalonia.Views;
using Britetia.Core;
using Britetia.Core.Game;
using Britetia.Core.GameData;
using Britetia.Extension;
using Britetia.Services.Abstractions;
using Britetia.ViewModels;

using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Britetia.Avalonia.Services;

/// <summary>Shows the main window, runs the extension in the background and loads the game data on each hotel connection.</summary>
public sealed class BritetiaAppManager(ILoggerFactory loggerFactory, IHostApplicationLifetime hostApplicationLifetime,
    global::Avalonia.Controls.ApplicationLifetimes.IApplicationLifetime applicationLifetime, global::Avalonia.Application application, MainViewModel mainViewModel,
    Lazy<MainWindow> mainWindow, IUiContext uiContext, IRemoteExtension remoteExtension,
    IGameDataManager gameDataManager, ProfileManager profileManager) : IApplicationManager
{
    private readonly ILogger _logger = loggerFactory.CreateLogger<BritetiaAppManager>();

    public void Start()
    {
        var window = mainWindow.Value;
        window.DataContext = mainViewModel;
        if (applicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
            desktop.MainWindow = window;
        window.Show();

        remoteExtension.Connected += (_, e) =>
        {
            uiContext.Invoke(() => (application.Resources["IsModern"], application.Resources["IsOrigins"]) = (e.ClientType.IsModern(), !e.ClientType.IsModern()));
            _ = gameDataManager.LoadAsync(e.Host);
        };
        profileManager.Updated += (_, user) => uiContext.Invoke(() => window.Title = $"Britetia - {user.Name}");

        Task.Run(async () =>
        {
            try { await remoteExtension.RunAsync(hostApplicationLifetime.ApplicationStopping); }
            catch (Exception ex) { _logger.LogError(ex, "The extension stopped with an error."); }
            hostApplicationLifetime.StopApplication();
        });
    }

    public void BringToFront() => uiContext.Invoke(() =>
    {
        var window = mainWindow.Value;
        if (window.WindowState == WindowState.Minimized) window.WindowState = WindowState.Normal;
        window.Activate();
    });

    public void Flash() => uiContext.Invoke(() =>
    {
        if (!mainWindow.Value.IsActive) mainWindow.Value.Activate();
    });
}
