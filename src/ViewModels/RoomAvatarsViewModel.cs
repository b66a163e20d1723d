/*
 * Keeps Avatars as the users present in the room, matched by room index and updated from room
 * events on the UI thread, and binds actions to SelectedAvatar. Each command's can-execute
 * combines the selection with Rights, so moderation commands re-check permission when rights
 * change even if the selection stays the same. Actions on another user exclude the signed-in user.
 * CancelCmd stops the running operation.
 */
using System.Collections.ObjectModel;

using Britetia.Configuration;
using Britetia.Controllers;
using Britetia.Core;
using Britetia.Core.Game;
using Britetia.Extension;
using Britetia.Services.Abstractions;

using HanumanInstitute.MvvmDialogs;
using HanumanInstitute.MvvmDialogs.FrameworkDialogs;

using ReactiveUI;
using ReactiveUI.Primitives;

namespace Britetia.ViewModels;

/// <summary>An avatar in the room, as the avatar list and the user popup show it.</summary>
public sealed class RoomAvatarViewModel(Avatar avatar, IFigureConverterService figureConverter)
{
    public Avatar Avatar => avatar;
    public int Index => avatar.Index;
    public long Id => avatar.Id;
    public string Name => avatar.Name;
    public string Motto => avatar.Motto;
    /// <summary>
    /// The figure is converted every time it is read.
    /// </summary>
    public string Figure => figureConverter.ToModernFigure(avatar.Figure);
}

/// <summary>The users in the room, with a command for each service: copy, profile, wardrobe, trade and moderation.</summary>
public sealed class RoomAvatarsViewModel : ReactiveObject
{
    private RoomAvatarViewModel? _selectedAvatar;

    public RoomAvatarsViewModel(IExtension extension, IConfigProvider<AppConfig> config, IUiContext uiContext, IDialogService dialogService, IClipboardService clipboardService, ILauncherService launcherService, IOperationManager operationManager, IFigureConverterService figureConverterService, RoomModerationController roomModerationController, WardrobePageViewModel wardrobePageViewModel, ProfileManager profileManager, RoomManager roomManager, TradeManager tradeManager)
    {
        // Avatars are matched by room index here, not by id.
        RoomAvatarViewModel? Find(Avatar a) => Avatars.FirstOrDefault(x => x.Index == a.Index);
        roomManager.AvatarsAdded += (_, list) => uiContext.Invoke(() =>
        {
            // Only users are listed, and an index already present is skipped, so a repeated add
            // does not duplicate.
            foreach (var a in list.Where(a => a.Type == AvatarType.User && Find(a) is null)) Avatars.Add(new(a, figureConverterService));
        });
        // When no row matches, Remove receives null and nothing changes.
        roomManager.AvatarRemoved += (_, a) => uiContext.Invoke(() => Avatars.Remove(Find(a)!));
        // Clearing on both entering and leaving keeps the previous room's avatars out of the list.
        roomManager.Entering += (_, _) => uiContext.Invoke(Avatars.Clear);
        roomManager.Left += (_, _) => uiContext.Invoke(Avatars.Clear);

        roomModerationController.RightsChanged += (_, _) => uiContext.Invoke(() => Rights++);
        // Re-evaluates whenever SelectedAvatar or Rights changes; the controller's permission
        // flags are read then, not observed.
        IObservable<bool> When(Func<RoomAvatarViewModel?, bool> can) => this.WhenAnyValue(x => x.SelectedAvatar, x => x.Rights, (a, _) => can(a));
        // False when nothing is selected or the selection is the user's own avatar. While user
        // data is unknown, every avatar counts as another user.
        bool Other(RoomAvatarViewModel? a) => a is not null && a.Id != profileManager.UserData?.Id;
        var any = When(a => a is not null);
        var canBan = When(a => Other(a) && roomModerationController.CanBan);
        // Every command that calls this has a condition requiring a selection, so the
        // null-forgiving operator is backed by can-execute.
        Avatar Selected() => SelectedAvatar!.Avatar;

        CopyNameCmd = ReactiveCommand.CreateFromTask(() => clipboardService.SetTextAsync(Selected().Name), any);
        CopyFigureCmd = ReactiveCommand.CreateFromTask(() => clipboardService.SetTextAsync(Selected().Figure), any);
        OpenProfileCmd = ReactiveCommand.Create(() => launcherService.Launch(
            $"https://www.{extension.Host[(extension.Host.IndexOf('.') + 1)..]}/profile/{Uri.EscapeDataString(Selected().Name)}"), any);
        AddToWardrobeCmd = ReactiveCommand.Create(() => wardrobePageViewModel.AddFigure(Selected().Figure, Selected().Gender), any);
        TradeCmd = ReactiveCommand.Create(() => tradeManager.OpenTrade(Selected()), When(Other));
        // The duration arrives from the view as a string, and int.Parse throws on anything that is
        // not a number.
        MuteCmd = ReactiveCommand.CreateFromTask<string>(m => roomModerationController.Mute([Selected()], int.Parse(m)),
            When(a => Other(a) && roomModerationController.CanMute));
        KickCmd = ReactiveCommand.CreateFromTask(() => roomModerationController.Kick([Selected()]),
            When(a => Other(a) && roomModerationController.CanKick));
        BanCmd = ReactiveCommand.CreateFromTask<BanDuration>(async d =>
        {
            var a = Selected();
            // Asks for confirmation, showing the duration; only a yes answer bans.
            if (await dialogService.ShowMessageBoxAsync(dialogService.DialogManager.GetMainWindow()?.ViewModel ?? this, $"Ban {a.Name} ({d})?", "Ban", MessageBoxButton.YesNo, MessageBoxImage.Warning) == true)
                await roomModerationController.Ban([a], d);
        }, canBan);
        // Bouncing is gated on the ban permission.
        BounceCmd = ReactiveCommand.CreateFromTask(() => roomModerationController.Bounce([Selected()]), canBan);
        // Always enabled; it returns whether an operation was running to cancel.
        CancelCmd = ReactiveCommand.Create(() => operationManager.Cancel());
    }

    public ObservableCollection<RoomAvatarViewModel> Avatars { get; } = [];

    public RoomAvatarViewModel? SelectedAvatar
    {
        get => _selectedAvatar;
        set => this.RaiseAndSetIfChanged(ref _selectedAvatar, value);
    }

    /// <summary>Counts rights changes, so the commands re-check.</summary>
    public int Rights { get; private set => this.RaiseAndSetIfChanged(ref field, value); }

    public ReactiveCommand<RxVoid, RxVoid> CopyNameCmd { get; }
    public ReactiveCommand<RxVoid, RxVoid> CopyFigureCmd { get; }
    public ReactiveCommand<RxVoid, RxVoid> OpenProfileCmd { get; }
    public ReactiveCommand<RxVoid, RxVoid> AddToWardrobeCmd { get; }
    public ReactiveCommand<RxVoid, RxVoid> TradeCmd { get; }
    public ReactiveCommand<string, RxVoid> MuteCmd { get; }
    public ReactiveCommand<RxVoid, bool> KickCmd { get; }
    public ReactiveCommand<BanDuration, RxVoid> BanCmd { get; }
    public ReactiveCommand<RxVoid, bool> BounceCmd { get; }
    public ReactiveCommand<RxVoid, bool> CancelCmd { get; }
}
