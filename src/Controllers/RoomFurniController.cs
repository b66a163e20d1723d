namespace Britetia.Controllers;

public sealed class RoomFurniController
{
    public RoomFurniController(Britetia.Extension.IExtension extension, Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig> config, Britetia.Services.Abstractions.IOperationManager operationManager, Britetia.Core.Game.ProfileManager profileManager, Britetia.Core.Game.RoomManager roomManager)
    {
    }
}
