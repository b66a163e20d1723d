/*
 * Keeps the app settings in memory as one AppConfig. The constructor reads them once from
 * config.json and registers a save for when the host signals that it is stopping. Load falls back
 * to a fresh default object when the file is missing or unreadable. Save writes the current Value
 * as indented JSON.
 */
using System.Text.Json;

using Britetia.Configuration;
using Britetia.Services.Abstractions;

using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Britetia.Services;

/// <summary>Loads AppConfig from config.json in the app data folder at start (defaults when missing or unreadable) and saves it when the program stops.</summary>
public sealed class AppConfigProvider : IConfigProvider<AppConfig>
{
    private static readonly JsonSerializerOptions Options = new() { WriteIndented = true };
    private readonly string _path;
    private readonly ILogger _logger;

    public AppConfigProvider(IAppPathProvider appPathProvider, IHostApplicationLifetime hostApplicationLifetime, ILoggerFactory loggerFactory)
    {
        (_path, _logger) = (Path.Combine(appPathProvider.AppDataPath, "config.json"), loggerFactory.CreateLogger<AppConfigProvider>());
        // Load runs before the stopping hook is registered, so Value is already filled when the
        // constructor returns.
        Load();
        hostApplicationLifetime.ApplicationStopping.Register(Save);
    }

    public AppConfig Value { get; private set; } = new();

    public void Load()
    {
        // A missing file leaves Value as it is, which on the first call is the default instance. A
        // file holding JSON null also falls back to defaults.
        try { if (File.Exists(_path)) Value = JsonSerializer.Deserialize<AppConfig>(File.ReadAllText(_path), Options) ?? new(); }
        catch (Exception ex) when (ex is JsonException or IOException)
        {
            _logger.LogWarning("Could not read {Path}, using the defaults: {Error}", _path, ex.Message);
            Value = new();
        }
    }

    public void Save()
    {
        File.WriteAllText(_path, JsonSerializer.Serialize(Value, Options));
        _logger.LogInformation("Saved the settings to {Path}.", _path);
    }
}
