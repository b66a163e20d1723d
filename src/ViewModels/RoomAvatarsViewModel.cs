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
public sealed class RoomAvatarViewModel(Avatar avatar, IFigureConverterService figureConverter) : ReactiveObject
{
    public Avatar Avatar { get; private set; } = avatar;
    public int Index => Avatar.Index;
    public long Id => Avatar.Id;
    public string Name => Avatar.Name;
    public string Motto => Avatar.Motto;
    public string Figure => figureConverter.ToModernFigure(Avatar.Figure);

    public void Update(Avatar updated)
    {
        Avatar = updated;
        this.RaisePropertyChanged(nameof(Motto));
        this.RaisePropertyChanged(nameof(Figure));
    }
}

/// <summary>The users in the room, with a command for each service: copy, profile, wardrobe, trade and moderation (J6).</summary>
public sealed class RoomAvatarsViewModel : ReactiveObject
{
    private RoomAvatarViewModel? _selectedAvatar;

    public RoomAvatarsViewModel(IExtension extension, IConfigProvider<AppConfig> config, IUiContext uiContext, IDialogService dialogService, IClipboardService clipboardService, ILauncherService launcherService, IOperationManager operationManager, IFigureConverterService figureConverterService, RoomModerationController roomModerationController, WardrobePageViewModel wardrobePageViewModel, ProfileManager profileManager, RoomManager roomManager, TradeManager tradeManager)
    {
        Operation = operationManager;
        roomManager.AvatarsAdded += (_, list) => uiContext.Invoke(() =>
        {
            foreach (var a in list.Where(a => a.Type == AvatarType.User))
                if (Find(a) is { } vm) vm.Update(a);
                else Avatars.Add(new(a, figureConverterService));
        });
        roomManager.AvatarUpdated += (_, a) => uiContext.Invoke(() => Find(a)?.Update(a));
        roomManager.AvatarRemoved += (_, a) => uiContext.Invoke(() => Avatars.Remove(Find(a)!));
        roomManager.Entering += (_, _) => uiContext.Invoke(Avatars.Clear);
        roomManager.Left += (_, _) => uiContext.Invoke(Avatars.Clear);

        IObservable<bool> When(Func<RoomAvatarViewModel?, bool> can) => this.WhenAnyValue(x => x.SelectedAvatar, can);
        bool Other(RoomAvatarViewModel? a) => a is not null && a.Id != profileManager.UserData?.Id;
        var any = When(a => a is not null);
        Task Copy(Func<RoomAvatarViewModel, string> text) => SelectedAvatar is { } a ? clipboardService.SetTextAsync(text(a)) : Task.CompletedTask;

        CopyNameCmd = ReactiveCommand.CreateFromTask(() => Copy(a => a.Name), any);
        CopyFigureCmd = ReactiveCommand.CreateFromTask(() => Copy(a => a.Avatar.Figure), any);
        OpenProfileCmd = ReactiveCommand.Create(() => launcherService.Launch(Hotel.ProfileUrl(extension.Host, SelectedAvatar!.Name)), any);
        AddToWardrobeCmd = ReactiveCommand.Create(() => wardrobePageViewModel.AddFigure(SelectedAvatar!.Avatar.Figure, SelectedAvatar.Avatar.Gender), any);
        TradeCmd = ReactiveCommand.Create(() => tradeManager.OpenTrade(SelectedAvatar!.Avatar), When(Other));
        MuteCmd = ReactiveCommand.CreateFromTask<int>(m => roomModerationController.Mute([SelectedAvatar!.Avatar], m),
            When(a => Other(a) && roomModerationController.CanMute));
        KickCmd = ReactiveCommand.CreateFromTask(() => roomModerationController.Kick([SelectedAvatar!.Avatar]),
            When(a => Other(a) && roomModerationController.CanKick));
        var canBan = When(a => Other(a) && roomModerationController.CanBan);
        BanCmd = ReactiveCommand.CreateFromTask<BanDuration>(async d =>
        {
            var a = SelectedAvatar!;
            if (await dialogService.ShowMessageBoxAsync(null!, $"Ban {a.Name} ({d})?", "Ban", MessageBoxButton.YesNo, MessageBoxImage.Warning) == true)
                await roomModerationController.Ban([a.Avatar], d);
        }, canBan);
        BounceCmd = ReactiveCommand.CreateFromTask(() => roomModerationController.Bounce([SelectedAvatar!.Avatar]), canBan);
        CancelCmd = ReactiveCommand.Create(() => operationManager.Cancel());
    }

    public ObservableCollection<RoomAvatarViewModel> Avatars { get; } = [];
    public IOperationManager Operation { get; }

    public RoomAvatarViewModel? SelectedAvatar
    {
        get => _selectedAvatar;
        set => this.RaiseAndSetIfChanged(ref _selectedAvatar, value);
    }

    public ReactiveCommand<RxVoid, RxVoid> CopyNameCmd { get; }
    public ReactiveCommand<RxVoid, RxVoid> CopyFigureCmd { get; }
    public ReactiveCommand<RxVoid, RxVoid> OpenProfileCmd { get; }
    public ReactiveCommand<RxVoid, RxVoid> AddToWardrobeCmd { get; }
    public ReactiveCommand<RxVoid, RxVoid> TradeCmd { get; }
    public ReactiveCommand<int, RxVoid> MuteCmd { get; }
    public ReactiveCommand<RxVoid, bool> KickCmd { get; }
    public ReactiveCommand<BanDuration, RxVoid> BanCmd { get; }
    public ReactiveCommand<RxVoid, bool> BounceCmd { get; }
    public ReactiveCommand<RxVoid, bool> CancelCmd { get; }

    private RoomAvatarViewModel? Find(Avatar a) => Avatars.FirstOrDefault(x => x.Index == a.Index);
}
