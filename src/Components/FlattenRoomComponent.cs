using System.Text.RegularExpressions;

namespace Britetia.Components;

/// <summary>Makes the floor height map sent to the client flat: every tile height becomes 0.</summary>
public sealed class FlattenRoomComponent : Component
{
    public FlattenRoomComponent(IExtension extension, RoomManager roomManager) =>
        extension.Intercept(Direction.In, "FloorHeightMap", e =>
        {
            if (!IsActive) return;
            var p = e.Packet;
            p.ReadBool();
            p.ReadInt();
            int at = p.Position;
            var map = p.ReadString();
            p.Position = at;
            p.ReplaceString(Regex.Replace(map, "[^xX\r\n]", "0"));
        });
}
