/*
 * Static decoders that read fields from a Packet in wire order, each read advancing its Position,
 * so every parser must consume exactly its structure's bytes or the next field misreads. Fields
 * that aren't needed are still read and dropped, or skipped by size. ReadFurni and ReadAvatar also
 * copy the bytes they consumed so the room manager can replay them when it shows hidden objects,
 * and UsersEntry rebuilds a user message from those bytes.
 */
using System.Globalization;

namespace Britetia.Core;

/// <summary>Reads the modern client's game state messages: one parse per message shape.</summary>
public static class Parsers
{
    /// <summary>
    /// Reads an int count, then that many items in order; a count of zero gives an empty list.
    /// </summary>
    public static List<T> List<T>(Packet p, Func<Packet, T> read) => [.. Enumerable.Range(0, p.ReadInt()).Select(_ => read(p))];

    /// <summary>
    /// Anything but M or F, in either case, maps to unisex.
    /// </summary>
    public static Gender ToGender(string s) => s.ToUpperInvariant() switch { "M" => Gender.Male, "F" => Gender.Female, _ => Gender.Unisex };
    /// <summary>
    /// Unparsable text becomes 0; the invariant culture makes "1.5" parse the same on every
    /// machine.
    /// </summary>
    static double ToDouble(string s) => double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0;
    /// <summary>
    /// The height arrives as text after the two coordinates.
    /// </summary>
    static Tile ReadTile(Packet p) => new(p.ReadInt(), p.ReadInt(), ToDouble(p.ReadString()));
    /// <summary>
    /// Each letter stands for one value: s a string, i a 4-byte int, u a 2-byte short, anything
    /// else one byte. For example, "iss" skips one int and two strings.
    /// </summary>
    static void Skip(Packet p, string fields)
    {
        foreach (var c in fields)
            if (c == 's') p.ReadString();
            else p.Position += c switch { 'i' => 4, 'u' => 2, _ => 1 };
    }

    static ItemData ReadItemData(Packet p)
    {
        // The low byte picks the data layout; bit 256 adds two trailing ints.
        int flags = p.ReadInt();
        var d = new ItemData();
        // A layout not listed here reads nothing more, leaving the data as constructed.
        switch (flags & 0xFF)
        {
            case 0: d.Value = p.ReadString(); break;
            case 1:
                // String pairs become Map, and its "state" entry, or empty, becomes Value.
                d.Map = List(p, x => (x.ReadString(), x.ReadString())).ToDictionary();
                d.Value = d.Map.GetValueOrDefault("state", "");
                break;
            case 2: d.Value = List(p, x => x.ReadString()).FirstOrDefault() ?? ""; break;
            case 3: d.Value = p.ReadString(); p.ReadInt(); break;
            // The ints are read as text, and only the first becomes Value.
            case 5: d.Value = List(p, x => x.ReadInt().ToString(CultureInfo.InvariantCulture)).FirstOrDefault() ?? ""; break;
            case 6:
                d.Value = p.ReadString();
                Skip(p, "ii");
                // n entries, each an int and a string list, all read and dropped.
                for (int n = p.ReadInt(); n > 0; n--) { p.ReadInt(); List(p, x => x.ReadString()); }
                break;
            case 7: d.Value = p.ReadString(); Skip(p, "ii"); break;
        }
        if ((flags & 256) != 0) Skip(p, "ii");
        return d;
    }

    public static UserData ReadUserObject(Packet p) =>
        new() { Id = p.ReadInt(), Name = p.ReadString(), Figure = p.ReadString(), Gender = ToGender(p.ReadString()), Motto = p.ReadString() };

    public static Friend ReadFriend(Packet p)
    {
        // Gender is an int here, 1 for female and anything else for male, unlike the string form
        // other messages use.
        var f = new Friend { Id = p.ReadInt(), Name = p.ReadString(), Gender = p.ReadInt() == 1 ? Gender.Female : Gender.Male, IsOnline = p.ReadBool(), IsInRoom = p.ReadBool(), Figure = p.ReadString() };
        p.ReadInt();
        f.Motto = p.ReadString();
        Skip(p, "ssbbbu");
        return f;
    }

    public static RoomData ReadGuestRoomResult(Packet p)
    {
        // The leading bool is dropped before the room fields.
        p.ReadBool();
        var d = new RoomData
        {
            Id = p.ReadInt(), Name = p.ReadString(), OwnerId = p.ReadInt(), OwnerName = p.ReadString(), Access = (RoomAccess)p.ReadInt(),
            UserCount = p.ReadInt(), MaxUsers = p.ReadInt(), Description = p.ReadString(), Trading = (TradePermissions)p.ReadInt(),
        };
        Skip(p, "ii");
        d.Category = p.ReadInt();
        List(p, x => x.ReadString());
        int flags = p.ReadInt();
        // Each flag bit says whether an optional block follows: bit 1 a string, bit 2 an int and
        // two strings, bit 4 two strings and an int.
        if ((flags & 1) != 0) p.ReadString();
        if ((flags & 2) != 0) Skip(p, "iss");
        if ((flags & 4) != 0) Skip(p, "ssi");
        Skip(p, "bbbb");
        d.Moderation = new((ModerationPermissions)p.ReadInt(), (ModerationPermissions)p.ReadInt(), (ModerationPermissions)p.ReadInt());
        p.ReadBool();
        // The last value is reversed: 0 gives Strict, 1 Normal and 2 Loose.
        d.ChatSettings = new((ChatFlow)p.ReadInt(), (ChatBubbleWidth)p.ReadInt(), (ChatScrollSpeed)p.ReadInt(), p.ReadInt(), (ChatFloodProtection)(2 - p.ReadInt()));
        return d;
    }

