/*
 * Persists the outfit list as indented JSON in wardrobe.json, with enums written as names. Load
 * returns an empty list when the file is missing, holds null or cannot be read, and logs only the
 * last case. Save overwrites the whole file.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.Extensions.Logging;

namespace Britetia.Services;

/// <summary>Outfits kept in wardrobe.json in the app data folder.</summary>
public sealed class JsonWardrobeRepository(ILoggerFactory loggerFactory) : IWardrobeRepository
{
    /// <summary>
    /// The string enum converter applies to both writing and reading, so saved enum names load
    /// back.
    /// </summary>
    private static readonly JsonSerializerOptions Options = new() { WriteIndented = true, Converters = { new JsonStringEnumConverter() } };
    private readonly ILogger _logger = loggerFactory.CreateLogger<JsonWardrobeRepository>();
    /// <summary>
    /// The folder comes from a new AppPathService instance rather than from an injected provider.
    /// </summary>
    private readonly string _path = Path.Combine(new AppPathService().AppDataPath, "wardrobe.json");

    public IReadOnlyList<Outfit> Load()
    {
        try { return File.Exists(_path) ? JsonSerializer.Deserialize<List<Outfit>>(File.ReadAllText(_path), Options) ?? [] : []; }
        catch (Exception e) when (e is IOException or JsonException)
        {
            _logger.LogWarning(e, "Could not read {Path}", _path);
            return [];
        }
    }

    public void Save(IEnumerable<Outfit> outfits) => File.WriteAllText(_path, JsonSerializer.Serialize(outfits, Options));
}
