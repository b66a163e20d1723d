namespace Britetia.Controllers;

public sealed class RoomRightsController
{
    public RoomRightsController(Britetia.Extension.IExtension extension, Microsoft.Extensions.Logging.ILoggerFactory loggerFactory, Britetia.Core.Game.RoomManager roomManager)
    {
    }
}
