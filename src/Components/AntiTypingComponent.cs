namespace Britetia.Components;

/// <summary>Blocks the outgoing StartTyping.</summary>
public sealed class AntiTypingComponent(IExtension extension, IConfigProvider<AppConfig> config) : BlockerComponent(extension, Direction.Out, "StartTyping", config);
