namespace Britetia.Components;

public sealed class NotificationComponent
{
    public NotificationComponent(Britetia.Extension.IExtension extension, Microsoft.Extensions.Configuration.IConfiguration configuration, Britetia.Services.Abstractions.IApplicationManager applicationManager, Britetia.Core.Game.ProfileManager profileManager, Britetia.Core.Game.FriendManager friendManager, Britetia.Core.Game.RoomManager roomManager)
    {
    }
}
