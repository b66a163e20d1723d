namespace Britetia.Command.Modules;

/// <summary>/find follows a friend who is online.</summary>
public sealed class FindFriendCommand(FriendManager friendManager) : CommandModule
{
    protected override void Register() => Command("find", "<name>", args =>
    {
        if (args.Length != 1) return false;
        var friend = friendManager.GetFriend(args[0]);
        if (friend is null) Reply($"{args[0]} is not your friend.");
        else if (!friend.IsOnline) Reply($"{friend.Name} is offline.");
        else Send("FollowFriend", (int)friend.Id);
        return true;
    });
}
