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
    private readonly IExtension _extension;
    private readonly IConfigProvider<AppConfig> _config;
    private readonly IOperationManager _operations;
    private readonly ProfileManager _profile;
    private readonly RoomManager _room;
    private bool _isController;

    public RoomModerationController(IExtension extension, IConfigProvider<AppConfig> config, IOperationManager operationManager, ProfileManager profileManager, RoomManager roomManager)
    {
        (_extension, _config, _operations, _profile, _room) = (extension, config, operationManager, profileManager, roomManager);
        extension.Intercept(Direction.In, "YouAreController", _ => _isController = true);
        extension.Intercept(Direction.In, "YouAreNotController", _ => _isController = false);
        roomManager.Entering += (_, _) => _isController = false;
    }

    public bool IsOwner => _profile.UserData is { } user && _room.Data?.OwnerId == user.Id;
    public bool HasRights => IsOwner || _isController;
    public bool CanMute => Can(_room.Data?.Moderation.WhoCanMute);
    public bool CanKick => Can(_room.Data?.Moderation.WhoCanKick);
    public bool CanBan => Can(_room.Data?.Moderation.WhoCanBan);

    private bool Can(ModerationPermissions? who) => _room.IsInRoom && (IsOwner || who switch
    {
        ModerationPermissions.AllUsers => true,
        ModerationPermissions.RightsHolders => _isController,
        _ => false,
    });

    private TimingSettings Timing => _config.Value.Timing.For(_extension.ClientType);
    private int RoomId => (int)_room.CurrentRoomId;

    public Task<bool> Mute(IEnumerable<Avatar> avatars, int minutes) =>
        Run("Muting", avatars.Select(a => a.Id), id => _extension.Send(Direction.Out, "MuteUser", (int)id, RoomId, minutes));

    public Task<bool> Kick(IEnumerable<Avatar> avatars) =>
        Run("Kicking", avatars.Select(a => a.Id), id => _extension.Send(Direction.Out, "KickUser", (int)id));

    public Task<bool> Ban(IEnumerable<Avatar> avatars, BanDuration duration) =>
        Run("Banning", avatars.Select(a => a.Id), id => SendBan(id, duration));

    /// <summary>Unbans the users from the current room; each is reported once its unban was sent.</summary>
    public Task<bool> Unban(IEnumerable<long> userIds, Action<long>? unbanned = null) =>
        Run("Unbanning", userIds, id => { SendUnban(id); unbanned?.Invoke(id); });

    /// <summary>Bans the users for an hour, waits BounceUnbanDelay, then unbans them.</summary>
    public Task<bool> Bounce(IEnumerable<Avatar> avatars)
    {
        var ids = avatars.Select(a => a.Id).ToList();
        return _operations.RunAsync("Bouncing", async ct =>
        {
            await Each("Bouncing", ids, id => SendBan(id, BanDuration.Hour), ct);
            await Task.Delay(Timing.BounceUnbanDelay, ct);
            await Each("Bouncing", ids, SendUnban, ct);
        });
    }

    private void SendBan(long id, BanDuration duration) => _extension.Send(Direction.Out, "BanUserWithDuration", (int)id, RoomId, duration switch
    {
        BanDuration.Hour => "RWUAM_BAN_USER_HOUR",
        BanDuration.Day => "RWUAM_BAN_USER_DAY",
        _ => "RWUAM_BAN_USER_PERM",
    });

    private void SendUnban(long id) => _extension.Send(Direction.Out, "UnbanUserFromRoom", (int)id, RoomId);

    private Task<bool> Run(string name, IEnumerable<long> ids, Action<long> action)
    {
        var list = ids.ToList();
        return _operations.RunAsync(name, ct => Each(name, list, action, ct));
    }

    private async Task Each(string name, IReadOnlyList<long> ids, Action<long> action, CancellationToken ct)
    {
        for (var i = 0; i < ids.Count; i++)
        {
            if (i > 0) await Task.Delay(Timing.ModerationInterval, ct);
            _operations.Status = $"{name} {i + 1}/{ids.Count}";
            action(ids[i]);
        }
    }
}
