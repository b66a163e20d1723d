using Britetia.Interceptor;
using Microsoft.Extensions.Logging;

namespace Britetia.Core.Game;

/// <summary>The user's own data, from UserObject; figure changes from FigureUpdate.</summary>
public sealed class ProfileManager
{
    public ProfileManager(IInterceptor interceptor, ILoggerFactory loggerFactory)
    {
    }

    public UserData? UserData { get; private set; }

    /// <summary>Raised when the user's data arrives or changes.</summary>
    public event EventHandler<UserData>? Updated;
}
