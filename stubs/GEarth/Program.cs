// Stand-in for the G-Earth host program (not the real G-Earth): console front end of GEarthHost.
// dotnet run --project stubs/GEarth -- [-p 9092] [scenario file]; lines come from the scenario, then stdin.
using GEarthStandIn;

int port = 9092;
string? scenario = null;
for (int i = 0; i < args.Length; i++)
    if (args[i] == "-p") port = int.Parse(args[++i]);
    else scenario = args[i];

await using var host = new GEarthHost(GEarthHost.LoadMessages(GEarthHost.DefaultMessagesFile), Console.Out);
Console.CancelKeyPress += (_, _) => host.Close();
await host.StartAsync(port);
try
{
    await host.Connected;
    foreach (var raw in (scenario is null ? [] : File.ReadLines(scenario)).Concat(StdinLines()))
    {
        var line = raw.Trim();
        if (line.Length == 0 || line[0] == '#') continue;
        try
        {
            if (line.StartsWith("wait ")) await Task.Delay(int.Parse(line[5..]));
            else await host.SendAsync(line);
        }
        catch (Exception e) when (e is FormatException or OverflowException) { Console.WriteLine($"error: {e.Message}"); }
    }
}
catch (IOException) { } // the host already printed "connection closed"

static IEnumerable<string> StdinLines()
{
    while (Console.ReadLine() is { } line) yield return line;
}
