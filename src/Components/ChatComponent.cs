using Britetia.Core.GameData;

namespace Britetia.Components;

/// <summary>Blocks incoming chat from pets, bots and wired (chat from no avatar in the room), each while its option is on.</summary>
public sealed class ChatComponent : Component
{
    public ChatComponent(IExtension extension, IConfigProvider<AppConfig> config, IGameDataManager gameDataManager, RoomManager roomManager) : base(config)
    {
        foreach (var name in new[] { "Chat", "Shout", "Whisper" })
            extension.Intercept(Direction.In, name, e =>
            {
                var options = config.Value.Components;
                if (IsActive && roomManager.IsInRoom && roomManager.GetAvatar(e.Packet.ReadInt()) switch
                {
                    null => options.ChatBlockWired,
                    { Type: AvatarType.Pet } => options.ChatBlockPets,
                    { Type: AvatarType.User } => false,
                    _ => options.ChatBlockBots,
                }) e.Block();
            });
    }
}
