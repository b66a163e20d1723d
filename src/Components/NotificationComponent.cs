/*
 * Subscribes at construction to room chat and friend-online events and flashes the window for each
 * one that passes its check; each setting is read anew per event and counts as on when missing.
 */
using Microsoft.Extensions.Configuration;

namespace Britetia.Components;

/// <summary>Flashes the window on a room chat mentioning the user (Notifications:Mentions) or a friend coming online (Notifications:FriendOnline).</summary>
public sealed class NotificationComponent
{
    public NotificationComponent(IExtension extension, IConfiguration configuration, IApplicationManager applicationManager, ProfileManager profileManager, FriendManager friendManager, RoomManager roomManager)
    {
        roomManager.Chat += (_, m) =>
        {
            // Skips chat from the user's own avatar, and the name match ignores case.
            if (configuration.GetValue("Notifications:Mentions", true) && profileManager.UserData is { } user && m.Avatar?.Id != user.Id
                && m.Text.Contains(user.Name, StringComparison.OrdinalIgnoreCase)) applicationManager.Flash();
        };
        friendManager.CameOnline += (_, _) => { if (configuration.GetValue("Notifications:FriendOnline", true)) applicationManager.Flash(); };
    }
}
