/*
 * Fetches the furni catalogue and two key=value text files through the loader, parses them, and
 * builds lookups by type and kind and by class name. LoadAsync runs the three downloads one after
 * another. It installs the lookups before it sets IsLoaded and raises Loaded, so Loaded handlers
 * find everything filled. A file that fails to load is logged and replaced by an empty result, and
 * the remaining files still load.
 */
using System.Text.Json;
using Microsoft.Extensions.Logging;

namespace Britetia.Core.GameData;

/// <summary>Holds the hotel's furni data, external texts and variables, loaded through IGameDataLoader.</summary>
public sealed class GameDataManager(IGameDataLoader gameDataLoader, ILoggerFactory loggerFactory) : IGameDataManager
{
    /// <summary>
    /// Web defaults match property names case-insensitively and in camelCase, which is how the
    /// private records below bind to the JSON keys.
    /// </summary>
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);
    private readonly ILogger _logger = loggerFactory.CreateLogger<GameDataManager>();
    /// <summary>
    /// Both lookups are replaced as a whole on each load rather than changed in place.
    /// </summary>
    private Dictionary<(ItemType, int), FurniInfo> _byKind = [];
    private Dictionary<string, FurniInfo> _byIdentifier = [];

    public bool IsLoaded { get; private set; }
    public IReadOnlyList<FurniInfo> Furni { get; private set; } = [];
    public IReadOnlyDictionary<string, string> Texts { get; private set; } = new Dictionary<string, string>();
    public IReadOnlyDictionary<string, string> Variables { get; private set; } = new Dictionary<string, string>();
    public FurniInfo? GetFurni(ItemType type, int kind) => _byKind.GetValueOrDefault((type, kind));
    public FurniInfo? GetFurni(string identifier) => _byIdentifier.GetValueOrDefault(identifier);
    public event EventHandler? Loaded;

    public async Task LoadAsync(string host, CancellationToken cancellationToken = default)
    {
        var furni = await LoadAsync(host, "furnidata.json", ParseFurni, cancellationToken);
        Texts = await LoadAsync(host, "external_texts.txt", ParseKeyValues, cancellationToken);
        Variables = await LoadAsync(host, "external_variables.txt", ParseKeyValues, cancellationToken);
        // DistinctBy keeps the first entry for each key, so duplicate keys in the data don't make
        // ToDictionary throw.
        _byKind = furni.DistinctBy(f => (f.Type, f.Kind)).ToDictionary(f => (f.Type, f.Kind));
        _byIdentifier = furni.DistinctBy(f => f.Identifier).ToDictionary(f => f.Identifier);
        Furni = furni;
        IsLoaded = true;
        _logger.LogInformation("Game data: {Furni} furni, {Texts} texts, {Variables} variables.", furni.Count, Texts.Count, Variables.Count);
        Loaded?.Invoke(this, EventArgs.Empty);
    }

    private async Task<T> LoadAsync<T>(string host, string file, Func<string, T> parse, CancellationToken cancellationToken) where T : new()
    {
        // Any failure gives an empty value of T unless cancellation was requested; in that case
        // the exception propagates to the caller.
        try { return parse(await gameDataLoader.GetAsync(host, file, cancellationToken)); }
        catch (Exception ex) when (!cancellationToken.IsCancellationRequested)
        {
            _logger.LogWarning("Could not load {File}: {Error}", file, ex.Message);
            return new();
        }
    }

    private static List<FurniInfo> ParseFurni(string json)
    {
        var data = JsonSerializer.Deserialize<FurniData>(json, Json)!;
        return [.. Map(data.RoomItemTypes, ItemType.Floor), .. Map(data.WallItemTypes, ItemType.Wall)];
    }

    /// <summary>
    /// A missing section yields no items, and null strings become empty ones.
    /// </summary>
    private static IEnumerable<FurniInfo> Map(FurniTypes? types, ItemType type) => (types?.FurniType ?? []).Select(f => new FurniInfo
    {
        Type = type, Kind = f.Id, Identifier = f.ClassName ?? "", Revision = f.Revision, Category = f.Category ?? "",
        Name = f.Name ?? "", Description = f.Description ?? "", Line = f.FurniLine ?? "",
    });

    private static Dictionary<string, string> ParseKeyValues(string text)
    {
        var values = new Dictionary<string, string>();
        foreach (var line in text.Split('\n'))
            if (line.IndexOf('=') is > 0 and var i) values[line[..i]] = line[(i + 1)..].TrimEnd('\r');
        return values;
    }

    /// <summary>
    /// Private shapes of the JSON file, used only for deserialising it.
    /// </summary>
    private sealed record FurniData(FurniTypes? RoomItemTypes, FurniTypes? WallItemTypes);
    private sealed record FurniTypes(List<FurniType>? FurniType);
    private sealed record FurniType(int Id, string? ClassName, int Revision, string? Category, string? Name, string? Description, string? FurniLine);
}
