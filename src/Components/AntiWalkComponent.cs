namespace Britetia.Components;

/// <summary>Blocks the outgoing MoveAvatar.</summary>
public sealed class AntiWalkComponent(IExtension extension, IConfigProvider<AppConfig> config) : BlockerComponent(extension, Direction.Out, "MoveAvatar", config);
