using Britetia.Components;

namespace Britetia.Controllers;

/// <summary>Holding it keeps the five controllers built and active from the start.</summary>
public sealed class ControllerInitializer(ClickToController clickToController, PrivacyController privacyController, RoomFurniController roomFurniController, RoomModerationController roomModerationController, RoomRightsController roomRightsController)
{
    public IReadOnlyList<object> Controllers { get; } = [clickToController, privacyController, roomFurniController, roomModerationController, roomRightsController];
}
