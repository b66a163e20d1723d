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
