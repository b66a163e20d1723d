namespace Britetia.Core;

/// <summary>The hotel's web addresses, derived from its game host (game-us.habbo.com: www.habbo.com).</summary>
public static class Hotel
{
    private static string Code(string gameHost) => gameHost.Split('.')[0] is var g && g.StartsWith("game-") ? g[5..] : g;

    public static string WebHost(string gameHost) => Code(gameHost) switch
    {
        "us" => "www.habbo.com",
        "br" or "tr" => "www.habbo.com." + Code(gameHost),
        "s2" => "sandbox.habbo.com",
        var c when gameHost.StartsWith("game-") => "www.habbo." + c,
        _ => gameHost,
    };

    public static string ProfileUrl(string gameHost, string name) => $"https://{WebHost(gameHost)}/profile/{Uri.EscapeDataString(name)}";

    public static string ThumbnailUrl(string gameHost, long roomId) =>
        $"https://habbo-stories-content.s3.amazonaws.com/navigator-thumbnail/hh{Code(gameHost)}/{roomId}.png";
}
