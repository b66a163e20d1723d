/*
 * Runs under Avalonia's headless platform. A shared session hosts a TestApp whose startup is
 * emptied, so the tests register services and build the window themselves. One test resolves the
 * app through the Splat locator, shows each page and clicks the furni refresh button. The other
 * test checks avatar URL building and text converters without any UI.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Input;
using Avalonia.Headless;
using Avalonia.Threading;
using Avalonia.VisualTree;

using Britetia.Avalonia.Controls;
using Britetia.Avalonia.Converters;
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
        /// <summary>
        /// Left empty so the headless session opens no window of its own, and the test builds and
        /// shows MainWindow itself.
        /// </summary>
        public override void OnFrameworkInitializationCompleted() { }
    }

    /// <summary>
    /// The Lazy starts one session for the assembly on first use and shares it. That includes
    /// callers in other classes that go through RunUiJobsAsync.
    /// </summary>
    private static readonly Lazy<HeadlessUnitTestSession> Session =
        new(() => HeadlessUnitTestSession.StartNew(typeof(TestApp), AvaloniaTestIsolationLevel.PerAssembly));

    // Makes the session's thread Avalonia's UI thread (the harness calls it first) and runs the UI work waiting.
    internal static Task RunUiJobsAsync() => Session.Value.Dispatch(() => Dispatcher.UIThread.RunJobs(), CancellationToken.None);

    [Fact]
    public Task StartResolvesTheAppAndEachPageShowsItsView() => Session.Value.Dispatch(() =>
    {
        // Registers with sample command-line arguments and the current application before SetupIOC
        // builds the container.
        Bootstrapper.Register(["-p", "1"], global::Avalonia.Application.Current!);
        SplatRegistrations.SetupIOC();
        Assert.NotNull(Locator.Current.GetService<IApplicationManager>());
        Assert.Subset(Locator.Current.GetService<Command.CommandManager>()!.Usages.ToHashSet(), new HashSet<string> { "/app", "/help", "/ct" });
        var main = Locator.Current.GetService<MainViewModel>()!;
        Assert.Equal(["General", "Wardrobe", "Inventory", "Friends", "Chat", "Room", "Game data", "Info", "Settings"], main.Pages.Select(p => p.Title));
        var window = new MainWindow { DataContext = main };
        window.Show();
        // Selecting each page and running UI jobs should produce a loaded view from MainWindow's
        // namespace. The titles of pages that fail are collected so one assertion can name them
        // all.
        var failed = main.Pages.Where(page =>
        {
            main.SelectedPage = page;
            Dispatcher.UIThread.RunJobs();
            var view = window.GetVisualDescendants().OfType<ContentPresenter>().FirstOrDefault(p => p.Content == page.ViewModel)?.Child;
            return view is not { IsLoaded: true } || view.GetType().Namespace != typeof(MainWindow).Namespace;
        }).Select(p => p.Title).ToList();
        Assert.True(failed.Count == 0, "No view shown for: " + string.Join(", ", failed));
        // The furni list's refresh button takes a click: the refresh drops a row that is not in the room.
        var furni = Locator.Current.GetService<RoomFurniViewModel>()!;
        furni.FilterArea = (new(0, 0), new(1, 1));
        window.Content = new RoomFurniListView { DataContext = furni };
        furni.Furni.Add(new(new(), furni.Gifts.GameData));
        Dispatcher.UIThread.RunJobs();
        // The first Button inside the split button is its clickable part. Its centre is translated
        // to window coordinates for the simulated press and release.
        var part = window.GetVisualDescendants().OfType<BoundToggleSplitButton>().Single().GetVisualDescendants().OfType<Button>().First();
        var center = part.TranslatePoint(new Rect(part.Bounds.Size).Center, window)!.Value;
        window.MouseDown(center, MouseButton.Left);
        window.MouseUp(center, MouseButton.Left);
        Assert.Empty(furni.Furni);
    }, CancellationToken.None);

    [Fact]
    public void AvatarUrlAndTextConvertersFollowTheirRules()
    {
        // The figure is URL-encoded and headonly is added only when requested. An empty figure
        // falls back to the user name, and with neither value the result is null.
        Assert.Equal("https://www.habbo.com/habbo-imaging/avatarimage?figure=hd-1%2F2&direction=4&head_direction=4&headonly=1&size=m",
            AvatarImage.BuildUrl(null, "hd-1/2", "bob", 4, true));
        Assert.EndsWith("?user=bob&direction=2&head_direction=2&size=m", AvatarImage.BuildUrl(null, "", "bob", 2, false));
        Assert.Null(AvatarImage.BuildUrl(null, null, null, 2, false));
        var text = new MultiValueConverter { Converters = { new HabboStringConverter(), new WhitespaceNewlineConverter { Threshold = 3 } } };
        // The first converter decodes the entities and drops the trailing control character. The
        // second, with threshold 3, turns the three-space run and the carriage return into
        // newlines while the two-space gap stays.
        Assert.Equal("<a> & b\nc  d\ne", text.Convert("&lt;a&gt; &amp; b   c  d\re\u0002", typeof(string), null, null!));
    }
}
