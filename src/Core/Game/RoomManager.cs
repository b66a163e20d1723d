/*
 * Mirrors the current room's state from incoming game messages and lets callers hide or show furni
 * and avatars on this client only. The constructor registers every handler with the interceptor.
 * Each handler parses its message through Parsers, updates one of the concurrent tables and then
 * raises its event, so subscribers always see the new state. OpenConnection clears everything and
 * marks the room as entering, the load and user messages fill the tables, and RoomReady switches
 * to in-room. CloseConnection clears everything again. The Hide and Show methods inject incoming
 * messages so only the client changes, then flag the object and raise an update event.
 */
using System.Collections.Concurrent;
using Britetia.Interceptor;
using Microsoft.Extensions.Logging;

namespace Britetia.Core.Game;

/// <summary>The current room: its data, furni, avatars and chat, kept from the game's messages.</summary>
public sealed class RoomManager
{
    private readonly IInterceptor _interceptor;
    /// <summary>
    /// Floor and wall items live in separate tables keyed by item id, so a floor item and a wall
    /// item with the same id never overwrite each other.
    /// </summary>
    private readonly ConcurrentDictionary<long, Furni> _floor = new(), _wall = new();
    /// <summary>
    /// Avatars are keyed by their room index, the number that movement, chat and removal messages
    /// carry, not by their account id.
    /// </summary>
    private readonly ConcurrentDictionary<int, Avatar> _avatars = new();

    public RoomManager(IInterceptor interceptor, ILoggerFactory loggerFactory)
    {
        _interceptor = interceptor;
        var logger = loggerFactory.CreateLogger<RoomManager>();
        On("OpenConnection", p =>
        {
            // Reset runs before Entering fires, so Entering handlers see empty tables, the new
            // room id and IsInRoom false.
            Reset(p.ReadInt(), true);
            Entering?.Invoke(this, CurrentRoomId);
        });
        On("RoomReady", p =>
        {
            // The leading string is dropped; only the room id after it is kept.
            p.ReadString();
            (CurrentRoomId, IsEnteringRoom, IsInRoom) = (p.ReadInt(), false, true);
            // The counts logged here are whatever the load and user messages added since
            // OpenConnection.
            logger.LogInformation("Entered room {Id} \"{Name}\": {Floor} floor items, {Wall} wall items, {Avatars} avatars",
                CurrentRoomId, Data?.Name, _floor.Count, _wall.Count, _avatars.Count);
            Entered?.Invoke(this, EventArgs.Empty);
        });
        On("CloseConnection", _ =>
        {
            Reset(0, false);
            logger.LogInformation("Left the room");
            Left?.Invoke(this, EventArgs.Empty);
        });
        On("GetGuestRoomResult", p =>
        {
            var data = Parsers.ReadGuestRoomResult(p);
            // Info for any room other than the current one is ignored, so looking up another room
            // never overwrites Data.
            if (data.Id != CurrentRoomId) return;
            Data = data;
            DataUpdated?.Invoke(this, data);
        });
        // One group of four handlers is built per item type from the load, add, update and remove
        // message names, so floor and wall share the same code.
        foreach (var (type, load, add, update, remove) in new[] {
            (ItemType.Floor, "Objects", "ObjectAdd", "ObjectUpdate", "ObjectRemove"), (ItemType.Wall, "Items", "ItemAdd", "ItemUpdate", "ItemRemove") })
        {
            // Each closure captures its own table, so floor handlers never touch wall items and
            // the reverse.
            var items = type == ItemType.Floor ? _floor : _wall;
            On(load, p =>
            {
                var list = Parsers.ReadFurniList(type, p);
                // A load message replaces the whole table rather than merging into it.
                items.Clear();
                foreach (var f in list) items[f.Id] = f;
                FurniLoaded?.Invoke(this, list);
            });
            On(add, p =>
            {
                // Passing the body lets ReadFurni keep the item's raw bytes in Raw, which
                // ShowFurni replays later.
                var f = Parsers.ReadFurni(type, p, p.Body);
                // The owner name comes after the bytes captured in Raw, which is why ShowFurni
                // appends it again when it rebuilds the message.
                f.OwnerName = p.ReadString();
                items[f.Id] = f;
                FurniAdded?.Invoke(this, f);
            });
            On(update, p =>
            {
                var f = Parsers.ReadFurni(type, p, p.Body);
                // A known item is updated in place, so references callers hold stay current and
                // IsHidden and OwnerName survive, because neither is copied over.
                if (items.TryGetValue(f.Id, out var old))
                {
                    (old.Kind, old.Location, old.Direction, old.WallLocation, old.Data, old.OwnerId, old.Raw) = (f.Kind, f.Location, f.Direction, f.WallLocation, f.Data, f.OwnerId, f.Raw);
                    f = old;
                }
                else items[f.Id] = f;
                FurniUpdated?.Invoke(this, f);
            });
            On(remove, p =>
            {
                // Both item types carry the id as a string in remove messages; an unknown id
                // raises no event.
                if (items.TryRemove(long.Parse(p.ReadString()), out var f)) FurniRemoved?.Invoke(this, f);
            });
        }
        On("Users", p =>
        {
            var list = Parsers.ReadUsers(p);
            // Users only adds or overwrites by index and never clears, so avatars from earlier
            // Users messages remain.
            foreach (var a in list) _avatars[a.Index] = a;
            AvatarsAdded?.Invoke(this, list);
        });
        On("UserRemove", p =>
        {
            // The index arrives as a string; an unknown index raises no event.
            if (_avatars.TryRemove(int.Parse(p.ReadString()), out var a)) AvatarRemoved?.Invoke(this, a);
        });
        On("UserUpdate", p =>
        {
            // Updates for indexes not in the table are dropped without an event.
            foreach (var (index, location, direction) in Parsers.ReadUserUpdate(p))
                if (_avatars.TryGetValue(index, out var a))
                {
                    (a.Location, a.Direction) = (location, direction);
                    AvatarUpdated?.Invoke(this, a);
                }
        });
        // Talk, shout and whisper share one layout, the avatar index then the text, so one handler
        // shape serves all three.
        foreach (var (name, type) in new[] { ("Chat", ChatType.Talk), ("Shout", ChatType.Shout), ("Whisper", ChatType.Whisper) })
            On(name, p =>
            {
                int index = p.ReadInt();
                // The avatar is null when the index isn't in the table; the timestamp is the local
                // time the message arrived.
                Chat?.Invoke(this, new(type, index, GetAvatar(index), p.ReadString(), DateTime.Now));
            });
    }

