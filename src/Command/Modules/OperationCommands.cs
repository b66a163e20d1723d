namespace Britetia.Command.Modules;

/// <summary>/cancel cancels the running operation.</summary>
public sealed class OperationCommands(IOperationManager operationManager) : CommandModule
{
    protected override void Register() => Command("cancel", "", _ =>
    {
        if (!operationManager.Cancel()) Reply("No operation is running.");
        return true;
    });
}
