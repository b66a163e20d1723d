using System.Windows.Input;

using Britetia.Components;
using Britetia.Configuration;
using Britetia.Controllers;
using Britetia.Core;
using Britetia.Core.Game;
using Britetia.Services;
using Britetia.Services.Abstractions;
using Britetia.ViewModels;

using Microsoft.Extensions.Hosting;

using Xunit;

namespace Britetia.Tests;

public sealed class RoomPageTests
{
    private sealed class Fake : IUiContext, IConfigProvider<AppConfig>, IHostApplicationLifetime
    {
        public AppConfig Value { get; } = new();
        public void Load() { }
        public void Save() { }
        public void Invoke(Action action) => action();
        public Task InvokeAsync(Action action) { action(); return Task.CompletedTask; }
        public CancellationToken ApplicationStarted => default;
        public CancellationToken ApplicationStopping => default;
        public CancellationToken ApplicationStopped => default;
        public void StopApplication() { }
    }

    private sealed record Game(Fake Fake, ProfileManager Profile, RoomManager Room, OperationManager Ops, RoomModerationController Moderation);

    private static Game Build(Harness h)
    {
        var f = new Fake();
        var profile = new ProfileManager(h.Extension, h.LoggerFactory);
        var room = new RoomManager(h.Extension, h.LoggerFactory);
        var ops = new OperationManager(f, new XabbotComponent(h.LoggerFactory, h.Extension, profile, room));
        return new(f, profile, room, ops, new RoomModerationController(h.Extension, f, ops, profile, room));
    }

    private static async Task Until(Func<bool> condition)
    {
        for (var i = 0; !condition(); i++)
        {
            Assert.True(i < 100, "timed out");
            await Task.Delay(20);
        }
    }

    private static string[] Lines(string scenario) =>
        [.. File.ReadLines(Path.Combine(AppContext.BaseDirectory, "scenarios", scenario)).Where(l => l.Length > 0 && l[0] != '#')];

    private static async Task Replay(Harness h, params IEnumerable<string> lines)
    {
        foreach (var line in lines) await h.SendAsync(line);
    }

    [Fact]
    public async Task InfoLoadsWhileEnteringThenShowsDataUntilLeft()
    {
        await using var h = await Harness.StartAsync();
        var g = Build(h);
        var info = new RoomInfoViewModel(h.Extension, g.Room);
        var room = Lines("room.txt");
        await Replay(h, room[0]);
        Assert.True(info.IsInRoom && info.IsLoading && info.Data is null);
        await Replay(h, room[1]);
        Assert.Equal(("Test Room", false), (info.Data!.Name, info.IsLoading));
        Assert.EndsWith("/hhus/12345.png", info.ThumbnailUrl);
        await Replay(h, "{in:CloseConnection}");
        Assert.False(info.IsInRoom || info.Data is not null);
    }

    [Fact]
    public async Task AvatarsListUsersAndKickSendsKickUser()
    {
        await using var h = await Harness.StartAsync();
        var g = Build(h);
        var vm = new RoomAvatarsViewModel(h.Extension, g.Fake, g.Fake, null!, null!, null!, g.Ops, null!, g.Moderation, null!, g.Profile, g.Room, null!);
        await Replay(h, [Lines("login.txt")[0], .. Lines("room.txt")]);
        Assert.Equal(["Tester", "Alice"], vm.Avatars.Select(a => a.Name));
        vm.SelectedAvatar = vm.Avatars[0];
        Assert.False(((ICommand)vm.KickCmd).CanExecute(null));
        vm.SelectedAvatar = vm.Avatars[1];
        ((ICommand)vm.KickCmd).Execute(null);
        Assert.Equal(2, (await h.NextSentAsync("KickUser")).Reader().ReadInt());
    }

    [Fact]
    public async Task VisitorsCountVisitsFilterAndClearOnLeaving()
    {
        await using var h = await Harness.StartAsync();
        var g = Build(h);
        var vm = new RoomVisitorsViewModel(g.Fake, h.LoggerFactory, g.Fake, h.Extension, g.Profile, g.Room);
        await Replay(h, [Lines("login.txt")[0], .. Lines("room.txt"), "{in:UserRemove}{s:\"1\"}"]);
        var alice = Assert.Single(vm.Visitors);
        Assert.NotNull(alice.LastLeft);
        await Replay(h, "{in:Users}{i:1}{i:2}{s:\"Alice\"}{s:\"\"}{s:\"\"}{i:1}{i:6}{i:6}{s:\"0.0\"}{i:4}{i:1}{s:\"F\"}{i:-1}{i:-1}{s:\"\"}{s:\"\"}{i:50}{b:false}");
        Assert.Equal(2, alice.Visits);
        vm.FilterText = "bob";
        Assert.Empty(vm.Visitors);
        vm.FilterText = "ALI";
        Assert.Single(vm.Visitors);
        await Replay(h, "{in:CloseConnection}");
        Assert.Empty(vm.Visitors);
    }

    [Fact]
    public async Task BansLoadFilterAndUnbanSelected()
    {
        await using var h = await Harness.StartAsync();
        var g = Build(h);
        var bans = new RoomBansViewModel(h.LoggerFactory, g.Fake, null!, g.Ops, h.Extension, g.Room, g.Moderation);
        ((ICommand)bans.LoadCommand).Execute(null);
        await h.NextSentAsync("GetBannedUsersFromRoom");
        await h.SendAsync("{in:BannedUsersFromRoom}{i:0}{i:2}{i:5}{s:\"ann\"}{i:6}{s:\"bob\"}");
        await Until(() => bans.BanTable.Count == 2 && !bans.IsLoading);
        bans.Filter = "BO";
        ((ICommand)bans.UnbanSelectedCommand).Execute(bans.BanTable.ToList());
        Assert.Equal(6, (await h.NextSentAsync("UnbanUserFromRoom")).Reader().ReadInt());
        await Until(() => bans.BanTable.Count == 0);
        Assert.False(bans.IsEmpty);
        bans.Filter = "";
        Assert.Equal("ann", Assert.Single(bans.BanTable).Name);
    }

    [Fact]
    public async Task ModerationCancelledMidwayStopsSending()
    {
        await using var h = await Harness.StartAsync();
        var g = Build(h);
        var run = g.Moderation.Kick([new Avatar { Id = 1 }, new Avatar { Id = 2 }, new Avatar { Id = 3 }]);
        Assert.Equal(1, (await h.NextSentAsync("KickUser")).Reader().ReadInt());
        Assert.True(g.Ops.Cancel());
        Assert.False(await run);
        await Task.Delay(700);
        Assert.Single(h.Host.Sent, p => p.Name == "KickUser");
    }
}
