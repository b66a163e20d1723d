namespace Britetia.Command.Modules;

public sealed class AppCommands : Britetia.Command.CommandModule
{
    public AppCommands(Britetia.Services.Abstractions.IApplicationManager applicationManager)
    {
    }
}
