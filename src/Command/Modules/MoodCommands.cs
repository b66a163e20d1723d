namespace Britetia.Command.Modules;

/// <summary>/dance, /wave, /sit and /stand.</summary>
public sealed class MoodCommands(RoomManager roomManager) : CommandModule
{
    protected override void Register()
    {
        Command("dance", "[0-4]", args =>
        {
            int style = 1;
            if (args.Length > 1 || args.Length == 1 && !(int.TryParse(args[0], out style) && style is >= 0 and <= 4)) return false;
            return InRoom(() => Send("Dance", style));
        });
        Command("wave", "", _ => InRoom(() => Send("AvatarExpression", 1)));
        Command("sit", "", _ => InRoom(() => Send("ChangePosture", 1)));
        Command("stand", "", _ => InRoom(() => Send("ChangePosture", 0)));
    }

    private bool InRoom(Action action)
    {
        if (roomManager.IsInRoom) action();
        else Reply("You are not in a room.");
        return true;
    }
}
