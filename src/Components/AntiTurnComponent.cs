using Britetia.Configuration;
using Britetia.Extension;
using Britetia.Messages;
using Britetia.Services.Abstractions;

namespace Britetia.Components;

/// <summary>Blocks the outgoing LookTo.</summary>
public sealed class AntiTurnComponent(IExtension extension, IConfigProvider<AppConfig> config) : BlockerComponent(extension, Direction.Out, "LookTo", config);
