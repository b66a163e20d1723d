namespace Britetia.Controllers;

public sealed class FurniPlacementController
{
    public FurniPlacementController(Microsoft.Extensions.Logging.ILoggerFactory loggerFactory, Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig> config, Britetia.Extension.IExtension extension, Britetia.Core.Game.RoomManager roomManager)
    {
    }
}
