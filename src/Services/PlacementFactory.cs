/*
 * Turns the user's next clicks in the room into tiles. While the enumeration is active, outgoing
 * MoveAvatar packets are blocked and their two ints are queued as a Tile. The enumerator prompts
 * for and yields one tile per item until count is reached.
 */
using System.Runtime.CompilerServices;
using System.Threading.Channels;
using Britetia.Components;

namespace Britetia.Services;

/// <summary>Captures the user's next clicks in the room (outgoing MoveAvatar, blocked) as tiles.</summary>
public sealed class PlacementFactory(IExtension extension, XabbotComponent xabbotComponent) : IPlacementFactory
{
    public async IAsyncEnumerable<Tile> GetTilesAsync(int count, [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        var clicks = Channel.CreateUnbounded<Tile>();
        // The interception is disposed when the iterator ends, is cancelled or is disposed, and
        // normal walking then resumes.
        using var _ = extension.Intercept(Direction.Out, "MoveAvatar", e =>
        {
            e.Block();
            // Clicks made before the next prompt stay buffered in the unbounded channel and are
            // read in order.
            clicks.Writer.TryWrite(new(e.Packet.ReadInt(), e.Packet.ReadInt()));
        });
        for (var i = 1; i <= count; i++)
        {
            xabbotComponent.ShowMessage($"Click the tile for item {i} of {count}.");
            // A count of zero yields nothing. Cancellation throws from ReadAsync and ends the
            // enumeration.
            yield return await clicks.Reader.ReadAsync(cancellationToken);
        }
    }
}
