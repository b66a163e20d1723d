using Britetia.Command;
using Britetia.Command.Modules;
using Britetia.Components;
using Britetia.Controllers;
using Britetia.Core.Game;
using Britetia.Core.GameData;
using Britetia.Services;
using Britetia.Services.Abstractions;
using Xunit;
using static Britetia.Tests.GameStateTests;

namespace Britetia.Tests;

public sealed class CommandTests
{
    private sealed class App : IApplicationManager
    {
        public int Fronts;
        public void Start() { }
        public void BringToFront() => Fronts++;
        public void Flash() { }
    }

    private static async Task<(Harness, App, IOperationManager, ClickThroughComponent)> StartAsync()
    {
        var h = await Harness.StartAsync();
        var (x, lf) = (h.Extension, h.LoggerFactory);
        var (profile, room, friends) = (new ProfileManager(x, lf), new RoomManager(x, lf), new FriendManager(x, lf));
        var env = new Fakes();
        var data = new GameDataManager(env, lf);
        await data.LoadAsync("");
        var xabbot = new XabbotComponent(lf, x, profile, room);
        var ops = new OperationManager(env, xabbot);
        var (app, ct) = (new App(), new ClickThroughComponent(x));
        CommandModule[] modules = [new AppCommands(app), new OperationCommands(ops), new EffectCommands(data), new FindFriendCommand(friends),
            new VisibilityCommands(room), new FurniCommands(env, ops, data, profile, room, new RoomFurniController(x, env, ops, profile, room)),
            new InfoCommands(), new ModerationCommands(room), new MoodCommands(room), new RoomCommands(room), new TurnCommand(profile, room),
            new UserProfileCommands(), new ClickThroughCommand(ct)];
        _ = new CommandManager(lf, x, modules, profile, room, xabbot);
        await Replay(h, [.. Lines("login.txt"), .. Lines("room.txt")]);
        return (h, app, ops, ct);
    }

    private static async Task<string> ReplyAsync(Harness h)
    {
        var whisper = (await h.NextSentAsync("Whisper")).Reader();
        Assert.Equal(0, whisper.ReadInt());
        return whisper.ReadString();
    }

    private static string Chat(string text) => $"{{out:Chat}}{{s:\"{text}\"}}{{i:0}}{{i:-1}}";

    [Fact]
    public async Task Commands_AreBlockedAndAnswered_PlainChatPasses()
    {
        var (h, _, _, _) = await StartAsync();
        await using var _h = h;
        Assert.StartsWith("forwarded", await h.SendAsync(Chat("hello")));
        Assert.StartsWith("blocked", await h.SendAsync("{out:Whisper}{s:\"Alice /nope\"}{i:0}"));
        Assert.Contains("Unknown command", await ReplyAsync(h));
        Assert.StartsWith("blocked", await h.SendAsync(Chat("/mute Alice soon")));
        Assert.Contains("Usage: /mute", await ReplyAsync(h));
        await h.SendAsync(Chat("/wave"));
        Assert.Equal("OK: /wave", await ReplyAsync(h));
    }

    [Theory]
    [InlineData("/fx 3", "AvatarEffectSelected", 3)]
    [InlineData("/find alice", "FollowFriend", 2)]
    [InlineData("/hide Rex", "UserRemove", -1)]
    [InlineData("/furni hide Chair", "ObjectRemove", -1)]
    [InlineData("/kick Alice", "KickUser", 2)]
    [InlineData("/dance 2", "Dance", 2)]
    [InlineData("/go 5", "GetGuestRoom", 5)]
    [InlineData("/turn e", "LookTo", 4)]
    [InlineData("/profile Alice", "GetExtendedProfileByName", -1)]
    [InlineData("/version", "Whisper", 0)]
    public async Task EachModule_SendsItsMessage(string command, string message, int first)
    {
        var (h, _, _, _) = await StartAsync();
        await using var _h = h;
        Assert.StartsWith("blocked", await h.SendAsync(Chat(command)));
        var sent = await h.NextSentAsync(message);
        if (first >= 0) Assert.Equal(first, sent.Reader().ReadInt());
    }

    [Fact]
    public async Task App_Cancel_AndClickThrough_ChangeTheirPart()
    {
        var (h, app, ops, ct) = await StartAsync();
        await using var _h = h;
        var run = ops.RunAsync("Waiting", t => Task.Delay(-1, t));
        await h.SendAsync(Chat("/cancel"));
        Assert.False(await run);
        await h.SendAsync(Chat("/app"));
        await h.SendAsync(Chat("/ct"));
        Assert.Equal((1, true), (app.Fronts, ct.IsActive));
    }
}
