namespace Britetia.Controllers;

public sealed class RoomAvatarsController
{
    public RoomAvatarsController(Britetia.Extension.IExtension extension, Britetia.Core.Game.RoomManager roomManager)
    {
    }
}
