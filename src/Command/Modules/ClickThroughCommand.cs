namespace Britetia.Command.Modules;

public sealed class ClickThroughCommand : Britetia.Command.CommandModule
{
    public ClickThroughCommand(Britetia.Components.ClickThroughComponent clickThroughComponent)
    {
    }
}
