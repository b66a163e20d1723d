using Britetia.Components;
using Britetia.Interceptor;

using Microsoft.Extensions.Logging;

namespace Britetia.Command;

/// <summary>Blocks outgoing chat that starts with '/' and runs the command its first word names.</summary>
public sealed class CommandManager
{
    private readonly Dictionary<string, (string Usage, Func<string[], bool> Run)> _commands = new(StringComparer.OrdinalIgnoreCase);
    private readonly ILogger _logger;
    private readonly XabbotComponent _xabbot;
    private bool _replied;

    public CommandManager(ILoggerFactory loggerFactory, IExtension extension, IEnumerable<CommandModule> commandModules, ProfileManager profileManager, RoomManager roomManager, XabbotComponent xabbotComponent)
    {
        _logger = loggerFactory.CreateLogger<CommandManager>();
        _xabbot = xabbotComponent;
        Extension = extension;
        foreach (var module in commandModules) module.Attach(this);
        foreach (var name in new[] { "Chat", "Shout", "Whisper" })
            extension.Intercept(Direction.Out, name, OnChat);
    }

    internal IExtension Extension { get; }
    internal IEnumerable<string> Usages => _commands.Select(c => $"/{c.Key} {c.Value.Usage}".TrimEnd());

    internal void Add(string name, string usage, Func<string[], bool> run) => _commands[name] = (usage, run);

    internal void Reply(string text)
    {
        _replied = true;
        _xabbot.ShowMessage(text);
    }

    private void OnChat(InterceptArgs e)
    {
        var text = e.Packet.ReadString();
        if (e.Name == "Whisper") text = text[(text.IndexOf(' ') + 1)..];
        if (!text.StartsWith('/')) return;
        e.Block();
        var words = text[1..].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || !_commands.TryGetValue(words[0], out var command))
        {
            Reply($"Unknown command: {text}. Type /help for the commands.");
            return;
        }
        try
        {
            _replied = false;
            if (!command.Run(words[1..])) Reply($"Usage: /{words[0].ToLowerInvariant()} {command.Usage}");
            else if (!_replied) Reply($"OK: {text}");
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "The command {Command} failed.", text);
            Reply($"/{words[0]} failed: {ex.Message}");
        }
    }
}
