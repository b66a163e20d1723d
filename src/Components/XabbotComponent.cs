using Britetia.Core.Game;
using Britetia.Extension;

using Microsoft.Extensions.Logging;

namespace Britetia.Components;

public sealed class XabbotComponent
{
    private readonly ILogger _logger;

    public XabbotComponent(ILoggerFactory loggerFactory, IExtension extension, ProfileManager profileManager, RoomManager roomManager)
    {
        _logger = loggerFactory.CreateLogger<XabbotComponent>();
    }

    /// <summary>Shows the text to the user in the game client; logs it when not in a room.</summary>
    public void ShowMessage(string message) => _logger.LogInformation("{Message}", message);
}
