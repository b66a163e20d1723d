/*
 * Runs each family of components against the components.txt scenario three times: switched off,
 * switched on, then off again. The scenario is replayed after login.txt and room.txt, so the room
 * and profile managers already hold state when the components see its lines. For each line the
 * host's verdict must read "forwarded" unless the family is on and the line's 0-based index is
 * listed, in which case it must start with the family's outcome. Packets named in the fourth
 * column must be absent on the first pass and must each arrive during the switched-on pass.
 */
using Britetia.Components;
using Britetia.Configuration;
using Britetia.Controllers;
using Britetia.Core.Game;
using Britetia.Core.GameData;
using Britetia.Services;
using Xunit;
using static Britetia.Tests.GameStateTests;

namespace Britetia.Tests;

public class ComponentTests
{
    // Per family: switches, the components.txt lines (0-based) they block/change, names they send, text the changed lines hold
    [Theory]
    [InlineData("AntiHc AntiTurn AntiTyping AntiWalk Chat Furni", "5 9 10 11 12 13 14", "blocked", "", "")]
    [InlineData("Avatars Flatten Lighting RoomEntry", "0 7 8 16", "forwarded changed", "", "{i:1}{i:5}{s:\"Dave\" xx000x0000 \"1,1,1,#FF0000")]
    [InlineData("Overlay Doorbell HandItem Respected AntiTrade ClickTo ClickThrough", "", "", "UserRemove LetUserIn DropCarryItem Whisper CloseTrading KickUser YouArePlayingGame", "")]
    public async Task SwitchedOnChangesItsLines_OffPassesThrough(string switches, string lines, string outcome, string sent, string contains)
    {
        await using var h = await Harness.StartAsync();
        var (x, log, config) = (h.Extension, h.LoggerFactory, new Fakes());
        // Seeds room-passwords.json in this Fakes instance's own temporary AppDataPath before any
        // component is built.
        File.WriteAllText(Path.Combine(config.AppDataPath, "room-passwords.json"), "{\"12345\":\"secret\"}");
        // Setting ClickToAction to Kick is why the third family expects a KickUser packet among
        // its sent names.
        config.Value.Components.ClickToAction = ClickToAction.Kick;
        var (profile, friends, room) = (new ProfileManager(x, log), new FriendManager(x, log), new RoomManager(x, log));
        var xabbot = new XabbotComponent(log, x, profile, room);
        var data = new GameDataManager(config, log);
        await data.LoadAsync("");
        var moderation = new RoomModerationController(x, config, new OperationManager(config, xabbot), profile, room);
        var all = new Dictionary<string, Component>
        {
            ["AntiHc"] = new AntiHcGiftNotificationComponent(x), ["AntiTurn"] = new AntiTurnComponent(x, config),
            ["AntiTyping"] = new AntiTypingComponent(x, config), ["AntiWalk"] = new AntiWalkComponent(x, config),
            ["Chat"] = new ChatComponent(x, config, data, room), ["Furni"] = new FurniActionsComponent(x, log, null!, data, new RoomRightsController(x, log, room), room, xabbot),
            ["Avatars"] = new RoomAvatarsController(x, room), ["Flatten"] = new FlattenRoomComponent(x, room),
            ["Lighting"] = new LightingComponent(x, data, room), ["RoomEntry"] = new RoomEntryComponent(x, log, config, config, null!),
            ["Overlay"] = new AvatarOverlayComponent(x, profile, room), ["Doorbell"] = new DoorbellComponent(x, config, xabbot, friends),
            ["HandItem"] = new AntiHandItemComponent(x, profile, room), ["Respected"] = new RespectedComponent(x, room),
            ["AntiTrade"] = new AntiTradeComponent(x, config, profile, room, new TradeManager(x, profile, room, log)),
            ["ClickTo"] = new ClickToController(x, config, xabbot, moderation, profile, friends, room), ["ClickThrough"] = new ClickThroughComponent(x),
        };
        // Login and room are replayed only after every component exists, so each one has seen the
        // same game state before the scenario starts.
        await Replay(h, [.. Lines("login.txt"), .. Lines("room.txt")]);
        var scenario = Lines("components.txt");
        var names = sent.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var changed = lines.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
        for (int pass = 0; pass < 3; pass++)
        {
            // Pass 1 is the only switched-on pass; pass 2 turns the family off again, which checks
            // that switching off restores plain forwarding.
            bool on = pass == 1;
            // Each switch name must be a key of the dictionary, or the indexer throws.
            foreach (var s in switches.Split(' ')) all[s].IsActive = on;
            var output = "";
            for (int i = 0; i < scenario.Length; i++)
            {
                var line = await h.SendAsync(scenario[i]);
                // With outcome "forwarded changed", a listed line must start "forwarded changed
                // {", while every other line must start "forwarded {".
                Assert.StartsWith((on && changed.Contains(i) ? outcome : "forwarded") + " {", line);
                output += line + "\n";
            }
            // h.Host.Sent holds every packet the host has received so far, so this proves the
            // family sent none of its names before it was switched on.
            if (pass == 0) Assert.DoesNotContain(h.Host.Sent, p => names.Contains(p.Name));
            if (!on) continue;
            foreach (var c in contains.Split(' ', StringSplitOptions.RemoveEmptyEntries)) Assert.Contains(c, output);
            // Each expected packet is awaited in turn, with the harness's five-second limit on
            // each wait.
            foreach (var name in names) await h.NextSentAsync(name);
        }
    }
}
