/*
 * Room settings as read from the room info message. The enums are ordered to match the int codes
 * on the wire, the interface is the read-only view callers get, and RoomData is the mutable class
 * the parser fills.
 */
namespace Britetia.Core;

/// <summary>
/// Members take the values 0, 1, 2 and so on in order, which the parser's int casts rely on.
/// </summary>
public enum RoomAccess { Open, Doorbell, Password, Invisible }
public enum TradePermissions { NotAllowed, RightsHolders, Allowed }
public enum ModerationPermissions { None, RightsHolders, AllUsers }
public enum ChatFlow { FreeFlow, LineByLine }
public enum ChatBubbleWidth { Wide, Normal, Thin }
public enum ChatScrollSpeed { Fast, Normal, Slow }
public enum ChatFloodProtection { Loose, Normal, Strict }

/// <summary>
/// Read-only view of a room's info, as RoomManager.Data exposes it.
/// </summary>
public interface IRoomData
{
    long Id { get; }
    string Name { get; }
    long OwnerId { get; }
    string OwnerName { get; }
    string Description { get; }
    int Category { get; }
    RoomAccess Access { get; }
    int UserCount { get; }
    int MaxUsers { get; }
    TradePermissions Trading { get; }
    ModerationSettings Moderation { get; }
    ChatSettings ChatSettings { get; }
}

public sealed record ModerationSettings(ModerationPermissions WhoCanMute, ModerationPermissions WhoCanKick, ModerationPermissions WhoCanBan);

/// <summary>
/// TalkHearingDistance is a plain int, and the other settings are enums.
/// </summary>
public sealed record ChatSettings(ChatFlow Flow, ChatBubbleWidth BubbleWidth, ChatScrollSpeed ScrollSpeed, int TalkHearingDistance, ChatFloodProtection FloodProtection);

public sealed class RoomData : IRoomData
{
    public long Id { get; set; }
    public string Name { get; set; } = "";
    public long OwnerId { get; set; }
    public string OwnerName { get; set; } = "";
    public string Description { get; set; } = "";
    public int Category { get; set; }
    public RoomAccess Access { get; set; }
    public int UserCount { get; set; }
    public int MaxUsers { get; set; }
    public TradePermissions Trading { get; set; }
    public ModerationSettings Moderation { get; set; } = new(default, default, default);
    /// <summary>
    /// Hearing distance starts at 14 until the parser replaces the whole record.
    /// </summary>
    public ChatSettings ChatSettings { get; set; } = new(default, default, default, 14, default);
}
