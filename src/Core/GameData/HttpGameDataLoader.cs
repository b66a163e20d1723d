/*
 * Builds the address of a game data file and downloads it as a string with one shared HttpClient.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace Britetia.Core.GameData;

/// <summary>Loads game data files over HTTP from `GameData:BaseUrl`, by default the hotel's web host (game-us.habbo.com: https://www.habbo.com/gamedata/...).</summary>
public sealed class HttpGameDataLoader(IConfiguration config, ILoggerFactory loggerFactory) : IGameDataLoader
{
    private static readonly HttpClient Http = new();
    private static readonly Dictionary<string, string> HotelPaths = new()
    {
        ["furnidata.json"] = "furnidata_json/1", ["external_texts.txt"] = "external_flash_texts/1", ["external_variables.txt"] = "external_variables/1",
    };
    private readonly ILogger _logger = loggerFactory.CreateLogger<HttpGameDataLoader>();

    public Task<string> GetAsync(string host, string file, CancellationToken cancellationToken = default)
    {
        var url = config["GameData:BaseUrl"] is { } baseUrl ? $"{baseUrl.TrimEnd('/')}/{file}"
            : $"https://www.{host[(host.IndexOf('.') + 1)..]}/gamedata/{HotelPaths[file]}";
        _logger.LogInformation("Loading {Url}", url);
        return Http.GetStringAsync(url, cancellationToken);
    }
}
