using System.Text.Json;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace Britetia.Services;

/// <summary>The hotel's web API over HTTP (base URL: setting HabboApi:BaseUrl, else the hotel host's web site); a photo is GET {base}/photos/{id}.json, whose "url" is the image.</summary>
public sealed class HabboApi : IHabboApi
{
    private readonly HttpClient _http = new() { Timeout = TimeSpan.FromSeconds(10) };
    private static string BaseUrl => (Splat.Locator.Current.GetService<IConfiguration>()?["HabboApi:BaseUrl"]
        ?? $"https://www.{Splat.Locator.Current.GetService<IExtension>()?.Host.Split('.', 2)[^1]}").TrimEnd('/');
    private readonly ILogger? _logger = Splat.Locator.Current.GetService<ILoggerFactory>()?.CreateLogger<HabboApi>();

    public async Task<string?> GetPhotoUrlAsync(string photoId, CancellationToken cancellationToken = default)
    {
        try
        {
            using var json = JsonDocument.Parse(await _http.GetStringAsync($"{BaseUrl}/photos/{Uri.EscapeDataString(photoId)}.json", cancellationToken));
            return json.RootElement.GetProperty("url").GetString();
        }
        catch (Exception e) when (!cancellationToken.IsCancellationRequested)
        {
            _logger?.LogWarning("Photo {Id}: no URL ({Error})", photoId, e.Message);
            return null;
        }
    }
}
