namespace Britetia.Command.Modules;

/// <summary>/app brings the program's window to the front.</summary>
public sealed class AppCommands(IApplicationManager applicationManager) : CommandModule
{
    protected override void Register() => Command("app", "", _ => { applicationManager.BringToFront(); return true; });
}
