using Britetia.Controllers;
using Britetia.Core.GameData;

namespace Britetia.Command.Modules;

/// <summary>/furni show|hide|toggle|pickup|eject the room's furni of a name.</summary>
public sealed class FurniCommands(IConfigProvider<AppConfig> config, IOperationManager operationManager, IGameDataManager gameDataManager,
    ProfileManager profileManager, RoomManager roomManager, RoomFurniController roomFurniController) : CommandModule
{
    protected override void Register() => Command("furni", "<show|hide|toggle|pickup|eject> <name>", args =>
    {
        if (args.Length < 2) return false;
        var name = string.Join(' ', args[1..]);
        var furni = roomManager.Furni.Where(f => gameDataManager.GetFurni(f.Type, f.Kind) is { } info
            && (info.Name.Equals(name, StringComparison.OrdinalIgnoreCase) || info.Identifier.Equals(name, StringComparison.OrdinalIgnoreCase))).ToList();
        Action? action = args[0].ToLowerInvariant() switch
        {
            "show" => () => roomFurniController.Show(furni),
            "hide" => () => roomFurniController.Hide(furni),
            "toggle" => () => _ = roomFurniController.ToggleAsync(furni),
            "pickup" => () => _ = roomFurniController.PickupAsync(furni),
            "eject" => () => _ = roomFurniController.EjectAsync(furni),
            _ => null,
        };
        if (action is null) return false;
        if (furni.Count == 0) Reply($"No furni named {name} is in the room.");
        else action();
        return true;
    });
}
