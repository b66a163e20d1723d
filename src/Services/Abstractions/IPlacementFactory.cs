using Britetia.Core;

namespace Britetia.Services.Abstractions;

/// <summary>Gives the tiles the user clicks next in the room, for placing furni there.</summary>
public interface IPlacementFactory
{
    /// <summary>Yields the next count tiles the user clicks; the clicks don't move the avatar.</summary>
    IAsyncEnumerable<Tile> GetTilesAsync(int count, CancellationToken cancellationToken = default);
}
