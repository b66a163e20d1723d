using Britetia.Extension;
using Britetia.Messages;

namespace Britetia.Command;

/// <summary>A set of chat commands; CommandManager dispatches `/name args` to the module that registers name.</summary>
public abstract class CommandModule
{
    private CommandManager? _manager;

    protected IExtension Extension => _manager!.Extension;

    internal void Attach(CommandManager manager)
    {
        _manager = manager;
        Register();
    }

    /// <summary>Registers the module's commands through <see cref="Command"/>.</summary>
    protected abstract void Register();

    /// <summary>Registers a command; its handler returns false when the arguments are wrong, and the usage is shown.</summary>
    protected void Command(string name, string usage, Func<string[], bool> handler) => _manager!.Add(name, usage, handler);

    protected void Reply(string text) => _manager!.Reply(text);

    protected void Send(Direction direction, string name, params object[] values) => Extension.Send(direction, name, values);

    protected IEnumerable<string> Usages => _manager!.Usages;
}
