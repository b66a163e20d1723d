namespace Britetia.Components;

/// <summary>Tells the client that click-through is on or off (YouArePlayingGame), again on each room entry while on.</summary>
public sealed class ClickThroughComponent : Component
{
    public ClickThroughComponent(IExtension extension)
    {
        PropertyChanged += (_, _) => extension.Send(Direction.In, "YouArePlayingGame", IsActive);
        extension.Intercept(Direction.In, "RoomReady", _ => { if (IsActive) extension.Send(Direction.In, "YouArePlayingGame", true); });
    }
}
