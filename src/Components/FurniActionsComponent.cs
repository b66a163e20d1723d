using System.Text.RegularExpressions;
using Britetia.Controllers;
using Britetia.Core.GameData;
using Microsoft.Extensions.Logging;

namespace Britetia.Components;

/// <summary>Where the user has no rights, blocks using a furni and tells its name, identifier, owner (and a photo's URL) instead.</summary>
public sealed partial class FurniActionsComponent : Component
{
    public FurniActionsComponent(IExtension extension, ILoggerFactory loggerFactory, IHabboApi habboApi, IGameDataManager gameDataManager, RoomRightsController roomRightsController, RoomManager roomManager, XabbotComponent xabbotComponent)
    {
        var logger = loggerFactory.CreateLogger<FurniActionsComponent>();
        foreach (var (name, type) in new[] { ("UseFurniture", ItemType.Floor), ("UseWallItem", ItemType.Wall) })
            extension.Intercept(Direction.Out, name, e =>
            {
                if (!IsActive || roomRightsController.HasRights || roomManager.GetFurni(type, e.Packet.ReadInt()) is not { } f) return;
                e.Block();
                var info = gameDataManager.GetFurni(type, f.Kind);
                var text = $"{info?.Name ?? "Furni"} ({info?.Identifier ?? f.Kind.ToString()}), owner {f.OwnerName}";
                if (PhotoId().Match(f.Data.Value) is not { Success: true } m) xabbotComponent.ShowMessage(text);
                else habboApi.GetPhotoUrlAsync(m.Groups[1].Value).ContinueWith(t =>
                {
                    if (t.IsFaulted) logger.LogWarning(t.Exception, "Photo URL of {Id} not found", f.Id);
                    xabbotComponent.ShowMessage($"{text}: {(t.IsCompletedSuccessfully ? t.Result : null) ?? "photo"}");
                });
            });
    }

    [GeneratedRegex("\"id\":\"([^\"]+)\"")]
    private static partial Regex PhotoId();
}
