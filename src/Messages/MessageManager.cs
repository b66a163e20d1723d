namespace Britetia.Messages;

/// <summary>The message names G-Earth announced for the current hotel connection.</summary>
public interface IMessageManager
{
    IReadOnlyCollection<Header> Headers { get; }
    void Load(IEnumerable<Header> headers);
    bool TryGetHeader(Direction direction, string name, out Header header);
    bool TryGetHeader(Direction direction, short value, out Header header);
}

public sealed class MessageManager : IMessageManager
{
    private Dictionary<(Direction, string), Header> _byName = [];
    private Dictionary<(Direction, short), Header> _byValue = [];

    public IReadOnlyCollection<Header> Headers => _byName.Values;

    public void Load(IEnumerable<Header> headers)
    {
        var byName = new Dictionary<(Direction, string), Header>();
        var byValue = new Dictionary<(Direction, short), Header>();
        foreach (var h in headers)
        {
            byName.TryAdd((h.Direction, h.Name), h);
            byValue.TryAdd((h.Direction, h.Value), h);
        }
        (_byName, _byValue) = (byName, byValue);
    }

    public bool TryGetHeader(Direction direction, string name, out Header header) =>
        _byName.TryGetValue((direction, name), out header!);

    public bool TryGetHeader(Direction direction, short value, out Header header) =>
        _byValue.TryGetValue((direction, value), out header!);
}
