using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace Britetia.Core.GameData;

/// <summary>Loads game data files over HTTP from `GameData:BaseUrl`, by default the hotel's web host (game-us.habbo.com: https://www.habbo.com).</summary>
public sealed class HttpGameDataLoader(IConfiguration config, ILoggerFactory loggerFactory) : IGameDataLoader
{
    private static readonly HttpClient Http = new();
    private readonly ILogger _logger = loggerFactory.CreateLogger<HttpGameDataLoader>();

    public Task<string> GetAsync(string host, string file, CancellationToken cancellationToken = default)
    {
        var url = $"{(config["GameData:BaseUrl"] ?? $"https://www.{host[(host.IndexOf('.') + 1)..]}").TrimEnd('/')}/{file}";
        _logger.LogInformation("Loading {Url}", url);
        return Http.GetStringAsync(url, cancellationToken);
    }
}
