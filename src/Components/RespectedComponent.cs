namespace Britetia.Components;

/// <summary>Tells the client through a whisper who in the room was respected and their new total.</summary>
public sealed class RespectedComponent : Component
{
    public RespectedComponent(IExtension extension, RoomManager roomManager) =>
        extension.Intercept(Direction.In, "RespectNotification", e =>
        {
            if (IsActive && roomManager.GetAvatar(e.Packet.ReadInt(), AvatarType.User) is { } a)
                extension.Send(Direction.In, "Whisper", a.Index, $"{a.Name} was respected ({e.Packet.ReadInt()} in total)", 0, 0, 0, -1);
        });
}
