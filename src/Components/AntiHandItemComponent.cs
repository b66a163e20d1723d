namespace Britetia.Components;

public sealed class AntiHandItemComponent
{
    public AntiHandItemComponent(Britetia.Extension.IExtension extension, Britetia.Core.Game.ProfileManager profileManager, Britetia.Core.Game.RoomManager roomManager)
    {
    }
}
