namespace Britetia.Command.Modules;

/// <summary>/mute, /kick and /ban a user in the room.</summary>
public sealed class ModerationCommands(RoomManager roomManager) : CommandModule
{
    private static readonly Dictionary<string, string> Bans = new()
    {
        ["hour"] = "RWUAM_BAN_USER_HOUR", ["day"] = "RWUAM_BAN_USER_DAY", ["perm"] = "RWUAM_BAN_USER_PERM",
    };

    protected override void Register()
    {
        Command("mute", "<name> <minutes>", args => args.Length == 2 && int.TryParse(args[1], out var minutes)
            && Run(args[0], id => Send("MuteUser", id, (int)roomManager.CurrentRoomId, minutes)));
        Command("kick", "<name>", args => args.Length == 1 && Run(args[0], id => Send("KickUser", id)));
        Command("ban", "<name> [hour|day|perm]", args => args.Length is 1 or 2
            && Bans.TryGetValue(args.Length == 2 ? args[1].ToLowerInvariant() : "hour", out var ban)
            && Run(args[0], id => Send("BanUserWithDuration", id, (int)roomManager.CurrentRoomId, ban)));
    }

    private bool Run(string name, Action<int> action)
    {
        if (roomManager.GetAvatar(name) is { } avatar) action((int)avatar.Id);
        else Reply($"{name} is not in the room.");
        return true;
    }
}
