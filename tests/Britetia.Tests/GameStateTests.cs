using Britetia.Core;
using Britetia.Core.Game;
using Britetia.Messages;
using Xunit;

namespace Britetia.Tests;

public class GameStateTests
{
    internal static string[] Lines(string scenario) =>
        [.. File.ReadLines(Path.Combine(AppContext.BaseDirectory, "scenarios", scenario)).Where(l => l.Length > 0 && l[0] != '#')];

    static Packet Sent(GEarthStandIn.GamePacket g) => new(new Header(Direction.In, g.Header, g.Name), (IEnumerable<byte>)g.Body);

    internal static async Task Replay(Harness h, params string[] lines)
    {
        foreach (var line in lines) await h.SendAsync(line);
    }

    [Fact]
    public async Task Login_KeepsProfile_AndLoadsFriendsOnlyWithTheLastFragment()
    {
        await using var h = await Harness.StartAsync();
        var profile = new ProfileManager(h.Extension, h.LoggerFactory);
        var friends = new FriendManager(h.Extension, h.LoggerFactory);
        var lines = Lines("login.txt");
        await Replay(h, lines[..2]);
        Assert.Equal(("Tester", Gender.Male), (profile.UserData!.Name, profile.UserData.Gender));
        Assert.False(friends.IsLoaded);
        Assert.Empty(friends.Friends);
        await Replay(h, lines[2]);
        Assert.True(friends.IsLoaded);
        Assert.Equal(3, friends.Friends.Count);
        Assert.False(friends.GetFriend("carol")!.IsOnline);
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

        var pet = room.GetAvatar("rex")!;
        room.HideAvatar(pet);
        Assert.Equal("2", (await h.NextSentAsync("UserRemove")).Reader().ReadString());
        room.ShowAvatar(pet);
        var shown = Parsers.ReadUsers(Sent(await h.NextSentAsync("Users"))).Single();
        Assert.Equal(("Rex", AvatarType.Pet), (shown.Name, shown.Type));
        room.ShowFurni(room.GetFurni(ItemType.Floor, 103)!);
        var added = Sent(await h.NextSentAsync("ObjectAdd"));
        Assert.Equal("Happy birthday!", Parsers.ReadFurni(ItemType.Floor, added, added.Body).Data.Map["MESSAGE"]);
        Assert.Equal("Alice", added.ReadString());

        await Replay(h, "{in:UserUpdate}{i:1}{i:1}{i:9}{i:9}{s:\"0.0\"}{i:4}{i:4}{s:\"/\"}", "{in:ObjectRemove}{s:\"999\"}{b:false}{i:0}{i:0}", "{in:UserRemove}{s:\"77\"}");
        Assert.Equal(new Tile(9, 9), room.GetAvatar(1)!.Location);
        Assert.Equal((4, 4), (room.FloorItems.Count, room.Avatars.Count));
        await Replay(h, "{in:CloseConnection}");
        Assert.False(room.IsInRoom);
        Assert.True(room.Data is null && room.Furni.Count() == 0 && room.Avatars.Count == 0);
    }

    [Fact]
    public async Task Inventory_LoadAsync_CollectsAllFragments()
    {
        await using var h = await Harness.StartAsync();
        var room = new RoomManager(h.Extension, h.LoggerFactory);
        var profile = new ProfileManager(h.Extension, h.LoggerFactory);
        var inventory = new InventoryManager(h.Extension, room, new TradeManager(h.Extension, profile, room, h.LoggerFactory), h.LoggerFactory);
        var load = inventory.LoadAsync();
        await h.NextSentAsync("RequestFurniInventory");
        await Replay(h, Lines("inventory.txt"));
        var items = await load;
        Assert.Equal(5, items.Count);
        Assert.Contains("def456", items.Single(i => i.Kind == 2002).Data.Value);
        await Replay(h, "{in:FurniListRemove}{i:999}", "{in:FurniListRemove}{i:501}");
        Assert.Equal(4, inventory.Items.Count);
    }

    [Fact]
    public async Task Trade_OpensWithPartner_KeepsOffers_AndCloses()
    {
        await using var h = await Harness.StartAsync();
        var profile = new ProfileManager(h.Extension, h.LoggerFactory);
        var room = new RoomManager(h.Extension, h.LoggerFactory);
        var trade = new TradeManager(h.Extension, profile, room, h.LoggerFactory);
        await Replay(h, [.. Lines("login.txt"), .. Lines("room.txt")]);
        trade.OpenTrade(room.GetAvatar("Alice")!);
        Assert.Equal(1, (await h.NextSentAsync("OpenTrading")).Reader().ReadInt());
        var lines = Lines("trade.txt");
        await Replay(h, lines[..2]);
        Assert.Equal("Alice", trade.Partner!.Name);
        Assert.Equal((1001, 2003), (trade.OwnOffer.Single().Kind, trade.PartnerOffer.Single().Kind));
        trade.Offer(trade.OwnOffer);
        var offer = (await h.NextSentAsync("AddItemsToTrade")).Reader();
        Assert.Equal((1, 501), (offer.ReadInt(), offer.ReadInt()));
        await Replay(h, lines[2]);
        Assert.False(trade.IsTrading);
    }
}
