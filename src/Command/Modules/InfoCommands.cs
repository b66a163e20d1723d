namespace Britetia.Command.Modules;

public sealed class InfoCommands : Britetia.Command.CommandModule
{
    public InfoCommands()
    {
    }
}
