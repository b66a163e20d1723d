using System.Reflection;

namespace Britetia.Command.Modules;

/// <summary>/help lists the commands; /version tells the program's version.</summary>
public sealed class InfoCommands : CommandModule
{
    protected override void Register()
    {
        Command("help", "", _ => { Reply(string.Join("\n", Usages)); return true; });
        Command("version", "", _ => { Reply($"Britetia {Assembly.GetExecutingAssembly().GetName().Version}"); return true; });
    }
}
