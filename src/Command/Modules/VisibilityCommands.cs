namespace Britetia.Command.Modules;

/// <summary>/hide and /show an avatar in the client only.</summary>
public sealed class VisibilityCommands(RoomManager roomManager) : CommandModule
{
    protected override void Register()
    {
        Command("hide", "<name>", args => Run(args, roomManager.HideAvatar));
        Command("show", "<name>", args => Run(args, roomManager.ShowAvatar));
    }

    private bool Run(string[] args, Action<Core.Avatar> action)
    {
        if (args.Length != 1) return false;
        if (roomManager.GetAvatar(args[0]) is { } avatar) action(avatar);
        else Reply($"{args[0]} is not in the room.");
        return true;
    }
}
