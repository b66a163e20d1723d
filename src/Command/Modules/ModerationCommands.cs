namespace Britetia.Command.Modules;

public sealed class ModerationCommands : Britetia.Command.CommandModule
{
    public ModerationCommands(Britetia.Core.Game.RoomManager roomManager)
    {
    }
}
