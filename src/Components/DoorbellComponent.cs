namespace Britetia.Components;

/// <summary>Lets a friend who rings the doorbell in at once.</summary>
public sealed class DoorbellComponent : Component
{
    public DoorbellComponent(IExtension extension, IConfigProvider<AppConfig> config, XabbotComponent xabbotComponent, FriendManager friendManager) : base(config) =>
        extension.Intercept(Direction.In, "Doorbell", e =>
        {
            if (!IsActive || friendManager.GetFriend(e.Packet.ReadString()) is not { } friend) return;
            extension.Send(Direction.Out, "LetUserIn", friend.Name, true);
            xabbotComponent.ShowMessage($"Let {friend.Name} in");
        });
}
