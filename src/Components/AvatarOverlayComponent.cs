namespace Britetia.Components;

public sealed class AvatarOverlayComponent
{
    public AvatarOverlayComponent(Britetia.Extension.IExtension extension, Britetia.Core.Game.ProfileManager profileManager, Britetia.Core.Game.RoomManager roomManager)
    {
    }
}
