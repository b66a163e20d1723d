namespace Britetia.Services.Abstractions;

/// <summary>Yields the next tiles the user clicks in the room, for placing furni there; the clicks don't move the avatar.</summary>
public interface IPlacementFactory
{
    IAsyncEnumerable<Tile> GetTilesAsync(int count, CancellationToken cancellationToken = default);
}
