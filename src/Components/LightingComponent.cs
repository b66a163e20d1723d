namespace Britetia.Components;

public sealed class LightingComponent
{
    public LightingComponent(Britetia.Extension.IExtension extension, Britetia.Core.GameData.IGameDataManager gameDataManager, Britetia.Core.Game.RoomManager roomManager)
    {
    }
}
