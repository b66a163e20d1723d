namespace Britetia.Command.Modules;

public sealed class UserProfileCommands : Britetia.Command.CommandModule
{
    public UserProfileCommands()
    {
    }
}
