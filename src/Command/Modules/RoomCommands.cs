namespace Britetia.Command.Modules;

public sealed class RoomCommands : Britetia.Command.CommandModule
{
    public RoomCommands(Britetia.Core.Game.RoomManager roomManager)
    {
    }
}
