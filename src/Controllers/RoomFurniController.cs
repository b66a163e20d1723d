using Britetia.Configuration;
using Britetia.Core;
using Britetia.Core.Game;
using Britetia.Extension;
using Britetia.Messages;
using Britetia.Services.Abstractions;

namespace Britetia.Controllers;

/// <summary>Shows/hides room furni in the client and toggles, rotates, moves, picks up or ejects them as operations.</summary>
public sealed class RoomFurniController(IExtension extension, IConfigProvider<AppConfig> config, IOperationManager operationManager, ProfileManager profileManager, RoomManager roomManager)
{
    public IOperationManager Operations => operationManager;
    private TimingSettings Timing => config.Value.Timing.For(extension.ClientType);
    private long UserId => profileManager.UserData?.Id ?? -1;

    public void Show(IEnumerable<Furni> furni) { foreach (var f in furni.Where(f => f.IsHidden)) roomManager.ShowFurni(f); }
    public void Hide(IEnumerable<Furni> furni) { foreach (var f in furni.Where(f => !f.IsHidden)) roomManager.HideFurni(f); }

    public Task<bool> ToggleAsync(IEnumerable<Furni> furni) => RunAsync("Toggling", furni, Timing.FurniToggleInterval,
        f => Send(f.Type == ItemType.Floor ? "UseFurniture" : "UseWallItem", (int)f.Id, 0));

    public Task<bool> RotateAsync(IEnumerable<Furni> furni, Directions direction) => RunAsync("Rotating", furni.Where(f => f.Type == ItemType.Floor),
        Timing.FurniMoveInterval, f => Send("MoveObject", (int)f.Id, f.Location.X, f.Location.Y, (int)direction));

    public Task<bool> PickupAsync(IEnumerable<Furni> furni) => RunAsync("Picking up", furni.Where(f => f.OwnerId == UserId), Timing.FurniPickupInterval, SendPickup);

    public Task<bool> EjectAsync(IEnumerable<Furni> furni) => RunAsync("Ejecting", furni.Where(f => f.OwnerId != UserId), Timing.FurniPickupInterval, SendPickup);

    public Task<bool> MoveAsync(IEnumerable<Furni> furni)
    {
        var items = furni.Where(f => f.Type == ItemType.Floor).ToList();
        return items.Count == 0 ? Task.FromResult(false) : operationManager.RunAsync("Moving", async ct =>
        {
            var t = await NextClickAsync("Click the tile to move to", ct);
            await Repeat("Moving", items, Timing.FurniMoveInterval, f => Send("MoveObject", (int)f.Id, t.X, t.Y, (int)f.Direction), ct);
        });
    }

    public async Task<(Tile, Tile)?> SelectAreaAsync()
    {
        (Tile, Tile)? area = null;
        await operationManager.RunAsync("Selecting an area", async ct =>
        {
            var a = await NextClickAsync("Click the area's first corner", ct);
            area = (a, await NextClickAsync("Click the area's second corner", ct));
        });
        return area;
    }

    public async Task<Tile> NextClickAsync(string prompt, CancellationToken ct)
    {
        var click = new TaskCompletionSource<Tile>(TaskCreationOptions.RunContinuationsAsynchronously);
        using var _ = extension.Intercept(Direction.Out, "MoveAvatar", e => { if (click.TrySetResult(new Tile(e.Packet.ReadInt(), e.Packet.ReadInt()))) e.Block(); });
        operationManager.Status = prompt;
        return await click.Task.WaitAsync(ct);
    }

    private void Send(string name, params object[] values) => extension.Send(Direction.Out, name, values);
    private void SendPickup(Furni f) => Send("PickupObject", f.Type == ItemType.Floor ? 2 : 1, (int)f.Id);

    private Task<bool> RunAsync(string verb, IEnumerable<Furni> furni, int interval, Action<Furni> send)
    {
        var items = furni.ToList();
        return items.Count == 0 ? Task.FromResult(false) : operationManager.RunAsync(verb, ct => Repeat(verb, items, interval, send, ct));
    }

    private async Task Repeat(string verb, List<Furni> items, int interval, Action<Furni> send, CancellationToken ct)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (i > 0) await Task.Delay(interval, ct);
            operationManager.Status = $"{verb} {i + 1}/{items.Count}";
            send(items[i]);
        }
    }
}
