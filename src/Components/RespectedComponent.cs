namespace Britetia.Components;

public sealed class RespectedComponent
{
    public RespectedComponent(Britetia.Extension.IExtension extension, Britetia.Core.Game.RoomManager roomManager)
    {
    }
}
