using Microsoft.Extensions.Logging;

namespace Britetia.Controllers;

/// <summary>Places inventory items at tiles (PlaceObject) at the placement interval.</summary>
public sealed class FurniPlacementController(ILoggerFactory loggerFactory, IConfigProvider<AppConfig> config, IExtension extension, RoomManager roomManager)
{
    private readonly ILogger _logger = loggerFactory.CreateLogger<FurniPlacementController>();

    public async Task PlaceAsync(IReadOnlyList<InventoryItem> items, IAsyncEnumerable<Tile> tiles, CancellationToken cancellationToken)
    {
        if (!roomManager.IsInRoom)
        {
            _logger.LogWarning("Not in a room: nothing placed.");
            return;
        }
        var i = 0;
        await foreach (var tile in tiles.WithCancellation(cancellationToken))
        {
            var item = items[i++];
            _logger.LogInformation("Placing {Id} at {X},{Y}", item.ItemId, tile.X, tile.Y);
            extension.Send(Direction.Out, "PlaceObject", $"{item.ItemId} {tile.X} {tile.Y} {(int)Directions.North}");
            if (i < items.Count) await Task.Delay(config.Value.Timing.For(extension.ClientType).FurniPlaceInterval, cancellationToken);
        }
    }
}
