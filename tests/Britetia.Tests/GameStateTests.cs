/*
 * Replays recorded scenario packets into the profile, friend, room and trade managers and checks
 * the state they keep. The tests also check the packets the managers send when they show hidden
 * avatars or furni, or open a trade. The static helpers here are shared by the other test classes:
 * Lines reads a scenario file and Replay sends its lines one at a time.
 */
using Britetia.Core;
using Britetia.Core.Game;
using Britetia.Messages;
using Xunit;

namespace Britetia.Tests;

public class GameStateTests
{
    /// <summary>
    /// Only lines starting with '{' are kept, so other lines in a scenario file are never sent.
    /// </summary>
    internal static string[] Lines(string scenario) =>
        [.. File.ReadLines(Path.Combine(AppContext.BaseDirectory, "scenarios", scenario)).Where(l => l.StartsWith('{'))];

    /// <summary>
    /// Wraps a packet the host received as an in-bound Packet, so that Parsers can read what the
    /// extension sent toward the client.
    /// </summary>
    static Packet Sent(GEarthStandIn.GamePacket g) => new(new Header(Direction.In, g.Header, g.Name), (IEnumerable<byte>)g.Body);

    internal static async Task Replay(Harness h, params string[] lines)
    {
        // Each line is awaited in turn, so every handler has finished before the next line is
        // sent.
        foreach (var line in lines) await h.SendAsync(line);
    }

    [Fact]
    public async Task ProfileAndFriends_FriendsLoadOnlyWithTheLastFragment_AndUpdate()
    {
        await using var h = await Harness.StartAsync();
        var (profile, friends) = (new ProfileManager(h.Extension, h.LoggerFactory), new FriendManager(h.Extension, h.LoggerFactory));
        var lines = Lines("login.txt");
        // Only the first two login lines are sent; friends must stay unloaded until the third
        // line.
        await Replay(h, lines[..2]);
        await Replay(h, "{in:FigureUpdate}{s:\"hd-600-1\"}{s:\"F\"}");
        Assert.Equal(("Tester", "hd-600-1", Gender.Female), (profile.UserData!.Name, profile.UserData.Figure, profile.UserData.Gender));
        Assert.False(friends.IsLoaded);
        Assert.Empty(friends.Friends);
        await Replay(h, lines[2]);
        Assert.True(friends.IsLoaded);
        Assert.Equal(3, friends.Friends.Count);
        Assert.False(friends.GetFriend("carol")!.IsOnline);
        // Two updates, -1 for id 2 and 0 for id 4 (Carol, online), must leave friend 2 gone and
        // friend 4 online.
        await Replay(h, "{in:FriendListUpdate}{i:0}{i:2}{i:-1}{i:2}{i:0}{i:4}{s:\"Carol\"}{i:1}{b:true}{b:false}{s:\"\"}{i:0}{s:\"\"}{s:\"\"}{s:\"\"}{b:false}{b:false}{b:false}{u:0}");
        Assert.Null(friends.GetFriend(2));
        Assert.True(friends.GetFriend(4)!.IsOnline);
    }

    [Fact]
    public async Task Room_KeepsDataFurniAvatarsChat_HidesShows_AndClearsOnLeave()
    {
        await using var h = await Harness.StartAsync();
        var room = new RoomManager(h.Extension, h.LoggerFactory);
        var chat = new List<ChatMessage>();
        room.Chat += (_, m) => chat.Add(m);
        await Replay(h, Lines("room.txt"));
        var d = room.Data!;
        Assert.Equal(("Test Room", TradePermissions.Allowed, 25), (d.Name, d.Trading, d.MaxUsers));
        Assert.Equal(new ChatSettings(ChatFlow.FreeFlow, ChatBubbleWidth.Normal, ChatScrollSpeed.Normal, 14, ChatFloodProtection.Normal), d.ChatSettings);
        Assert.Contains("abc123", room.GetFurni(ItemType.Wall, 202)!.Data.Value);
        Assert.Equal([AvatarType.User, AvatarType.User, AvatarType.Pet, AvatarType.Bot], room.Avatars.OrderBy(a => a.Index).Select(a => a.Type));
        Assert.Equal([ChatType.Talk, ChatType.Shout, ChatType.Whisper], chat.Select(c => c.Type));

        // Lookups by name ignore case here: "rex" finds Rex, just as "carol" found Carol above.
        room.ShowAvatar(room.GetAvatar("rex")!);
        var shown = Parsers.ReadUsers(Sent(await h.NextSentAsync("Users"))).Single();
        Assert.Equal(("Rex", AvatarType.Pet), (shown.Name, shown.Type));
        room.ShowFurni(room.GetFurni(ItemType.Floor, 103)!);
        var added = Sent(await h.NextSentAsync("ObjectAdd"));
        // ReadFurni leaves the packet's position on the owner name, so the next string read is
        // "Alice".
        Assert.Equal("Happy birthday!", Parsers.ReadFurni(ItemType.Floor, added, added.Body).Data.Map["MESSAGE"]);
        Assert.Equal("Alice", added.ReadString());

        // Removals for ids 999 and 99, which the room does not hold, leave both counts at 4.
        await Replay(h, "{in:ObjectRemove}{s:\"999\"}{b:false}{i:0}{i:0}", "{in:UserRemove}{s:\"99\"}");
        Assert.Equal((4, 4), (room.FloorItems.Count, room.Avatars.Count));
        await Replay(h, "{in:UserUpdate}{i:1}{i:1}{i:9}{i:9}{s:\"0.0\"}{i:4}{i:4}{s:\"/\"}");
        Assert.Equal(new Tile(9, 9), room.GetAvatar(1)!.Location);
        // CloseConnection clears room data, furni and avatars together.
        await Replay(h, "{in:CloseConnection}");
        Assert.False(room.IsInRoom);
        Assert.True(room.Data is null && room.Furni.Count() == 0 && room.Avatars.Count == 0);
    }

    [Fact]
    public async Task Trade_OpensWithPartner_AndCloses()
    {
        await using var h = await Harness.StartAsync();
        var profile = new ProfileManager(h.Extension, h.LoggerFactory);
        var room = new RoomManager(h.Extension, h.LoggerFactory);
        var trade = new TradeManager(h.Extension, profile, room, h.LoggerFactory);
        await Replay(h, [.. Lines("login.txt"), .. Lines("room.txt")]);
        trade.OpenTrade(room.GetAvatar("Alice")!);
        // OpenTrading carries Alice's avatar index, 1.
        Assert.Equal(1, (await h.NextSentAsync("OpenTrading")).Reader().ReadInt());
        var lines = Lines("trade.txt");
        await Replay(h, lines[0]);
        Assert.Equal("Alice", trade.Partner!.Name);
        await Replay(h, lines[1]);
        Assert.False(trade.IsTrading);
    }
}
