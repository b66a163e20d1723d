namespace Britetia.Core;

public enum Gender { Unisex, Male, Female }
public enum AvatarType { User = 1, Pet = 2, PublicBot = 3, Bot = 4 }
public enum ItemType { Floor, Wall }
public enum ChatType { Talk, Shout, Whisper }

public readonly record struct Tile(int X, int Y, double Z = 0);

public class UserData
{
    public long Id { get; set; }
    public string Name { get; set; } = "";
    public string Figure { get; set; } = "";
    public Gender Gender { get; set; }
    public string Motto { get; set; } = "";
}

public sealed class Friend : UserData
{
    public bool IsOnline { get; set; }
    public bool IsInRoom { get; set; }
}

/// <summary>An avatar in the room: a user, pet or bot. Index is its room index.</summary>
public sealed class Avatar
{
    public int Index { get; set; }
    public long Id { get; set; }
    public AvatarType Type { get; set; }
    public string Name { get; set; } = "";
    public string Motto { get; set; } = "";
    public string Figure { get; set; } = "";
    public Gender Gender { get; set; }
    public Tile Location { get; set; }
    public Directions Direction { get; set; }
    public bool IsHidden { get; set; }
    internal byte[] Tail { get; set; } = [];
}

public sealed record ChatMessage(ChatType Type, int Index, Avatar? Avatar, string Text, DateTime Time);

/// <summary>A furni's state data: the legacy string, or the first string / the state where its format has one; a map format's map.</summary>
public sealed class ItemData
{
    public string Value { get; set; } = "";
    public IReadOnlyDictionary<string, string> Map { get; set; } = new Dictionary<string, string>();
}

/// <summary>A floor (Location, Direction) or wall (WallLocation) item in the room.</summary>
public sealed class Furni
{
    public long Id { get; set; }
    public ItemType Type { get; set; }
    public int Kind { get; set; }
    public long OwnerId { get; set; }
    public string OwnerName { get; set; } = "";
    public Tile Location { get; set; }
    public Directions Direction { get; set; }
    public string WallLocation { get; set; } = "";
    public ItemData Data { get; set; } = new();
    public bool IsHidden { get; set; }
    internal byte[] Raw { get; set; } = [];
}

public sealed class InventoryItem
{
    public long ItemId { get; set; }
    public long Id { get; set; }
    public ItemType Type { get; set; }
    public int Kind { get; set; }
    public ItemData Data { get; set; } = new();
}
