using Britetia.Configuration;
using Britetia.Core;
using Britetia.Core.Game;
using Britetia.Extension;
using Britetia.Messages;
using Britetia.Services.Abstractions;

namespace Britetia.Controllers;

public enum BanDuration { Hour, Day, Permanent }

/// <summary>Mutes, kicks, bans, unbans and bounces users as operations at the moderation interval; says what the user may do.</summary>
public sealed class RoomModerationController
{
    private readonly IExtension _ext;
    private readonly IConfigProvider<AppConfig> _config;
    private readonly IOperationManager _ops;
    private readonly ProfileManager _profile;
    private readonly RoomManager _room;
    private bool _isController;

    public RoomModerationController(IExtension extension, IConfigProvider<AppConfig> config, IOperationManager operationManager, ProfileManager profileManager, RoomManager roomManager)
    {
        (_ext, _config, _ops, _profile, _room) = (extension, config, operationManager, profileManager, roomManager);
        void Set(bool isController) { _isController = isController; RightsChanged?.Invoke(this, EventArgs.Empty); }
        extension.Intercept(Direction.In, "YouAreController", _ => Set(true));
        extension.Intercept(Direction.In, "YouAreNotController", _ => Set(false));
        roomManager.Entering += (_, _) => _isController = false;
        roomManager.DataUpdated += (_, _) => Set(_isController);
    }

    /// <summary>Raised when controller rights or the room's data arrive.</summary>
    public event EventHandler? RightsChanged;

    public bool IsOwner => _profile.UserData is { } user && _room.Data?.OwnerId == user.Id;
    public bool CanMute => Can(_room.Data?.Moderation.WhoCanMute);
    public bool CanKick => Can(_room.Data?.Moderation.WhoCanKick);
    public bool CanBan => Can(_room.Data?.Moderation.WhoCanBan);

    private bool Can(ModerationPermissions? who) => _room.IsInRoom && (IsOwner || who == ModerationPermissions.AllUsers || who == ModerationPermissions.RightsHolders && _isController);

    private TimingSettings Timing => _config.Value.Timing.For(_ext.ClientType);

    public Task<bool> Mute(IEnumerable<Avatar> avatars, int minutes) => Run("Muting", Ids(avatars), id => Send("MuteUser", id, RoomId, minutes));
    public Task<bool> Kick(IEnumerable<Avatar> avatars) => Run("Kicking", Ids(avatars), id => Send("KickUser", id));
    public Task<bool> Ban(IEnumerable<Avatar> avatars, BanDuration duration) => Run("Banning", Ids(avatars), id => SendBan(id, duration));

    /// <summary>Unbans the users from the current room, reporting each once its unban is sent.</summary>
    public Task<bool> Unban(IEnumerable<long> userIds, Action<long>? unbanned = null) =>
        Run("Unbanning", userIds.Select(id => (int)id), id => { SendUnban(id); unbanned?.Invoke(id); });

    /// <summary>Bans the users for an hour, waits BounceUnbanDelay, then unbans them (also when cancelled midway).</summary>
    public Task<bool> Bounce(IEnumerable<Avatar> avatars)
    {
        var ids = Ids(avatars).ToList();
        return _ops.RunAsync("Bouncing", async ct =>
        {
            try
            {
                await Each("Bouncing", ids, id => SendBan(id, BanDuration.Hour), ct);
                await Task.Delay(Timing.BounceUnbanDelay, ct);
            }
            finally { await Each("Bouncing", ids, SendUnban, default); }
        });
    }

    private int RoomId => (int)_room.CurrentRoomId;
    private void Send(string name, params object[] values) => _ext.Send(Direction.Out, name, values);
    private void SendUnban(int id) => Send("UnbanUserFromRoom", id, RoomId);
    private void SendBan(int id, BanDuration d) => Send("BanUserWithDuration", id, RoomId, "RWUAM_BAN_USER_" + (d == BanDuration.Permanent ? "PERM" : d.ToString().ToUpperInvariant()));

    private static IEnumerable<int> Ids(IEnumerable<Avatar> avatars) => avatars.Select(a => (int)a.Id);

    private Task<bool> Run(string name, IEnumerable<int> ids, Action<int> action)
    {
        var list = ids.ToList();
        return _ops.RunAsync(name, ct => Each(name, list, action, ct));
    }

    private async Task Each(string name, List<int> ids, Action<int> action, CancellationToken ct)
    {
        for (var i = 0; i < ids.Count; i++)
        {
            if (i > 0) await Task.Delay(Timing.ModerationInterval, ct);
            _ops.Status = $"{name} {i + 1}/{ids.Count}";
            action(ids[i]);
        }
    }
}