    public bool IsEnteringRoom { get; private set; }
    public bool IsInRoom { get; private set; }
    public long CurrentRoomId { get; private set; }
    public IRoomData? Data { get; private set; }

    /// <summary>
    /// Each read returns a new snapshot list, so callers can enumerate it while handlers change the
    /// tables.
    /// </summary>
    public IReadOnlyCollection<Furni> FloorItems => _floor.Values.ToList();
    public IReadOnlyCollection<Furni> WallItems => _wall.Values.ToList();
    /// <summary>
    /// Two separate snapshots, floor items first.
    /// </summary>
    public IEnumerable<Furni> Furni => FloorItems.Concat(WallItems);
    public IReadOnlyCollection<Avatar> Avatars => _avatars.Values.ToList();

    public Furni? GetFurni(ItemType type, long id) => (type == ItemType.Floor ? _floor : _wall).GetValueOrDefault(id);
    public Avatar? GetAvatar(int index) => _avatars.GetValueOrDefault(index);
    /// <summary>
    /// A linear scan over the avatars; the account id is not the room index, and type narrows the
    /// match to users, pets or bots.
    /// </summary>
    public Avatar? GetAvatar(long id, AvatarType type = AvatarType.User) => _avatars.Values.FirstOrDefault(a => a.Id == id && a.Type == type);
    /// <summary>
    /// Case-insensitive; the first match wins.
    /// </summary>
    public Avatar? GetAvatar(string name) => _avatars.Values.FirstOrDefault(a => a.Name.Equals(name, StringComparison.OrdinalIgnoreCase));

    public void HideFurni(Furni furni)
    {
        // Injects an incoming remove so only this client drops the item; the entry stays in the
        // table, flagged hidden, so ShowFurni can restore it.
        if (furni.Type == ItemType.Floor) _interceptor.Send(Direction.In, "ObjectRemove", furni.Id.ToString(), false, 0, 0);
        else _interceptor.Send(Direction.In, "ItemRemove", furni.Id.ToString(), 0);
        SetHidden(furni, true);
    }

    public void ShowFurni(Furni furni)
    {
        // Rebuilds the add message from the stored Raw bytes plus the owner name, the same shape
        // the add handler parses.
        _interceptor.Send(Direction.In, furni.Type == ItemType.Floor ? "ObjectAdd" : "ItemAdd", [.. furni.Raw, furni.OwnerName]);
        SetHidden(furni, false);
    }

    public void HideAvatar(Avatar avatar)
    {
        // The avatar stays in _avatars; only the client is told to remove it.
        _interceptor.Send(Direction.In, "UserRemove", avatar.Index.ToString());
        avatar.IsHidden = true;
        AvatarUpdated?.Invoke(this, avatar);
    }

    public void ShowAvatar(Avatar avatar)
    {
        // Sends a one-entry Users message built from the stored fields and Tail bytes.
        _interceptor.Send(Direction.In, "Users", Parsers.UsersEntry(avatar));
        avatar.IsHidden = false;
        AvatarUpdated?.Invoke(this, avatar);
    }

    private void SetHidden(Furni furni, bool hidden)
    {
        furni.IsHidden = hidden;
        FurniUpdated?.Invoke(this, furni);
    }

    /// <summary>
    /// Wraps a packet handler as an incoming-message interceptor callback.
    /// </summary>
    private void On(string name, Action<Packet> handle) => _interceptor.Intercept(Direction.In, name, e => handle(e.Packet));

    private void Reset(long roomId, bool entering)
    {
        (CurrentRoomId, IsEnteringRoom, IsInRoom, Data) = (roomId, entering, false, null);
        _floor.Clear();
        _wall.Clear();
        _avatars.Clear();
    }

    public event EventHandler<long>? Entering;
    public event EventHandler? Entered;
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
