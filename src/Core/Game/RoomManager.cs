using Britetia.Interceptor;
using Microsoft.Extensions.Logging;

namespace Britetia.Core.Game;

/// <summary>The current room: its data, furni, avatars and chat, kept from the game's messages.</summary>
public sealed class RoomManager
{
    public RoomManager(IInterceptor interceptor, ILoggerFactory loggerFactory)
    {
    }

    public bool IsEnteringRoom { get; private set; }
    public bool IsInRoom { get; private set; }
    public long CurrentRoomId { get; private set; }
    public IRoomData? Data { get; private set; }

    public IReadOnlyCollection<Furni> FloorItems => [];
    public IReadOnlyCollection<Furni> WallItems => [];
    public IEnumerable<Furni> Furni => FloorItems.Concat(WallItems);
    public IReadOnlyCollection<Avatar> Avatars => [];

    public Furni? GetFurni(ItemType type, long id) => null;
    public Avatar? GetAvatar(int index) => null;
    public Avatar? GetAvatar(long id, AvatarType type = AvatarType.User) => null;
    public Avatar? GetAvatar(string name) => null;

    /// <summary>Hides the furni or avatar in the client only (a remove message sent to the client).</summary>
    public void HideFurni(Furni furni) { }
    public void ShowFurni(Furni furni) { }
    public void HideAvatar(Avatar avatar) { }
    public void ShowAvatar(Avatar avatar) { }

    /// <summary>Raised with the room id when the user starts entering a room (OpenConnection).</summary>
    public event EventHandler<long>? Entering;
    /// <summary>Raised when the room is ready (RoomReady).</summary>
    public event EventHandler? Entered;
    /// <summary>Raised when the user left the room; the room's state is cleared before.</summary>
    public event EventHandler? Left;
    public event EventHandler<IRoomData>? DataUpdated;
    public event EventHandler<IReadOnlyList<Furni>>? FurniLoaded;
    public event EventHandler<Furni>? FurniAdded;
    public event EventHandler<Furni>? FurniUpdated;
    public event EventHandler<Furni>? FurniRemoved;
    public event EventHandler<IReadOnlyList<Avatar>>? AvatarsAdded;
    public event EventHandler<Avatar>? AvatarUpdated;
    public event EventHandler<Avatar>? AvatarRemoved;
    public event EventHandler<ChatMessage>? Chat;
}
