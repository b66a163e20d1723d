using Britetia.Controllers;
using Britetia.Core;
using Britetia.Core.Game;
using Britetia.Services;
using Britetia.Services.Abstractions;
using Britetia.ViewModels;

using Microsoft.Extensions.Logging.Abstractions;

using Splat;

using Xunit;

namespace Britetia.Tests;

public sealed class SettingsChatTests
{
    [Fact]
    public void ChangedSettingIsSavedOnStopAndLoadedByNewProvider()
    {
        var f = new Fakes();
        new AppConfigProvider(f, f, NullLoggerFactory.Instance).Value.Chat.Log.Pets = true;
        f.StopApplication();
        Assert.True(new AppConfigProvider(f, new Fakes(), NullLoggerFactory.Instance).Value.Chat.Log.Pets);
    }

    [Fact]
    public async Task ChangedTimingIsTheNextOperationsInterval()
    {
        await using var h = await Harness.StartAsync();
        var f = new Fakes();
        var furni = new RoomFurniController(h.Extension, f, new OperationManager(f, null!),
            new ProfileManager(h.Extension, h.LoggerFactory), new RoomManager(h.Extension, h.LoggerFactory));
        f.Value.Timing.Modern.FurniToggleInterval = 700;
        var watch = System.Diagnostics.Stopwatch.StartNew();
        Assert.True(await furni.ToggleAsync([new Furni { Id = 1 }, new Furni { Id = 2 }]));
        Assert.InRange(watch.ElapsedMilliseconds, 690, 5000);
    }

    [Fact]
    public async Task EachLogSwitchKeepsOrDropsItsKind()
    {
        await using var h = await Harness.StartAsync();
        var ui = new Fakes();
        Locator.CurrentMutable.RegisterConstant<IUiContext>(ui);
        var profile = new ProfileManager(h.Extension, h.LoggerFactory);
        var room = new RoomManager(h.Extension, h.LoggerFactory);
        var state = new GameStateService(h.Extension, null!, profile, null!, null!, room, new TradeManager(h.Extension, profile, room, h.LoggerFactory), h.LoggerFactory);
        var chat = new ChatPageViewModel(ui, ui, state, ui, room, profile);
        var log = ui.Value.Chat.Log;

        async Task<string[]> Feed(bool on)
        {
            chat.Lines.Clear();
            (log.Normal, log.Wired, log.Bots, log.UserEntry) = (on, on, on, on);
            (log.Whispers, log.Pets, log.Trades) = (!on, !on, !on);
            await h.SendAsync("{in:Users}{i:3}"
                + "{i:2}{s:\"alice\"}{s:\"\"}{s:\"hr-100\"}{i:0}{i:1}{i:1}{s:\"0.0\"}{i:2}{i:1}{s:\"F\"}{i:-1}{i:-1}{s:\"\"}{s:\"\"}{i:0}{b:false}"
                + "{i:3}{s:\"rex\"}{s:\"\"}{s:\"1 2 3\"}{i:1}{i:2}{i:2}{s:\"0.0\"}{i:2}{i:2}{i:1}{i:2}{s:\"alice\"}{i:0}{b:false}{b:false}{b:false}{b:false}{b:false}{b:false}{i:1}{s:\"\"}"
                + "{i:4}{s:\"robo\"}{s:\"\"}{s:\"hr-1\"}{i:2}{i:3}{i:3}{s:\"0.0\"}{i:2}{i:4}{s:\"M\"}{i:2}{s:\"alice\"}{i:0}");
            foreach (var (name, index, text) in new[] { ("Chat", 0, "hello"), ("Whisper", 0, "psst"), ("Chat", 1, "woof"), ("Chat", 2, "beep"), ("Chat", 99, "wired") })
                await h.SendAsync($"{{in:{name}}}{{i:{index}}}{{s:\"{text}\"}}{{i:0}}{{i:0}}{{i:0}}{{i:0}}");
            await h.SendAsync("{in:TradingOpen}{i:1}{i:1}{i:2}{i:1}");
            await h.SendAsync("{in:TradingClose}{i:1}{i:0}");
            await h.SendAsync("{in:UserRemove}{s:\"0\"}");
            return [.. chat.Lines.Select(l => l.Text)];
        }

        Assert.Equal(["entered the room", "hello", "beep", "wired", "left the room"], await Feed(true));
        Assert.Equal(["psst", "woof", "trade opened", "trade closed"], await Feed(false));
        chat.Selected.Add(chat.Lines[0]);
        ((System.Windows.Input.ICommand)chat.CopyCmd).Execute(null);
        Assert.EndsWith("] alice: psst", ui.Text);
    }
}
