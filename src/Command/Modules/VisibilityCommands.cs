namespace Britetia.Command.Modules;

public sealed class VisibilityCommands : Britetia.Command.CommandModule
{
    public VisibilityCommands(Britetia.Core.Game.RoomManager roomManager)
    {
    }
}
