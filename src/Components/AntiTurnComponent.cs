namespace Britetia.Components;

/// <summary>Blocks the outgoing LookTo.</summary>
public sealed class AntiTurnComponent(IExtension extension, IConfigProvider<AppConfig> config) : BlockerComponent(extension, Direction.Out, "LookTo", config);
