using System.Text;

namespace Britetia.Controllers;

/// <summary>While PrivacyMode is on, masks the user's own name in messages to the client.</summary>
public sealed class PrivacyController
{
    public PrivacyController(IExtension extension, IConfigProvider<AppConfig> config, ProfileManager profileManager)
    {
        foreach (var name in new[] { "UserObject", "Users", "Chat", "Shout", "Whisper", "GetGuestRoomResult", "Objects", "Items", "FriendListFragment" })
            extension.Intercept(Direction.In, name, e =>
            {
                if (!config.Value.General.PrivacyMode || profileManager.UserData?.Name is not { Length: > 0 } user) return;
                byte[] body = e.Packet.Body, find = Encoding.UTF8.GetBytes(user);
                bool found = false;
                for (int at; (at = body.AsSpan().IndexOf(find)) >= 0; found = true) body.AsSpan(at, find.Length).Fill((byte)'*');
                if (found) e.Packet = new Packet(e.Packet.Header, body);
            });
    }
}
