using Britetia.Core.GameData;

namespace Britetia.Components;

/// <summary>Blocks incoming chat from pets, bots and wired (chat from no avatar in the room).</summary>
public sealed class ChatComponent : Component
{
    public ChatComponent(IExtension extension, IConfigProvider<AppConfig> config, IGameDataManager gameDataManager, RoomManager roomManager) : base(config)
    {
        foreach (var name in new[] { "Chat", "Shout", "Whisper" })
            extension.Intercept(Direction.In, name, e =>
            {
                if (IsActive && roomManager.IsInRoom && roomManager.GetAvatar(e.Packet.ReadInt()) is not { Type: AvatarType.User }) e.Block();
            });
    }
}
