using System.Collections.Concurrent;

namespace Britetia.Components;

/// <summary>Hides in the client the users standing on the user's tile while they share it, so the user's avatar is never covered.</summary>
public sealed class AvatarOverlayComponent : Component
{
    private readonly ConcurrentDictionary<Avatar, byte> _hidden = new();

    public AvatarOverlayComponent(IExtension extension, ProfileManager profileManager, RoomManager roomManager)
    {
        void Update()
        {
            var self = profileManager.UserData is { } user ? roomManager.GetAvatar(user.Id) : null;
            foreach (var a in roomManager.Avatars.Where(a => a.Type == AvatarType.User && a != self))
            {
                bool covers = IsActive && self is not null && (a.Location.X, a.Location.Y) == (self.Location.X, self.Location.Y);
                if (covers && !a.IsHidden && _hidden.TryAdd(a, 0)) roomManager.HideAvatar(a);
                else if (!covers && _hidden.TryRemove(a, out _)) roomManager.ShowAvatar(a);
            }
        }
        roomManager.AvatarUpdated += (_, _) => Update();
        roomManager.Left += (_, _) => _hidden.Clear();
        PropertyChanged += (_, _) => Update();
    }
}
