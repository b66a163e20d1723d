namespace Britetia.Command.Modules;

/// <summary>/profile opens a user's profile in the client.</summary>
public sealed class UserProfileCommands : CommandModule
{
    protected override void Register() => Command("profile", "<name>", args =>
    {
        if (args.Length != 1) return false;
        Send("GetExtendedProfileByName", args[0]);
        return true;
    });
}
