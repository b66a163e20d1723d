/*
 * Covers the room sub-pages: info, avatars, visitors, bans and moderation. Build creates one
 * shared set of profile, room, operation and moderation objects over the harness. Room supplies
 * the first login line followed by the room scenario, so each test can step through entering,
 * changing and leaving a room. Assertions check view-model state and the packets sent.
 */
using System.Windows.Input;

using Britetia.Components;
using Britetia.Configuration;
using Britetia.Controllers;
using Britetia.Core;
using Britetia.Core.Game;
using Britetia.Services;
using Britetia.Services.Abstractions;
using Britetia.ViewModels;

using Xunit;

using static Britetia.Tests.GameStateTests;

namespace Britetia.Tests;

public sealed class RoomPageTests
{
    /// <summary>
    /// Also returns the Fakes instance, because the view models take it for several of their
    /// constructor parameters.
    /// </summary>
    private static (Fakes, ProfileManager, RoomManager, OperationManager, RoomModerationController) Build(Harness h)
    {
        var (f, p, r) = (new Fakes(), new ProfileManager(h.Extension, h.LoggerFactory), new RoomManager(h.Extension, h.LoggerFactory));
        var ops = new OperationManager(f, new XabbotComponent(h.LoggerFactory, h.Extension, p, r));
        return (f, p, r, ops, new RoomModerationController(h.Extension, f, ops, p, r));
    }

    /// <summary>
    /// Only the first login line precedes the room lines, so an index such as Room[2] points at a
    /// room scenario line shifted by one.
    /// </summary>
    private static string[] Room => [Lines("login.txt")[0], .. Lines("room.txt")];

    [Fact]
    public async Task InfoLoadsWhileEnteringThenShowsDataUntilLeft()
    {
        await using var h = await Harness.StartAsync();
        var (_, _, room, _, _) = Build(h);
        var info = new RoomInfoViewModel(h.Extension, room);
        // Replaying only the first two lines leaves the room entered but its data not yet
        // received, so IsLoading is still true.
        await Replay(h, Room[..2]);
        Assert.True(info.IsInRoom && info.IsLoading);
        await Replay(h, Room[2]);
        Assert.Equal(("Test Room", false), (info.Data!.Name, info.IsLoading));
        Assert.EndsWith("/hhus/12345.png", info.ThumbnailUrl);
        await Replay(h, "{in:CloseConnection}");
        Assert.False(info.IsInRoom || info.Data is not null);
    }

    [Fact]
    public async Task AvatarsListUsersAndKickFollowsSelfOwnerAndControllerRights()
    {
        await using var h = await Harness.StartAsync();
        var (f, profile, room, ops, mod) = Build(h);
        var vm = new RoomAvatarsViewModel(h.Extension, f, f, null!, null!, null!, ops, null!, mod, null!, profile, room, null!);
        await Replay(h, Room);
        Assert.Equal(["Tester", "Alice"], vm.Avatars.Select(a => a.Name));
        var kick = (ICommand)vm.KickCmd;
        vm.SelectedAvatar = vm.Avatars[0];
        Assert.False(kick.CanExecute(null));
        vm.SelectedAvatar = vm.Avatars[1];
        Assert.True(kick.CanExecute(null));
        // Replaying the room data with the owner changed from Tester to Dave removes the user's
        // own-room rights. Kick stays disabled until the controller packet below arrives.
        await Replay(h, Room[2].Replace("{i:1}{s:\"Tester\"}", "{i:9}{s:\"Dave\"}"));
        Assert.False(kick.CanExecute(null));
        await Replay(h, "{in:YouAreController}{i:12345}{i:1}");
        Assert.True(kick.CanExecute(null));
        kick.Execute(null);
        // The KickUser packet carries the selected avatar's id, 2 here.
        Assert.Equal(2, (await h.NextSentAsync("KickUser")).Reader().ReadInt());
    }

    [Fact]
    public async Task VisitorsCountVisitsFilterAndClearOnLeaving()
    {
        await using var h = await Harness.StartAsync();
        var (f, profile, room, _, _) = Build(h);
        var vm = new RoomVisitorsViewModel(f, h.LoggerFactory, f, h.Extension, profile, room);
        // After the full room, a removal is followed by a second replay of Room[5]. This is
        // expected to leave a single visitor with two visits and a recorded leave time.
        await Replay(h, [.. Room, "{in:UserRemove}{s:\"1\"}", Room[5]]);
        var alice = Assert.Single(vm.Visitors);
        Assert.True(alice.LastLeft is not null && alice.Visits == 2);
        vm.FilterText = "bob";
        Assert.Empty(vm.Visitors);
        // Leaving clears the list. Resetting the filter afterwards shows the list is truly empty
        // rather than just filtered.
        await Replay(h, "{in:CloseConnection}");
        vm.FilterText = "";
        Assert.Empty(vm.Visitors);
    }

    [Fact]
    public async Task BansLoadFilterAndUnbanSelected()
    {
        await using var h = await Harness.StartAsync();
        var (f, _, room, ops, mod) = Build(h);
        var bans = new RoomBansViewModel(h.LoggerFactory, f, null!, ops, h.Extension, room, mod);
        ((ICommand)bans.LoadCommand).Execute(null);
        await h.NextSentAsync("GetBannedUsersFromRoom");
        await Replay(h, "{in:BannedUsersFromRoom}{i:0}{i:2}{i:5}{s:\"ann\"}{i:6}{s:\"bob\"}");
        while (bans.IsLoading) await Task.Delay(10);
        bans.Filter = "BO";
        ((ICommand)bans.UnbanSelectedCommand).Execute(bans.BanTable.ToList());
        Assert.Equal(6, (await h.NextSentAsync("UnbanUserFromRoom")).Reader().ReadInt());
        while (ops.IsRunning) await Task.Delay(10);
        bans.Filter = "";
        Assert.Equal("ann", Assert.Single(bans.BanTable).Name);
        Assert.False(bans.IsEmpty);
    }

    [Fact]
    public async Task ModerationCancelledMidwayStopsSending()
    {
        await using var h = await Harness.StartAsync();
        var (_, _, _, ops, mod) = Build(h);
        var run = mod.Kick([new Avatar { Id = 1 }, new Avatar { Id = 2 }]);
        await h.NextSentAsync("KickUser");
        Assert.True(ops.Cancel());
        Assert.False(await run);
        // After the wait, only the first KickUser should appear among the sent packets.
        await Task.Delay(600);
        Assert.Single(h.Host.Sent, p => p.Name == "KickUser");
    }
}
