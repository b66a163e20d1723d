namespace Britetia.Core.GameData;

/// <summary>One furni type of the hotel's furni data.</summary>
public sealed class FurniInfo
{
    public ItemType Type { get; init; }
    /// <summary>The type id that room and inventory items name as their kind.</summary>
    public int Kind { get; init; }
    /// <summary>The class name, e.g. "bed_armas_two*3".</summary>
    public string Identifier { get; init; } = "";
    public int Revision { get; init; }
    public string Category { get; init; } = "";
    public string Name { get; init; } = "";
    public string Description { get; init; } = "";
    public string Line { get; init; } = "";
}

/// <summary>The hotel's game data: furni data, external texts and external variables.</summary>
public interface IGameDataManager
{
    bool IsLoaded { get; }
    IReadOnlyList<FurniInfo> Furni { get; }
    IReadOnlyDictionary<string, string> Texts { get; }
    IReadOnlyDictionary<string, string> Variables { get; }

    FurniInfo? GetFurni(ItemType type, int kind);
    FurniInfo? GetFurni(string identifier);

    /// <summary>Loads the three for the hotel; a failed download is logged and leaves that part empty.</summary>
    Task LoadAsync(string host, CancellationToken cancellationToken = default);

    event EventHandler? Loaded;
}
