/*
 * Drives the inventory view model through a fake game connection. LoadAsync wires real room,
 * profile, trade and inventory managers to the harness extension. It starts the load command,
 * replays a recorded inventory scenario, then drains pending UI jobs so the bound collections are
 * filled before any assertion. Each test then checks the packets the view model sends back: trade
 * offers and inventory refreshes, or one placement per clicked tile.
 */
using Britetia.Components;
using Britetia.Controllers;
using Britetia.Core.Game;
using Britetia.Services;
using Britetia.Services.Abstractions;
using Britetia.ViewModels;
using ReactiveUI.Primitives;
using Xunit;
using static Britetia.Tests.GameStateTests;

namespace Britetia.Tests;

public class InventoryTests
{
    /// <summary>
    /// Stub photo lookup that resolves every id to the id plus ".png", which is why the loaded
    /// photo's URL is expected to be "def456.png".
    /// </summary>
    sealed class Api : IHabboApi { public Task<string?> GetPhotoUrlAsync(string id, CancellationToken c) => Task.FromResult<string?>(id + ".png"); }

    static async Task<(Harness, InventoryViewModel)> LoadAsync()
    {
        var h = await Harness.StartAsync();
        var (e, lf, cfg) = (h.Extension, h.LoggerFactory, new Fakes());
        var (room, profile) = (new RoomManager(e, lf), new ProfileManager(e, lf));
        var (trade, xabbot) = (new TradeManager(e, profile, room, lf), new XabbotComponent(lf, e, profile, room));
        var vm = new InventoryViewModel(e, lf, cfg, null!, new Api(), new OperationManager(cfg, xabbot), new FurniPlacementController(lf, cfg, e, room),
            new PlacementFactory(e, xabbot), room, new InventoryManager(e, room, trade, lf), trade);
        // The load command starts before the replay so it is already waiting for the inventory
        // packets, and awaiting it after the replay lets it finish.
        var load = vm.LoadCmd.Execute().ToTask();
        await Replay(h, Lines("inventory.txt"));
        await load;
        await StartTests.RunUiJobsAsync();
        return (h, vm);
    }

    [Fact]
    public async Task LoadsByKindWithPhotos_OffersChosenAmountsAndPhotosInTheTrade()
    {
        var (h, vm) = await LoadAsync();
        await using var _ = h;
        Assert.Equal(["Floor 1001 2", "Floor 1002 1", "Wall 2002 1", "Wall 2003 1"], vm.Items.Select(k => $"{k.Type} {k.Kind} {k.Count}").Order());
        Assert.Equal(("def456", "def456.png", ""), (vm.Photos.Photos.Single().Id, vm.Photos.Photos[0].Url, vm.Photos.EmptyText));
        await h.SendAsync("{in:TradingOpen}{i:1}{i:1}{i:2}{i:1}");
        var offer = InventoryViewModel.CreateOffer(vm.Items.Where(i => i.Kind is 1001 or 1002).OrderBy(i => i.Kind));
        Assert.Equal([2m, 1m], offer.Items.Select(o => o.MaxAmount));
        offer.Items[0].Amount = 2;
        await vm.OfferAsync(offer);
        await vm.OfferAsync(vm.Photos.Photos.Select(p => p.Item));
        // The chosen furni go out in one AddItemsToTrade packet and the photos in a second one.
        // Each packet is read as a count followed by that many item ids.
        foreach (var ids in new[] { new[] { 501, 502, 504 }, [505] })
        {
            var r = (await h.NextSentAsync("AddItemsToTrade")).Reader();
            Assert.Equal(ids, Enumerable.Range(0, r.ReadInt()).Select(_ => r.ReadInt()));
        }
        await h.SendAsync("{in:FurniListInvalidate}");
        await h.NextSentAsync("RequestFurniInventory");
        // After the invalidate, the test expects two RequestFurniInventory packets.
        await h.NextSentAsync("RequestFurniInventory");
    }

    [Fact]
    public async Task PlacesEachItemAtTheNextClickedTile()
    {
        var (h, vm) = await LoadAsync();
        await using var _ = h;
        await h.SendAsync("{in:RoomReady}{s:\"model_a\"}{i:12345}");
        var place = vm.PlaceAsync(vm.Items.Where(i => i.Kind is 1001 or 2003));
        foreach (var (tile, placed) in new[] { ("3}{i:4", "501 3 4 0"), ("5}{i:6", "502 5 6 0") })
        {
            // A click sent while a placement is pending is blocked rather than moving the avatar,
            // and it becomes a PlaceObject at that tile. The final click after the run is
            // forwarded again.
            Assert.StartsWith("blocked", await h.SendAsync($"{{out:MoveAvatar}}{{i:{tile}}}"));
            Assert.Equal(placed, (await h.NextSentAsync("PlaceObject")).Reader().ReadString());
        }
        await place.WaitAsync(TimeSpan.FromMilliseconds(250)); // no placement wait after the last item
        Assert.StartsWith("forwarded", await h.SendAsync("{out:MoveAvatar}{i:1}{i:1}"));
    }
}
