namespace Britetia.Command.Modules;

public sealed class FurniCommands : Britetia.Command.CommandModule
{
    public FurniCommands(Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig> config, Britetia.Services.Abstractions.IOperationManager operationManager, Britetia.Core.GameData.IGameDataManager gameDataManager, Britetia.Core.Game.ProfileManager profileManager, Britetia.Core.Game.RoomManager roomManager, Britetia.Controllers.RoomFurniController roomFurniController)
    {
    }
}
