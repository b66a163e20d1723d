using Britetia.Configuration;
using Britetia.Core;
using Britetia.Core.Game;
using Britetia.Extension;
using Britetia.Messages;
using Britetia.Services.Abstractions;

namespace Britetia.Controllers;

/// <summary>Shows/hides room furni in the client and toggles, rotates, moves, picks up or ejects them as operations.</summary>
public sealed class RoomFurniController
{
    private readonly IExtension _extension;
    private readonly IConfigProvider<AppConfig> _config;
    private readonly ProfileManager _profile;
    private readonly RoomManager _room;
    private TaskCompletionSource<Tile>? _click;

    public RoomFurniController(IExtension extension, IConfigProvider<AppConfig> config, IOperationManager operationManager, ProfileManager profileManager, RoomManager roomManager)
    {
        (_extension, _config, Operations, _profile, _room) = (extension, config, operationManager, profileManager, roomManager);
        extension.Intercept(Direction.Out, "MoveAvatar", e =>
        {
            if (Interlocked.Exchange(ref _click, null) is not { } click) return;
            e.Block();
            click.TrySetResult(new Tile(e.Packet.ReadInt(), e.Packet.ReadInt()));
        });
    }

    public IOperationManager Operations { get; }
    private TimingSettings Timing => _config.Value.Timing.For(_extension.ClientType);
    private long UserId => _profile.UserData?.Id ?? -1;

    public void Show(IEnumerable<Furni> furni) { foreach (var f in furni.Where(f => f.IsHidden)) _room.ShowFurni(f); }
    public void Hide(IEnumerable<Furni> furni) { foreach (var f in furni.Where(f => !f.IsHidden)) _room.HideFurni(f); }

    public Task<bool> ToggleAsync(IEnumerable<Furni> furni) => RunAsync("Toggling", furni, Timing.FurniToggleInterval,
        f => _extension.Send(Direction.Out, f.Type == ItemType.Floor ? "UseFurniture" : "UseWallItem", (int)f.Id, 0));

    public Task<bool> RotateAsync(IEnumerable<Furni> furni, Directions direction) => RunAsync("Rotating", furni.Where(f => f.Type == ItemType.Floor), Timing.FurniMoveInterval,
        f => _extension.Send(Direction.Out, "MoveObject", (int)f.Id, f.Location.X, f.Location.Y, (int)direction));

    public Task<bool> PickupAsync(IEnumerable<Furni> furni) => RunAsync("Picking up", furni.Where(f => f.OwnerId == UserId), Timing.FurniPickupInterval, SendPickup);

    public Task<bool> EjectAsync(IEnumerable<Furni> furni) => RunAsync("Ejecting", furni.Where(f => f.OwnerId != UserId), Timing.FurniPickupInterval, SendPickup);

    /// <summary>Moves the floor items, one after another, to the next tile the user clicks.</summary>
    public Task<bool> MoveAsync(IEnumerable<Furni> furni)
    {
        var items = furni.Where(f => f.Type == ItemType.Floor).ToList();
        return items.Count == 0 ? Task.FromResult(false) : Operations.RunAsync("Moving", async ct =>
        {
            Operations.Status = "Click the tile to move to";
            var tile = await NextClickAsync(ct);
            await Repeat("Moving", items, Timing.FurniMoveInterval, f => _extension.Send(Direction.Out, "MoveObject", (int)f.Id, tile.X, tile.Y, (int)f.Direction), ct);
        });
    }

    /// <summary>The two tiles the user clicks next, or null when cancelled.</summary>
    public async Task<(Tile, Tile)?> SelectAreaAsync()
    {
        (Tile, Tile)? area = null;
        await Operations.RunAsync("Selecting an area", async ct =>
        {
            Operations.Status = "Click the area's first corner";
            var a = await NextClickAsync(ct);
            Operations.Status = "Click the area's second corner";
            area = (a, await NextClickAsync(ct));
        });
        return area;
    }

    /// <summary>The next tile the user clicks; the walk there is blocked.</summary>
    public async Task<Tile> NextClickAsync(CancellationToken ct)
    {
        var click = new TaskCompletionSource<Tile>(TaskCreationOptions.RunContinuationsAsynchronously);
        _click = click;
        await using var _ = ct.Register(() => { Interlocked.CompareExchange(ref _click, null, click); click.TrySetCanceled(ct); });
        return await click.Task;
    }

    private void SendPickup(Furni f) => _extension.Send(Direction.Out, "PickupObject", f.Type == ItemType.Floor ? 2 : 1, (int)f.Id);

    private Task<bool> RunAsync(string verb, IEnumerable<Furni> furni, int interval, Action<Furni> send)
    {
        var items = furni.ToList();
        return items.Count == 0 ? Task.FromResult(false) : Operations.RunAsync(verb, ct => Repeat(verb, items, interval, send, ct));
    }

    private async Task Repeat(string verb, List<Furni> items, int interval, Action<Furni> send, CancellationToken ct)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (i > 0) await Task.Delay(interval, ct);
            Operations.Status = $"{verb} {i + 1}/{items.Count}";
            send(items[i]);
        }
    }
}
