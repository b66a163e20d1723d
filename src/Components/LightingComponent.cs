using Britetia.Core.GameData;

namespace Britetia.Components;

/// <summary>Shows the room's dimmer (identifier roomdimmer) off in the client while on.</summary>
public sealed class LightingComponent : Component
{
    public LightingComponent(IExtension extension, IGameDataManager gameDataManager, RoomManager roomManager)
    {
        int Kind() => gameDataManager.GetFurni("roomdimmer")?.Kind ?? -1;
        void Dim(Packet p)
        {
            p.ReadString();
            bool dimmer = p.ReadInt() == Kind();
            p.ReadString();
            int at = p.Position;
            var state = p.ReadString();
            if (dimmer && state.StartsWith("2,")) { p.Position = at; p.ReplaceString("1" + state[1..]); }
            p.Position += 12;
        }
        extension.Intercept(Direction.In, "Items", e =>
        {
            if (!IsActive) return;
            for (int n = e.Packet.ReadInt(); n > 0; n--) { e.Packet.ReadInt(); e.Packet.ReadString(); }
            for (int n = e.Packet.ReadInt(); n > 0; n--) Dim(e.Packet);
        });
        foreach (var name in new[] { "ItemAdd", "ItemUpdate" })
            extension.Intercept(Direction.In, name, e => { if (IsActive) Dim(e.Packet); });
        PropertyChanged += (_, _) =>
        {
            if (!extension.Messages.TryGetHeader(Direction.In, "ItemUpdate", out var header)) return;
            foreach (var f in roomManager.WallItems.Where(f => f.Kind == Kind()))
            {
                var p = new Packet(header, f.Raw);
                if (IsActive) Dim(p);
                extension.Send(p);
            }
        };
    }
}
