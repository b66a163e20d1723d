namespace Britetia.Components;

/// <summary>While in a room, sends a harmless expression every AntiIdleInterval seconds so the avatar never idles.</summary>
public sealed class AntiIdleComponent : Component
{
    private readonly Timer _timer;
    private int _seconds;

    public AntiIdleComponent(IExtension extension, IConfigProvider<AppConfig> config, ProfileManager profileManager, RoomManager roomManager) : base(config) =>
        _timer = new Timer(_ =>
        {
            if (!IsActive || !roomManager.IsInRoom || profileManager.UserData is null || ++_seconds < config.Value.Components.AntiIdleInterval) return;
            _seconds = 0;
            extension.Send(Direction.Out, "AvatarExpression", 0);
        }, null, 1000, 1000);
}
