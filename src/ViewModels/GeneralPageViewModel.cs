/*
 * Backs the General page. Options is the live ComponentsConfig of the loaded AppConfig, so the
 * page's switches write straight into the settings the provider saves on stop. The component and
 * controller properties are supplied by whoever creates this view model, through object
 * initializers, and any left unset stays null.
 */
using Britetia.Components;
using Britetia.Controllers;
using HanumanInstitute.MvvmDialogs;
using ReactiveUI;

namespace Britetia.ViewModels;

/// <summary>The General page: a switch for each feature component, and the ClickTo and RoomAvatars options.</summary>
public sealed class GeneralPageViewModel : ReactiveObject
{
    /// <summary>
    /// This holds the object itself rather than a copy, so edits through Options change
    /// config.Value.Components directly.
    /// </summary>
    public GeneralPageViewModel(IConfigProvider<AppConfig> config, IAppPathProvider appPathProvider, IDialogService dialogService, IExtension extension) => Options = config.Value.Components;

    public ComponentsConfig Options { get; }
    /// <summary>
    /// Lists every ClickToAction value in declaration order, for a picker.
    /// </summary>
    public ClickToAction[] ClickToActions { get; } = Enum.GetValues<ClickToAction>();
    public RoomAvatarsController? Avatars { get; init; }
    public ChatComponent? ChatComponent { get; init; }
    public FurniActionsComponent? Furni { get; init; }
    public AntiHandItemComponent? HandItem { get; init; }
    public AntiIdleComponent? AntiIdle { get; init; }
    public AntiTradeComponent? AntiTrade { get; init; }
    public AntiTurnComponent? AntiTurn { get; init; }
    public AntiTypingComponent? AntiTyping { get; init; }
    public AntiWalkComponent? AntiWalk { get; init; }
    public ClickThroughComponent? ClickThrough { get; init; }
    public ClickToController? ClickTo { get; init; }
    public RespectedComponent? Respected { get; init; }
    public RoomEntryComponent? RoomEntry { get; init; }
    public DoorbellComponent? Doorbell { get; init; }
    public FlattenRoomComponent? Flatten { get; init; }
    public AvatarOverlayComponent? Overlay { get; init; }
    public AntiHcGiftNotificationComponent? AntiHcNotification { get; init; }
    public LightingComponent? Lighting { get; init; }
}
