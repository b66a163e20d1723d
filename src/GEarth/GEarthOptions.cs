using Microsoft.Extensions.Configuration;

namespace Britetia.GEarth;

/// <summary>Where G-Earth listens and what it passed to this extension (-p port, -f file, -c cookie).</summary>
public sealed class GEarthOptions
{
    public string Host { get; set; } = "127.0.0.1";
    public int Port { get; set; } = 9092;
    public string? FileName { get; set; }
    public string? Cookie { get; set; }

    /// <summary>Reads the section GEarth (Host, Port, FileName, Cookie); the start maps -p, -f and -c into it.</summary>
    public static GEarthOptions From(IConfiguration config)
    {
        var section = config.GetSection("GEarth");
        return new()
        {
            Host = section["Host"] ?? "127.0.0.1",
            Port = int.TryParse(section["Port"], out var port) ? port : 9092,
            FileName = section["FileName"],
            Cookie = section["Cookie"],
        };
    }
}