    static Furni ReadFloorItem(Packet p)
    {
        var f = new Furni { Type = ItemType.Floor, Id = p.ReadInt(), Kind = p.ReadInt() };
        // X and y come before the direction but the height comes after it, so the tile is built
        // once direction has been read.
        int x = p.ReadInt(), y = p.ReadInt();
        f.Direction = (Directions)p.ReadInt();
        f.Location = new(x, y, ToDouble(p.ReadString()));
        Skip(p, "si");
        f.Data = ReadItemData(p);
        Skip(p, "ii");
        f.OwnerId = p.ReadInt();
        // A negative kind carries one extra string at the end.
        if (f.Kind < 0) p.ReadString();
        return f;
    }

    static Furni ReadWallItem(Packet p)
    {
        // Wall ids arrive as a string, and wall data is a single string rather than the flagged
        // layout.
        var f = new Furni { Type = ItemType.Wall, Id = long.Parse(p.ReadString()), Kind = p.ReadInt(), WallLocation = p.ReadString(), Data = new() { Value = p.ReadString() } };
        Skip(p, "ii");
        f.OwnerId = p.ReadInt();
        return f;
    }

    public static Furni ReadFurni(ItemType type, Packet p, byte[] body)
    {
        // Raw is the slice of body between the positions before and after parsing, so body must
        // hold this packet's bytes.
        int start = p.Position;
        var f = type == ItemType.Floor ? ReadFloorItem(p) : ReadWallItem(p);
        f.Raw = body[start..p.Position];
        return f;
    }

    public static List<Furni> ReadFurniList(ItemType type, Packet p)
    {
        // Owner names come first as id and name pairs and are matched to items by OwnerId
        // afterwards; an unknown owner gets an empty name.
        var owners = List(p, x => ((long)x.ReadInt(), x.ReadString())).ToDictionary();
        // Body makes a new copy on every call, so it is taken once here and shared by all items.
        var body = p.Body;
        var list = List(p, x => ReadFurni(type, x, body));
        foreach (var f in list) f.OwnerName = owners.GetValueOrDefault(f.OwnerId, "");
        return list;
    }

    static Avatar ReadAvatar(Packet p, byte[] body)
    {
        var a = new Avatar
        {
            Id = p.ReadInt(), Name = p.ReadString(), Motto = p.ReadString(), Figure = p.ReadString(), Index = p.ReadInt(),
            Location = ReadTile(p), Direction = (Directions)p.ReadInt(), Type = (AvatarType)p.ReadInt(),
        };
        // Tail starts after the type field, so UsersEntry can write the common fields itself and
        // append this type-specific rest.
        int start = p.Position;
        switch (a.Type)
        {
            case AvatarType.User: a.Gender = ToGender(p.ReadString()); Skip(p, "iissib"); break;
            case AvatarType.Pet: Skip(p, "iisibbbbbbis"); break;
            // Bots end with a list of shorts.
            case AvatarType.Bot: a.Gender = ToGender(p.ReadString()); Skip(p, "is"); List(p, x => x.ReadShort()); break;
        }
        a.Tail = body[start..p.Position];
        return a;
    }

    public static List<Avatar> ReadUsers(Packet p)
    {
        var body = p.Body;
        return List(p, x => ReadAvatar(x, body));
    }

    /// <summary>
    /// A one-entry user message: a count of 1, then the fields in ReadAvatar's order with the
    /// height as invariant text. Direction and type are written by Packet as ints, and the Tail
    /// bytes follow one by one.
    /// </summary>
    public static object[] UsersEntry(Avatar a) =>
        [1, (int)a.Id, a.Name, a.Motto, a.Figure, a.Index, a.Location.X, a.Location.Y, a.Location.Z.ToString(CultureInfo.InvariantCulture), a.Direction, a.Type, .. a.Tail];

    public static List<(int Index, Tile Location, Directions Direction)> ReadUserUpdate(Packet p) => List(p, x =>
    {
        // Each entry is an index and a tile, a dropped int, the direction, then a status string
        // that is ignored.
        var (index, tile) = (x.ReadInt(), ReadTile(x));
        x.ReadInt();
        var dir = (Directions)x.ReadInt();
        x.ReadString();
        return (index, tile, dir);
    });

    public static InventoryItem ReadInventoryItem(Packet p)
    {
        // A type of "S" in either case means floor; anything else means wall.
        var i = new InventoryItem { ItemId = p.ReadInt(), Type = p.ReadString().ToUpperInvariant() == "S" ? ItemType.Floor : ItemType.Wall, Id = p.ReadInt(), Kind = p.ReadInt() };
        p.ReadInt();
        i.Data = ReadItemData(p);
        // Floor entries end with two more fields than wall entries.
        Skip(p, i.Type == ItemType.Floor ? "bbbbibisi" : "bbbbibi");
        return i;
    }

}
