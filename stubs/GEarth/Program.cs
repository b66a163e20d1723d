// Stand-in for the G-Earth host program (not the real G-Earth): its console, run as
// dotnet run --project stubs/GEarth -- [-p 9092] [scenario file]; lines come from the scenario, then stdin.
using GEarthStandIn;

int port = 9092;
string? scenario = null;
for (int i = 0; i < args.Length; i++)
    if (args[i] == "-p") port = int.Parse(args[++i]);
    else scenario = args[i];

await using var host = new GEarthHost(GEarthHost.LoadMessages(GEarthHost.DefaultMessagesFile), Console.Out);
Console.CancelKeyPress += (_, _) => host.Close();
host.Start(port);
try
{
    await host.Connected;
    foreach (var line in (scenario is null ? [] : File.ReadLines(scenario)).Concat(StdinLines()))
        if (line.Trim() is not ("" or ['#', ..]))
            try { await host.SendAsync(line); }
            catch (Exception e) when (e is FormatException or OverflowException or EndOfStreamException) { Console.WriteLine($"error: {e.Message}"); }
}
catch (IOException) { }

static IEnumerable<string> StdinLines() { while (Console.ReadLine() is { } line) yield return line; }
