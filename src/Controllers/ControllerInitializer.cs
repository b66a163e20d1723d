namespace Britetia.Controllers;

public sealed class ControllerInitializer
{
    public ControllerInitializer(Britetia.Components.ClickToController clickToController, Britetia.Controllers.PrivacyController privacyController, Britetia.Controllers.RoomFurniController roomFurniController, Britetia.Controllers.RoomModerationController roomModerationController, Britetia.Controllers.RoomRightsController roomRightsController)
    {
    }
}
