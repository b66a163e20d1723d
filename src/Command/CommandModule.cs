namespace Britetia.Command;

/// <summary>A set of chat commands; CommandManager dispatches `/name args` to the module that registers name.</summary>
public abstract class CommandModule
{
    private CommandManager? _manager;

    internal void Attach(CommandManager manager)
    {
        _manager = manager;
        Register();
    }

    protected abstract void Register();

    protected void Command(string name, string usage, Func<string[], bool> handler) => _manager!.Add(name, usage, handler);

    protected void Reply(string text) => _manager!.Reply(text);

    protected void Send(string name, params object[] values) => _manager!.Extension.Send(Direction.Out, name, values);

    protected IEnumerable<string> Usages => _manager!.Usages;
}
