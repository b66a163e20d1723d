namespace Britetia.Components;

public sealed class FlattenRoomComponent
{
    public FlattenRoomComponent(Britetia.Extension.IExtension extension, Britetia.Core.Game.RoomManager roomManager)
    {
    }
}
