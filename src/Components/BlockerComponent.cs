namespace Britetia.Components;

/// <summary>Blocks every message of one name while switched on.</summary>
public abstract class BlockerComponent : Component
{
    protected BlockerComponent(IExtension extension, Direction direction, string name, IConfigProvider<AppConfig>? config = null) : base(config) =>
        extension.Intercept(direction, name, e => { if (IsActive) e.Block(); });
}
