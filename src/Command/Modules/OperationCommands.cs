namespace Britetia.Command.Modules;

public sealed class OperationCommands : Britetia.Command.CommandModule
{
    public OperationCommands(Britetia.Services.Abstractions.IOperationManager operationManager)
    {
    }
}
