using Microsoft.Extensions.Logging;

namespace Britetia.Controllers;

/// <summary>Keeps whether the user has rights in the current room (as controller or owner).</summary>
public sealed class RoomRightsController
{
    public RoomRightsController(IExtension extension, ILoggerFactory loggerFactory, RoomManager roomManager)
    {
        var logger = loggerFactory.CreateLogger<RoomRightsController>();
        foreach (var (name, rights) in new[] { ("YouAreController", true), ("YouAreOwner", true), ("YouAreNotController", false) })
            extension.Intercept(Direction.In, name, _ =>
            {
                HasRights = rights;
                logger.LogInformation("Rights: {Rights}", rights);
            });
        roomManager.Entering += (_, _) => HasRights = false;
    }

    public bool HasRights { get; private set; }
}
