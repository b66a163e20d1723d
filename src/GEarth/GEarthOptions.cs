using Microsoft.Extensions.Configuration;

namespace Britetia.GEarth;

/// <summary>Where G-Earth listens and what it passed to this extension: the section GEarth (the start maps -p, -f and -c into it).</summary>
public sealed class GEarthOptions
{
    public string Host { get; set; } = "127.0.0.1";
    public int Port { get; set; } = 9092;
    public string? FileName { get; set; }
    public string? Cookie { get; set; }

    public static GEarthOptions From(IConfiguration config) => config.GetSection("GEarth").Get<GEarthOptions>() ?? new();
}
