namespace Britetia.Components;

/// <summary>Blocks the club gift notification.</summary>
public sealed class AntiHcGiftNotificationComponent(IExtension extension) : BlockerComponent(extension, Direction.In, "ClubGiftNotification");
