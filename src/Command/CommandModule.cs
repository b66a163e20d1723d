namespace Britetia.Command;

/// <summary>A set of chat commands; CommandManager dispatches `/name args` to the module that registers name.</summary>
public abstract class CommandModule
{
}
