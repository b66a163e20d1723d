namespace Britetia.Command.Modules;

/// <summary>/turn faces the user's avatar in a direction.</summary>
public sealed class TurnCommand(ProfileManager profileManager, RoomManager roomManager) : CommandModule
{
    private static readonly string[] Names = ["n", "ne", "e", "se", "s", "sw", "w", "nw"];
    private static readonly (int X, int Y)[] Steps = [(0, -1), (1, -1), (1, 0), (1, 1), (0, 1), (-1, 1), (-1, 0), (-1, -1)];

    protected override void Register() => Command("turn", "<n|ne|e|se|s|sw|w|nw>", args =>
    {
        int dir = args.Length == 1 ? Array.IndexOf(Names, args[0].ToLowerInvariant()) : -1;
        if (dir < 0) return false;
        if (profileManager.UserData is { } user && roomManager.GetAvatar(user.Id) is { } avatar)
            Send("LookTo", avatar.Location.X + Steps[dir].X, avatar.Location.Y + Steps[dir].Y);
        else Reply("You are not in a room.");
        return true;
    });
}
