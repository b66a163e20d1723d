using Britetia.Configuration;
using Britetia.Core.Game;
using Britetia.Services;
using Britetia.Services.Abstractions;
using Britetia.ViewModels;

using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging.Abstractions;

using Splat;

using Xunit;

namespace Britetia.Tests;

public sealed class SettingsChatTests
{
    private sealed class TempPath : IAppPathProvider
    {
        public string AppDataPath { get; } = Directory.CreateTempSubdirectory().FullName;
    }

    private sealed class Lifetime : IHostApplicationLifetime
    {
        private readonly CancellationTokenSource _stopping = new();
        public CancellationToken ApplicationStarted => default;
        public CancellationToken ApplicationStopping => _stopping.Token;
        public CancellationToken ApplicationStopped => default;
        public void StopApplication() => _stopping.Cancel();
    }

    private sealed class Inline : IUiContext, IClipboardService
    {
        public string Text = "";
        public void Invoke(Action action) => action();
        public Task InvokeAsync(Action action) { action(); return Task.CompletedTask; }
        public Task SetTextAsync(string text) { Text = text; return Task.CompletedTask; }
    }

    [Fact]
    public void ChangedSettingIsSavedOnStopAndLoadedByNewProvider()
    {
        var path = new TempPath();
        var lifetime = new Lifetime();
        var provider = new AppConfigProvider(path, lifetime, NullLoggerFactory.Instance);
        provider.Value.Timing.Modern.ModerationInterval = 1230;
        provider.Value.Chat.Log.Pets = true;
        lifetime.StopApplication();

        var loaded = new AppConfigProvider(path, new Lifetime(), NullLoggerFactory.Instance).Value;
        Assert.Equal(1230, loaded.Timing.Modern.ModerationInterval);
        Assert.True(loaded.Chat.Log.Pets);
        File.WriteAllText(Path.Combine(path.AppDataPath, "config.json"), "{");
        Assert.Equal(500, new AppConfigProvider(path, new Lifetime(), NullLoggerFactory.Instance).Value.Timing.Modern.ModerationInterval);
    }

    [Fact]
    public void InfoShowsNameAndVersion()
    {
        var info = new InfoPageViewModel();
        Assert.Equal(("Britetia", "1.0.0"), (info.Name, info.Version));
    }
}
