using System.Collections.Concurrent;

using AsyncImageLoader;

using Avalonia.Media.Imaging;

using Microsoft.Extensions.Logging;

using Splat;

namespace Britetia.Avalonia.Services;

/// <summary>Loads the program's images over HTTP and keeps them in memory; null (blank) when nothing serves one.</summary>
public sealed class BritetiaImageLoader : IAsyncImageLoader
{
    public static BritetiaImageLoader Instance { get; } = new();

    private readonly HttpClient _http = new() { Timeout = TimeSpan.FromSeconds(20) };
    private readonly ConcurrentDictionary<string, Task<Bitmap?>> _images = new();
    private readonly Lazy<Microsoft.Extensions.Logging.ILogger?> _logger = new(() => Locator.Current.GetService<ILoggerFactory>()?.CreateLogger<BritetiaImageLoader>());

    public Task<Bitmap?> ProvideImageAsync(string url) => _images.GetOrAdd(url, LoadAsync);

    private async Task<Bitmap?> LoadAsync(string url)
    {
        try { return new Bitmap(new MemoryStream(await _http.GetByteArrayAsync(url))); }
        catch (Exception ex)
        {
            _logger.Value?.LogDebug("No image from {Url}: {Error}", url, ex.Message);
            return null;
        }
    }
}
