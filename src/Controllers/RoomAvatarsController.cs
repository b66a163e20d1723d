using Britetia.Components;
using ReactiveUI;

namespace Britetia.Controllers;

/// <summary>Hides pets and bots in the client while on (HidePets, HideBots).</summary>
public sealed class RoomAvatarsController : Component
{
    private bool _hidePets = true, _hideBots = true;

    public RoomAvatarsController(IExtension extension, RoomManager roomManager)
    {
        extension.Intercept(Direction.In, "Users", e =>
        {
            var all = Parsers.ReadUsers(e.Packet);
            var shown = all.Where(a => !Hides(a)).ToList();
            if (shown.Count == all.Count) return;
            foreach (var a in all.Except(shown)) roomManager.GetAvatar(a.Index)?.IsHidden = true;
            e.Packet = new Packet(e.Packet.Header, [shown.Count, .. shown.SelectMany(a => Parsers.UsersEntry(a).Skip(1))]);
        });
        PropertyChanged += (_, _) =>
        {
            foreach (var a in roomManager.Avatars.Where(a => a.Type != AvatarType.User && Hides(a) != a.IsHidden))
                if (a.IsHidden) roomManager.ShowAvatar(a);
                else roomManager.HideAvatar(a);
        };
    }

    public bool HidePets { get => _hidePets; set => this.RaiseAndSetIfChanged(ref _hidePets, value); }
    public bool HideBots { get => _hideBots; set => this.RaiseAndSetIfChanged(ref _hideBots, value); }

    private bool Hides(Avatar a) => IsActive && (a.Type == AvatarType.Pet ? HidePets : a.Type != AvatarType.User && HideBots);
}
