namespace Britetia.Components;

public sealed class FurniActionsComponent
{
    public FurniActionsComponent(Britetia.Extension.IExtension extension, Microsoft.Extensions.Logging.ILoggerFactory loggerFactory, Britetia.Services.Abstractions.IHabboApi habboApi, Britetia.Core.GameData.IGameDataManager gameDataManager, Britetia.Controllers.RoomRightsController roomRightsController, Britetia.Core.Game.RoomManager roomManager, Britetia.Components.XabbotComponent xabbotComponent)
    {
    }
}
