/*
 * Builds a room furniture view model over a fake connection, loads game data and replays the login
 * and room scenarios so the furni list is populated before each test. The tests cover the text and
 * area filters, pickup with cancellation, rotation and gift peeking. They check both view-model
 * state and the packets that go out.
 */
using Britetia.Components;
using Britetia.Configuration;
using Britetia.Controllers;
using Britetia.Core;
using Britetia.Core.Game;
using Britetia.Core.GameData;
using Britetia.Services;
using Britetia.Services.Abstractions;
using Britetia.ViewModels;
using ReactiveUI.Primitives;
using Xunit;

namespace Britetia.Tests;

public class RoomFurniTests
{

    static async Task<(Harness, RoomFurniViewModel)> LoadAsync(int interval = 500)
    {
        var h = await Harness.StartAsync();
        var (e, lf, cfg) = (h.Extension, h.LoggerFactory, new Fakes());
        // The pickup interval is a parameter so the pickup test can use 5000 ms and still be
        // mid-operation when it cancels.
        cfg.Value.Timing.Modern.FurniPickupInterval = interval;
        var (room, profile, data) = (new RoomManager(e, lf), new ProfileManager(e, lf), new GameDataManager(new Fakes(), lf));
        await data.LoadAsync("");
        var ops = new OperationManager(new Fakes(), new XabbotComponent(lf, e, profile, room));
        var vm = new RoomFurniViewModel(cfg, new RoomFurniController(e, cfg, ops, profile, room), new Fakes(), e, profile, room, new RoomGiftsViewModel(e, data, room));
        foreach (var s in new[] { "login.txt", "room.txt" })
            foreach (var l in File.ReadLines(Path.Combine(AppContext.BaseDirectory, "scenarios", s)).Where(l => l.StartsWith('{'))) await h.SendAsync(l);
        return (h, vm);
    }

    /// <summary>
    /// Sorting the ids keeps the assertions independent of the list's order.
    /// </summary>
    static long[] Ids(RoomFurniViewModel vm) => [.. vm.Furni.Select(f => f.Id).Order()];

    [Fact]
    public async Task FilterNarrowsByTextAndByTheClickedArea()
    {
        var (h, vm) = await LoadAsync();
        await using var _ = h;
        Assert.Equal([101, 103, 104, 105, 201, 202], Ids(vm));
        Assert.Equal("Chair", vm.Furni.Single(f => f.Id == 101).Name);
        vm.FilterText = "alice";
        Assert.Equal([103], Ids(vm));
        vm.FilterText = "";
        var select = vm.SelectFilterAreaCmd.Execute().ToTask();
        // Area selection takes two clicks. For each corner, the loop waits until the loading
        // status names that corner, then sends a click that the view model blocks instead of
        // moving the avatar.
        foreach (var (c, t) in new[] { ("first", "{i:3}{i:3}"), ("second", "{i:5}{i:6}") })
        {
            while (!vm.LoadingStatus.Contains(c)) await Task.Delay(10);
            Assert.Contains("blocked", await h.SendAsync("{out:MoveAvatar}" + t));
        }
        await select;
        Assert.True(vm.IsDynamicFilterEnabled);
        Assert.Equal([101, 103], Ids(vm));
    }

    [Fact]
    public async Task PickupSendsOwnFurniOnlyAndCanBeCancelled()
    {
        var (h, vm) = await LoadAsync(5000);
        await using var _ = h;
        // Ordering by OwnerId != 2 puts false first, so furni with OwnerId 2 lead the selection.
        // The first PickupObject packet is expected for item 101, with the status showing 1/2.
        vm.ContextSelection = [.. vm.Furni.Where(f => f.Id is 103 or 101 or 202).OrderBy(f => f.OwnerId != 2)];
        var pickup = vm.PickupCmd.Execute().ToTask();
        var p = (await h.NextSentAsync("PickupObject")).Reader();
        Assert.Equal((2, 101), (p.ReadInt(), p.ReadInt()));
        Assert.Equal(("Picking up 1/2", true), (vm.LoadingStatus, vm.IsLoading));
        await vm.CancelLoadCommand.Execute().ToTask();
        // Cancelling while the long pickup interval is pending makes the pickup command return
        // false.
        Assert.False(await pickup);
    }

    [Fact]
    public async Task RotateMovesFloorItemsOnTheirTileOnly()
    {
        var (h, vm) = await LoadAsync();
        await using var _ = h;
        vm.ContextSelection = [.. vm.Furni.Where(f => f.Id is 201 or 104)];
        // Of the two selected items, only 104 is expected in the MoveObject packet that follows,
        // which is read as four ints.
        await vm.RotateCmd.Execute(Directions.South).ToTask();
        var p = (await h.NextSentAsync("MoveObject")).Reader();
        Assert.Equal((104, 7, 3, 4), (p.ReadInt(), p.ReadInt(), p.ReadInt(), p.ReadInt()));
    }

    [Fact]
    public async Task GiftsPeekTheirContentsFromTheData()
    {
        var (h, vm) = await LoadAsync();
        await using var _ = h;
        // Adds a second gift whose extra data holds tab-separated fields. The assertions below
        // expect the peek to split these fields into the trophy's name, message and date.
        await h.SendAsync("{in:ObjectAdd}{i:106}{i:1003}{i:1}{i:1}{i:0}{s:\"0.0\"}{s:\"0.5\"}{i:0}{i:1}{i:2}{s:\"PRODUCT_CODE\"}{s:\"trophy_gold\"}{s:\"EXTRA_PARAM\"}{s:\"Tester\t01-12-2026\tBest tester\"}{i:-1}{i:0}{i:2}{s:\"Alice\"}");
        var gifts = vm.Gifts.Gifts;
        Assert.Equal(("Alice", "Happy birthday!", false), (gifts[0].SenderName, gifts[0].Message, gifts[0].IsPeeking));
        // Peeking all resolves each gift's item name and icon URL from the loaded game data.
        await vm.Gifts.PeekAllCmd.Execute().ToTask();
        Assert.Equal(("Chair", "http://127.0.0.1:8088/dcr/hof_furni/1/chair_icon.png", false), (gifts[0].ItemName, gifts[0].ItemImageUrl, gifts[0].IsTrophy));
        Assert.Equal(("Gold Trophy", true, "Best tester", "01-12-2026"), (gifts[1].ItemName, gifts[1].IsPeeking, gifts[1].TrophyMessage, gifts[1].TrophyDate));
    }
}
