using Britetia.Core.Game;
using Britetia.Extension;
using Britetia.Messages;
using Microsoft.Extensions.Logging;

namespace Britetia.Controllers;

/// <summary>Keeps whether the user has rights in or owns the current room.</summary>
public sealed class RoomRightsController
{
    public RoomRightsController(IExtension extension, ILoggerFactory loggerFactory, RoomManager roomManager)
    {
        var logger = loggerFactory.CreateLogger<RoomRightsController>();
        void Set(bool rights, bool owner)
        {
            (HasRights, IsOwner) = (rights, owner);
            logger.LogInformation("Rights: {Rights}, owner: {Owner}", rights, owner);
        }
        extension.Intercept(Direction.In, "YouAreController", _ => Set(true, IsOwner));
        extension.Intercept(Direction.In, "YouAreNotController", _ => Set(false, false));
        extension.Intercept(Direction.In, "YouAreOwner", _ => Set(true, true));
        roomManager.Entering += (_, _) => (HasRights, IsOwner) = (false, false);
    }

    public bool HasRights { get; private set; }
    public bool IsOwner { get; private set; }
}
