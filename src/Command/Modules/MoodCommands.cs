namespace Britetia.Command.Modules;

public sealed class MoodCommands : Britetia.Command.CommandModule
{
    public MoodCommands(Britetia.Core.Game.RoomManager roomManager)
    {
    }
}
