using Britetia.Core.Game;
using Britetia.Extension;
using Britetia.Messages;

using Microsoft.Extensions.Logging;

namespace Britetia.Components;

/// <summary>Client-side bot: shows the program's messages as a whisper from the user's own avatar; logs them when not in a room.</summary>
public sealed class XabbotComponent(ILoggerFactory loggerFactory, IExtension extension, ProfileManager profileManager, RoomManager roomManager)
{
    private readonly ILogger _logger = loggerFactory.CreateLogger<XabbotComponent>();

    public void ShowMessage(string message)
    {
        if (roomManager.IsInRoom && profileManager.UserData is { } user && roomManager.GetAvatar(user.Id) is { } self)
            extension.Send(Direction.In, "Whisper", self.Index, message, 0, 0, 0, -1);
        else
            _logger.LogInformation("{Message}", message);
    }
}
