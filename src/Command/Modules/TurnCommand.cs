namespace Britetia.Command.Modules;

public sealed class TurnCommand : Britetia.Command.CommandModule
{
    public TurnCommand(Britetia.Core.Game.ProfileManager profileManager, Britetia.Core.Game.RoomManager roomManager)
    {
    }
}
