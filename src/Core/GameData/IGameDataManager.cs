namespace Britetia.Core.GameData;

/// <summary>One furni type of the hotel's furni data.</summary>
public sealed class FurniInfo
{
    public ItemType Type { get; init; }
    public int Kind { get; init; }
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
    Task LoadAsync(string host, CancellationToken cancellationToken = default);
    event EventHandler? Loaded;
}
