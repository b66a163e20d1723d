namespace Britetia.Components;

/// <summary>Drops a hand item the user's avatar gets unasked (not within 5 s of using a furni).</summary>
public sealed class AntiHandItemComponent : Component
{
    private DateTime _used;

    public AntiHandItemComponent(IExtension extension, ProfileManager profileManager, RoomManager roomManager)
    {
        extension.Intercept(Direction.Out, "UseFurniture", _ => { if (IsActive) _used = DateTime.UtcNow; });
        extension.Intercept(Direction.In, "CarryObject", e =>
        {
            if (IsActive && profileManager.UserData is { } user && e.Packet.ReadInt() == roomManager.GetAvatar(user.Id)?.Index
                && e.Packet.ReadInt() > 0 && DateTime.UtcNow - _used > TimeSpan.FromSeconds(5))
                extension.Send(Direction.Out, "DropCarryItem");
        });
    }
}
