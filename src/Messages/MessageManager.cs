/*
 * Holds the header list announced for the current connection and looks headers up by direction
 * together with a name or a value.
 */
namespace Britetia.Messages;

/// <summary>The message names G-Earth announced for the current hotel connection.</summary>
public interface IMessageManager
{
    void Load(IEnumerable<Header> headers);
    bool TryGetHeader(Direction direction, string name, out Header header);
    bool TryGetHeader(Direction direction, short value, out Header header);
}

public sealed class MessageManager : IMessageManager
{
    private Dictionary<(Direction, string), Header> _byName = [];
    private Dictionary<(Direction, short), Header> _byValue = [];

    public void Load(IEnumerable<Header> headers)
    {
        // Both maps are built and then swapped in together, replacing the previous list entirely.
        // DistinctBy keeps the first header for each key, so duplicates don't make ToDictionary
        // throw.
        var list = headers.ToList();
        (_byName, _byValue) = (list.DistinctBy(h => (h.Direction, h.Name)).ToDictionary(h => (h.Direction, h.Name)),
            list.DistinctBy(h => (h.Direction, h.Value)).ToDictionary(h => (h.Direction, h.Value)));
    }

    public bool TryGetHeader(Direction direction, string name, out Header header) => _byName.TryGetValue((direction, name), out header!);

    public bool TryGetHeader(Direction direction, short value, out Header header) => _byValue.TryGetValue((direction, value), out header!);
}
