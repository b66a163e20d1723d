using Britetia.Controllers;

namespace Britetia.Components;

/// <summary>Clicking a user (GetSelectedBadges) runs the configured moderation action on them, skipping the user and, when set, friends.</summary>
public sealed class ClickToController : Component
{
    public ClickToController(IExtension extension, IConfigProvider<AppConfig> config, XabbotComponent xabbotComponent, RoomModerationController roomModerationController, ProfileManager profileManager, FriendManager friendManager, RoomManager roomManager) : base(config) =>
        extension.Intercept(Direction.Out, "GetSelectedBadges", e =>
        {
            var options = config.Value.Components;
            long id = e.Packet.ReadInt();
            if (!IsActive || id == profileManager.UserData?.Id || options.ClickToSkipFriends && friendManager.GetFriend(id) is not null
                || roomManager.GetAvatar(id) is not { } a) return;
            var action = options.ClickToAction;
            (action switch
            {
                ClickToAction.Mute => roomModerationController.Mute([a], 10),
                ClickToAction.Kick => roomModerationController.Kick([a]),
                ClickToAction.Ban => roomModerationController.Ban([a], BanDuration.Hour),
                _ => roomModerationController.Bounce([a]),
            }).ContinueWith(t => xabbotComponent.ShowMessage($"{action} {a.Name}: {(t.IsCompletedSuccessfully && t.Result ? "done" : "not done")}"));
        });
}
