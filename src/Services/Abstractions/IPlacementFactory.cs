using Britetia.Core;

namespace Britetia.Services.Abstractions;

/// <summary>Gives the tiles the user clicks next in the room, for placing furni there.</summary>
public interface IPlacementFactory
{
    IAsyncEnumerable<Tile> GetTilesAsync(int count, CancellationToken cancellationToken = default);
}
