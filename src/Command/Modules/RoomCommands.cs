namespace Britetia.Command.Modules;

/// <summary>/go to a room by id; /reload the current room.</summary>
public sealed class RoomCommands(RoomManager roomManager) : CommandModule
{
    protected override void Register()
    {
        Command("go", "<room id>", args => args.Length == 1 && int.TryParse(args[0], out var id) && Go(id));
        Command("reload", "", _ =>
        {
            if (roomManager.IsInRoom) Go((int)roomManager.CurrentRoomId);
            else Reply("You are not in a room.");
            return true;
        });
    }

    private bool Go(int roomId)
    {
        Send("GetGuestRoom", roomId, 0, 1);
        return true;
    }
}
