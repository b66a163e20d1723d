using Britetia.Configuration;
using Britetia.Extension;
using Britetia.Messages;
using Britetia.Services.Abstractions;

namespace Britetia.Components;

/// <summary>Blocks the outgoing MoveAvatar.</summary>
public sealed class AntiWalkComponent(IExtension extension, IConfigProvider<AppConfig> config) : BlockerComponent(extension, Direction.Out, "MoveAvatar", config);
