/*
 * Drives the friends and wardrobe view models against a live harness, with dialogs that always
 * confirm. The friends test replays login.txt, narrows the list with the online-only switch and
 * the filter text, and sends remove and follow commands. It then checks that the list changes only
 * when a server update arrives. The wardrobe test imports outfits through a request and reply,
 * adds the current figure, then removes, wears and rotates outfits. Finally it reloads the saved
 * wardrobe from disk through a fresh repository.
 */
using System.Reflection;
using System.Windows.Input;
using Britetia.Core;
using Britetia.Core.Game;
using Britetia.Services;
using Britetia.Services.Abstractions;
using Britetia.ViewModels;
using HanumanInstitute.MvvmDialogs;
using HanumanInstitute.MvvmDialogs.Avalonia;
using ReactiveUI.Primitives;
using Xunit;
using static Britetia.Tests.GameStateTests;

namespace Britetia.Tests;

public class FriendsWardrobeTests
{
    /// <summary>
    /// The figure that AddCurrentFigureCmd is expected to add once login.txt has been replayed.
    /// </summary>
    private const string Fig = "hd-180-1.ch-210-66.lg-270-82";
    /// <summary>
    /// A single temporary folder for the whole class, shared by both repositories the wardrobe test
    /// builds.
    /// </summary>
    private static readonly string Dir = Directory.CreateTempSubdirectory().FullName;

    public class Yes : DispatchProxy
    {
        /// <summary>
        /// Answers true to ShowFrameworkDialogAsync, so every confirmation dialog is accepted, and
        /// returns null from every other member.
        /// </summary>
        protected override object? Invoke(MethodInfo? m, object?[]? a) => m!.Name == "ShowFrameworkDialogAsync" ? Task.FromResult<object?>(true) : null;
    }

    /// <summary>
    /// Each access builds a new DialogService over a fresh proxy.
    /// </summary>
    private static IDialogService Dialogs => new DialogService(DispatchProxy.Create<IDialogManager, Yes>());

    [Fact]
    public async Task FriendsFilterRemoveFollowAndFollowTheGame()
    {
        await using var h = await Harness.StartAsync();
        var vm = new FriendsPageViewModel(new Fakes(), Dialogs, h.Extension, new Fakes(), new FriendManager(h.Extension, h.LoggerFactory));
        Assert.True(vm.IsLoading);
        await Replay(h, Lines("login.txt"));
        Assert.False(vm.IsLoading);
        // The filter trace starts from three friends; online-only drops offline Carol, and then
        // filter text "O" keeps only Bob, so matching ignores case.
        Assert.Equal(["Alice", "Bob", "Carol"], vm.Friends.Select(f => f.Name));
        vm.ShowOnlineOnly = true;
        Assert.Equal(["Alice", "Bob"], vm.Friends.Select(f => f.Name));
        vm.FilterText = "O";
        Assert.Equal(["Bob"], vm.Friends.Select(f => f.Name));

        vm.Selection.Source = vm.Friends.ToList();
        vm.Selection.Select(0);
        ((ICommand)vm.RemoveFriendsCmd).Execute(null);
        var r = (await h.NextSentAsync("RemoveFriend")).Reader();
        // Removing the selected friend, Bob, sends RemoveFriend with the ints 1 and 3, and 3 is
        // the id that FollowFriend sends next.
        Assert.Equal([1, 3], [r.ReadInt(), r.ReadInt()]);
        // Bob remains in the list after the remove command; only the FriendListUpdate below takes
        // him out.
        Assert.Single(vm.Friends);
        ((ICommand)vm.FollowFriendCmd).Execute(vm.Friends[0]);
        Assert.Equal(3, (await h.NextSentAsync("FollowFriend")).Reader().ReadInt());
        await h.SendAsync("{in:FriendListUpdate}{i:0}{i:1}{i:-1}{i:3}");
        Assert.Empty(vm.Friends);
    }

    [Fact]
    public async Task WardrobeImportAddRemoveWearRotateAndReload()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Dir);
        await using var h = await Harness.StartAsync();
        var state = new GameStateService(h.Extension, null!, new ProfileManager(h.Extension, h.LoggerFactory), null!, null!, null!, null!, h.LoggerFactory);
        var vm = new WardrobePageViewModel(h.Extension, Dialogs, new JsonWardrobeRepository(h.LoggerFactory), new Fakes(), state);
        Assert.NotEmpty(vm.EmptyStatus);

        // The import has to be running before the Wardrobe reply arrives, so it is started first
        // and awaited only after the reply has been sent.
        var import = vm.ImportWardrobeCmd.Execute().ToTask();
        await h.NextSentAsync("GetWardrobe");
        await h.SendAsync("{in:Wardrobe}{i:0}{i:2}{i:1}{s:\"hd-1\"}{s:\"M\"}{i:2}{s:\"hd-2\"}{s:\"F\"}");
        await import;
        await Replay(h, Lines("login.txt"));
        ((ICommand)vm.AddCurrentFigureCmd).Execute(null);
        ((ICommand)vm.AddCurrentFigureCmd).Execute(null);
        // Adding the current figure twice leaves only one Fig entry, after the two imported
        // outfits.
        Assert.Equal([("hd-1", Gender.Male), ("hd-2", Gender.Female), (Fig, Gender.Male)], vm.Outfits.Select(o => (o.Figure, o.Gender)));
        Assert.Empty(vm.EmptyStatus);

        vm.Selection.Source = vm.Outfits.ToList();
        vm.Selection.Select(0);
        ((ICommand)vm.RemoveOutfitsCmd).Execute(null);
        ((ICommand)vm.WearFigureCmd).Execute(vm.Outfits[0]);
        var r = (await h.NextSentAsync("UpdateFigureData")).Reader();
        // With hd-1 removed, Outfits[0] is the hd-2 outfit, and UpdateFigureData carries its
        // gender "F" before its figure.
        Assert.Equal(["F", "hd-2"], [r.ReadString(), r.ReadString()]);
        ((ICommand)vm.Outfits[0].RotateCmd).Execute(-3);
        // The test pins Direction at 7 after a rotate step of -3.
        Assert.Equal(7, vm.Outfits[0].Direction);

        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Dir);
        // A second repository, built after the same environment setting, must read back the
        // outfits as they stood after the removal.
        Assert.Equal([new("hd-2", Gender.Female), new Outfit(Fig, Gender.Male)], new JsonWardrobeRepository(h.LoggerFactory).Load());
    }
}
