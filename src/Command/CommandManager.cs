namespace Britetia.Command;

public sealed class CommandManager
{
    public CommandManager(Microsoft.Extensions.Logging.ILoggerFactory loggerFactory, Britetia.Extension.IExtension extension, IEnumerable<Britetia.Command.CommandModule> enumerableCommandModule, Britetia.Core.Game.ProfileManager profileManager, Britetia.Core.Game.RoomManager roomManager, Britetia.Components.XabbotComponent xabbotComponent)
    {
    }
}
