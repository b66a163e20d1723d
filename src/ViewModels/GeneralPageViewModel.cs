namespace Britetia.ViewModels;

public sealed class GeneralPageViewModel : ReactiveUI.ReactiveObject
{
    public GeneralPageViewModel(Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig> config, Britetia.Services.Abstractions.IAppPathProvider appPathProvider, HanumanInstitute.MvvmDialogs.IDialogService dialogService, Britetia.Extension.IExtension extension)
    {
    }
    public Britetia.Controllers.RoomAvatarsController? Avatars { get; init; }
    public Britetia.Components.ChatComponent? ChatComponent { get; init; }
    public Britetia.Components.FurniActionsComponent? Furni { get; init; }
    public Britetia.Components.AntiHandItemComponent? HandItem { get; init; }
    public Britetia.Components.AntiIdleComponent? AntiIdle { get; init; }
    public Britetia.Components.AntiTradeComponent? AntiTrade { get; init; }
    public Britetia.Components.AntiTurnComponent? AntiTurn { get; init; }
    public Britetia.Components.AntiTypingComponent? AntiTyping { get; init; }
    public Britetia.Components.AntiWalkComponent? AntiWalk { get; init; }
    public Britetia.Components.ClickThroughComponent? ClickThrough { get; init; }
    public Britetia.Components.ClickToController? ClickTo { get; init; }
    public Britetia.Components.RespectedComponent? Respected { get; init; }
    public Britetia.Components.RoomEntryComponent? RoomEntry { get; init; }
    public Britetia.Components.DoorbellComponent? Doorbell { get; init; }
    public Britetia.Components.FlattenRoomComponent? Flatten { get; init; }
    public Britetia.Components.AvatarOverlayComponent? Overlay { get; init; }
    public Britetia.Components.AntiHcGiftNotificationComponent? AntiHcNotification { get; init; }
    public Britetia.Components.LightingComponent? Lighting { get; init; }
}
