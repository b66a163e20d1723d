using Avalonia.Controls.Presenters;
using Avalonia.Headless;
using Avalonia.Threading;
using Avalonia.VisualTree;

using Britetia.Avalonia.Views;
using Britetia.Services.Abstractions;
using Britetia.ViewModels;

using Splat;

using Xunit;

namespace Britetia.Tests;

public class StartTests
{
    private sealed class TestApp : App
    {
        public override void OnFrameworkInitializationCompleted() { }
    }

    private static readonly Lazy<HeadlessUnitTestSession> Session =
        new(() => HeadlessUnitTestSession.StartNew(typeof(TestApp), AvaloniaTestIsolationLevel.PerAssembly));

    [Fact]
    public Task StartResolvesTheAppAndEachPageShowsItsView() => Session.Value.Dispatch(() =>
    {
        Bootstrapper.Register(["-p", "1"], global::Avalonia.Application.Current!);
        SplatRegistrations.SetupIOC();
        Assert.NotNull(Locator.Current.GetService<IApplicationManager>());
        var main = Locator.Current.GetService<MainViewModel>()!;
        Assert.Equal(["General", "Wardrobe", "Inventory", "Friends", "Chat", "Room", "Game data", "Info", "Settings"], main.Pages.Select(p => p.Title));
        var window = new MainWindow { DataContext = main };
        window.Show();
        var failed = main.Pages.Where(page =>
        {
            main.SelectedPage = page;
            Dispatcher.UIThread.RunJobs();
            var view = window.GetVisualDescendants().OfType<ContentPresenter>().FirstOrDefault(p => p.Content == page.ViewModel)?.Child;
            return view is not { IsLoaded: true } || view.GetType().Namespace != typeof(MainWindow).Namespace;
        }).Select(p => p.Title).ToList();
        Assert.True(failed.Count == 0, "No view shown for: " + string.Join(", ", failed));
    }, CancellationToken.None);
}
