namespace Britetia.Components;

public sealed class ClickToController
{
    public ClickToController(Britetia.Extension.IExtension extension, Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig> config, Britetia.Components.XabbotComponent xabbotComponent, Britetia.Controllers.RoomModerationController roomModerationController, Britetia.Core.Game.ProfileManager profileManager, Britetia.Core.Game.FriendManager friendManager, Britetia.Core.Game.RoomManager roomManager)
    {
    }
}
