/*
 * Builds the chat log from room and trade events. Every handler computes a keep flag from the
 * current ChatLogConfig and passes it to Add, which formats the line and appends it on the UI
 * thread. The switches are read at each event, so turning a kind off stops new lines but keeps the
 * old ones. CopyCmd joins the selected lines in log order.
 */
using System.Collections.ObjectModel;

using Britetia.Configuration;
using Britetia.Core;
using Britetia.Core.Game;
using Britetia.Services.Abstractions;

using ReactiveUI;
using ReactiveUI.Primitives;

using Splat;

namespace Britetia.ViewModels;

/// <summary>One line of the chat log.</summary>
public sealed record ChatLine(DateTime Time, string Figure, string Name, string Text)
{
    /// <summary>
    /// This is the form the copy command writes, for example [14:05:09] Name: hi.
    /// </summary>
    public override string ToString() => $"[{Time:HH:mm:ss}] {Name}: {Text}";
}

/// <summary>The room's chat log, keeping each kind only while its Config.Chat.Log switch is on; copies the selected lines.</summary>
public sealed class ChatPageViewModel : ReactiveObject
{
    public ChatPageViewModel(IConfigProvider<AppConfig> config, IClipboardService clipboardService, IGameStateService gameStateService, IFigureConverterService figureConverterService, RoomManager roomManager, ProfileManager profileManager)
    {
        var uiContext = Locator.Current.GetService<IUiContext>()!;
        // This is a function rather than a cached value, so a replaced Chat or Log object is still
        // picked up.
        ChatLogConfig Log() => config.Value.Chat.Log;
        void Add(bool keep, Avatar? avatar, string text, DateTime? time = null)
        {
            if (!keep) return;
            // Lines with no avatar, such as a trade closing, get an empty figure and an empty
            // name.
            var line = new ChatLine(time ?? DateTime.Now, avatar is null ? "" : figureConverterService.ToModernFigure(avatar.Figure), avatar?.Name ?? "", text);
            uiContext.Invoke(() => Lines.Add(line));
        }

        // Chat with no avatar counts as wired. Pets have their own switch, and user whispers and
        // normal user chat each have one. Any other avatar type falls to the bots switch.
        roomManager.Chat += (_, m) => Add(m.Avatar?.Type switch
        {
            null => Log().Wired,
            AvatarType.Pet => Log().Pets,
            AvatarType.User => m.Type == ChatType.Whisper ? Log().Whispers : Log().Normal,
            _ => Log().Bots,
        }, m.Avatar, m.Text, m.Time);
        roomManager.AvatarsAdded += (_, avatars) =>
        {
            foreach (var avatar in avatars.Where(a => a.Type == AvatarType.User)) Add(Log().UserEntry, avatar, "entered the room");
        };
        roomManager.AvatarRemoved += (_, avatar) => Add(Log().UserEntry && avatar.Type == AvatarType.User, avatar, "left the room");
        var trade = gameStateService.Trade;
        trade.Opened += (_, _) => Add(Log().Trades, trade.Partner, "trade opened");
        trade.Closed += (_, _) => Add(Log().Trades, null, "trade closed");
        // Filtering Lines by Selected keeps log order rather than selection order. Because
        // Contains scans the whole selection, the cost grows with lines times selected.
        CopyCmd = ReactiveCommand.CreateFromTask(() => clipboardService.SetTextAsync(string.Join(Environment.NewLine, Lines.Where(Selected.Contains))));
    }

    public ObservableCollection<ChatLine> Lines { get; } = [];
    public ObservableCollection<ChatLine> Selected { get; } = [];
    public ReactiveCommand<RxVoid, RxVoid> CopyCmd { get; }
}
