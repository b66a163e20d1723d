namespace Britetia.Command.Modules;

public sealed class FindFriendCommand : Britetia.Command.CommandModule
{
    public FindFriendCommand(Britetia.Core.Game.FriendManager friendManager)
    {
    }
}
