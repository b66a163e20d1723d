using Britetia.Interceptor;
using Microsoft.Extensions.Logging;

namespace Britetia.Core.Game;

/// <summary>The user's own data, from UserObject; figure changes from FigureUpdate.</summary>
public sealed class ProfileManager
{
    public ProfileManager(IInterceptor interceptor, ILoggerFactory loggerFactory)
    {
        var logger = loggerFactory.CreateLogger<ProfileManager>();
        interceptor.Intercept(Direction.In, "UserObject", e =>
        {
            UserData = Parsers.ReadUserObject(e.Packet);
            logger.LogInformation("Logged in as {Name} ({Id})", UserData.Name, UserData.Id);
            Updated?.Invoke(this, UserData);
        });
        interceptor.Intercept(Direction.In, "FigureUpdate", e =>
        {
            if (UserData is not { } user) return;
            (user.Figure, user.Gender) = (e.Packet.ReadString(), Parsers.ToGender(e.Packet.ReadString()));
            Updated?.Invoke(this, user);
        });
    }

    public UserData? UserData { get; private set; }

    public event EventHandler<UserData>? Updated;
}
