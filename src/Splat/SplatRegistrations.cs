using System;
using System.Collections.Generic;
using System.Threading;

using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

using HanumanInstitute.MvvmDialogs;

using Britetia.Configuration;
using Britetia.Controllers;
using Britetia.Command;
using Britetia.Command.Modules;
using Britetia.Components;
using Britetia.Core;
using Britetia.Core.Game;
using Britetia.Core.GameData;
using Britetia.Extension;
using Britetia.GEarth;
using Britetia.Interceptor;
using Britetia.Messages;
using Britetia.Avalonia.Services;
using Britetia.Avalonia.Views;
using Britetia.Services;
using Britetia.Services.Abstractions;
using Britetia.ViewModels;

namespace Splat;

/// <summary>
/// Registers the application's object graph with the Splat locator. Each type gets a single shared
/// instance that is created on first use. Registrations always go into Locator.CurrentMutable.
/// </summary>
static class SplatRegistrations
{
    public static void Register<TInterface, TConcrete>() { }

    public static void Register<TInterface, TConcrete>(string contract) { }

    public static void RegisterLazySingleton<TInterface, TConcrete>() { }

    public static void RegisterLazySingleton<TInterface, TConcrete>(LazyThreadSafetyMode mode) { }

    public static void RegisterLazySingleton<TInterface, TConcrete>(string contract) { }

    public static void RegisterLazySingleton<TInterface, TConcrete>(string contract, LazyThreadSafetyMode mode) { }

    public static void Register<T>() { }
    public static void Register<T>(string contract) { }

    public static void RegisterLazySingleton<T>() { }
    public static void RegisterLazySingleton<T>(string contract) { }

    /// <summary>
    /// Stores the given instance as-is, so every resolve returns that same object. Registering
    /// again for the same type adds a newer entry. GetService then returns the newer entry, while
    /// anything already holding the old instance keeps it.
    /// </summary>
    public static void RegisterConstant<T>(T instance) where T : class =>
        Locator.CurrentMutable.RegisterConstant<T>(instance);

    /// <summary>
    /// Only callers that pass the same contract string to GetService see this instance. The
    /// contract-less registration of the same type stays separate.
    /// </summary>
    public static void RegisterConstant<T>(T instance, string contract) where T : class =>
        Locator.CurrentMutable.RegisterConstant<T>(instance, contract);

    /// <summary>
    /// Resolves dependencies from the current locator. That is the same locator the registrations
    /// are written into.
    /// </summary>
    public static void SetupIOC() => SetupIOCInternal(Locator.GetLocator());
    /// <summary>
    /// The resolver argument is used only to look up constructor arguments. Registrations still go
    /// into Locator.CurrentMutable. If the two differ, the factories read from one and the
    /// registrations land in the other.
    /// </summary>
    public static void SetupIOC(IDependencyResolver resolver) => SetupIOCInternal(resolver);

    /// <summary>
    /// Every block below follows one pattern. It creates a Lazy whose factory builds the instance,
    /// then registers the Lazy itself and its Value. Constructor arguments are looked up inside the
    /// factory, so a dependency only has to be registered by the time the first Value is read, not
    /// when this method runs. That is why block order does not matter here: InventoryManager names
    /// RoomManager and TradeManager before either is registered. The `as` casts turn a missing
    /// registration or a wrong type into null. They never throw, so the constructor receives null.
    /// Calling this method twice creates a second set of Lazies. Later resolves then return new
    /// instances, while objects built earlier keep references to the first set.
    /// </summary>
    private static void SetupIOCInternal(IDependencyResolver resolver)
    {
        // Britetia.GEarth.GEarthExtension
        {
            // The braces give each block its own `lazy` local. The closures capture the variable,
            // not its value. If one variable were reassigned across blocks, every registration
            // would end up returning the last Lazy. The default Lazy constructor uses
            // ExecutionAndPublication, so the factory runs at most once even under concurrent
            // resolves. If the factory throws, that exception is cached and rethrown on every
            // later access. If a factory reaches back to its own Value through a dependency cycle,
            // Lazy throws InvalidOperationException. This type is registered only under its
            // concrete class. Consumers below that ask for IExtension, IInterceptor or
            // IRemoteExtension get whatever the locator holds for those types.
            var lazy = new Lazy<Britetia.GEarth.GEarthExtension>(() => new Britetia.GEarth.GEarthExtension(resolver.GetService<Britetia.GEarth.GEarthOptions>() as Britetia.GEarth.GEarthOptions, resolver.GetService<Britetia.Messages.IMessageManager>() as Britetia.Messages.IMessageManager, resolver.GetService<Microsoft.Extensions.Logging.ILoggerFactory>() as Microsoft.Extensions.Logging.ILoggerFactory));
            // Registering the Lazy lets a consumer take the dependency without forcing
            // construction. Calling Value later yields the same object as resolving the type
            // directly.
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.GEarth.GEarthExtension>));
            // Each resolve of the type reads the same Value, so all consumers share one instance.
            // The first resolve runs the factory.
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.GEarth.GEarthExtension));
        }

        // Britetia.Avalonia.Services.AvaloniaHostApplicationLifetime
        {
            // Exposes Avalonia's IApplicationLifetime through the hosting IHostApplicationLifetime
            // interface. It is registered only under that interface, so resolving the concrete
            // AvaloniaHostApplicationLifetime type finds nothing here. AppConfigProvider,
            // OperationManager, BritetiaAppManager and RoomVisitorsViewModel all share this one
            // instance.
            var lazy = new Lazy<Microsoft.Extensions.Hosting.IHostApplicationLifetime>(() => new Britetia.Avalonia.Services.AvaloniaHostApplicationLifetime(resolver.GetService<Microsoft.Extensions.Logging.ILoggerFactory>() as Microsoft.Extensions.Logging.ILoggerFactory, resolver.GetService<Avalonia.Controls.ApplicationLifetimes.IApplicationLifetime>() as Avalonia.Controls.ApplicationLifetimes.IApplicationLifetime));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Microsoft.Extensions.Hosting.IHostApplicationLifetime>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Microsoft.Extensions.Hosting.IHostApplicationLifetime));
        }

        // Britetia.Avalonia.Services.BritetiaAppManager
        {
            // Building this manager builds MainViewModel in full, because that view model is taken
            // directly rather than as a Lazy. MainViewModel in turn takes nine page view models,
            // plus the config provider and launcher. The main window is taken as Lazy<MainWindow>,
            // so the window is not constructed until the manager reads Value. It is the same Lazy
            // that LauncherService receives, so both see one window.
            var lazy = new Lazy<Britetia.Services.Abstractions.IApplicationManager>(() => new Britetia.Avalonia.Services.BritetiaAppManager(resolver.GetService<Microsoft.Extensions.Logging.ILoggerFactory>() as Microsoft.Extensions.Logging.ILoggerFactory, resolver.GetService<Microsoft.Extensions.Hosting.IHostApplicationLifetime>() as Microsoft.Extensions.Hosting.IHostApplicationLifetime, resolver.GetService<Avalonia.Controls.ApplicationLifetimes.IApplicationLifetime>() as Avalonia.Controls.ApplicationLifetimes.IApplicationLifetime, resolver.GetService<Avalonia.Application>() as Avalonia.Application, resolver.GetService<Britetia.ViewModels.MainViewModel>() as Britetia.ViewModels.MainViewModel, resolver.GetService<System.Lazy<Britetia.Avalonia.Views.MainWindow>>() as System.Lazy<Britetia.Avalonia.Views.MainWindow>, resolver.GetService<Britetia.Services.Abstractions.IUiContext>() as Britetia.Services.Abstractions.IUiContext, resolver.GetService<Britetia.Extension.IRemoteExtension>() as Britetia.Extension.IRemoteExtension, resolver.GetService<Britetia.Core.GameData.IGameDataManager>() as Britetia.Core.GameData.IGameDataManager, resolver.GetService<Britetia.Core.Game.ProfileManager>() as Britetia.Core.Game.ProfileManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Services.Abstractions.IApplicationManager>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Services.Abstractions.IApplicationManager));
        }

        // Britetia.Avalonia.Services.AvaloniaUiContext
        {
            // Has no dependencies, so resolving it cannot fail on a missing registration. Callers
            // must ask for IUiContext; the concrete type is not registered.
            var lazy = new Lazy<Britetia.Services.Abstractions.IUiContext>(() => new Britetia.Avalonia.Services.AvaloniaUiContext());
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Services.Abstractions.IUiContext>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Services.Abstractions.IUiContext));
        }

        // Britetia.Avalonia.Services.ClipboardService
        {
            // Shares the single IUiContext instance with the view models that take it.
            var lazy = new Lazy<Britetia.Services.Abstractions.IClipboardService>(() => new Britetia.Avalonia.Services.ClipboardService(resolver.GetService<Avalonia.Application>() as Avalonia.Application, resolver.GetService<Britetia.Services.Abstractions.IUiContext>() as Britetia.Services.Abstractions.IUiContext));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Services.Abstractions.IClipboardService>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Services.Abstractions.IClipboardService));
        }

        // Britetia.Avalonia.Services.LauncherService
        {
            // Takes the window lazily, as BritetiaAppManager does. Constructing this service
            // therefore never creates the window. MainViewModel takes this service, so building
            // the main view model does not build the window either.
            var lazy = new Lazy<Britetia.Services.Abstractions.ILauncherService>(() => new Britetia.Avalonia.Services.LauncherService(resolver.GetService<System.Lazy<Britetia.Avalonia.Views.MainWindow>>() as System.Lazy<Britetia.Avalonia.Views.MainWindow>));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Services.Abstractions.ILauncherService>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Services.Abstractions.ILauncherService));
        }

        // Britetia.Services.GlobalExceptionHandler
        {
            // Registered lazily like everything else, so it is not constructed until something
            // resolves it.
            var lazy = new Lazy<Britetia.Services.GlobalExceptionHandler>(() => new Britetia.Services.GlobalExceptionHandler(resolver.GetService<Microsoft.Extensions.Logging.ILoggerFactory>() as Microsoft.Extensions.Logging.ILoggerFactory));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Services.GlobalExceptionHandler>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Services.GlobalExceptionHandler));
        }

        // Britetia.Services.AppPathService
        {
            // Has no dependencies. The config provider, RoomEntryComponent and
            // GeneralPageViewModel all read paths from this one instance.
            var lazy = new Lazy<Britetia.Services.Abstractions.IAppPathProvider>(() => new Britetia.Services.AppPathService());
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Services.Abstractions.IAppPathProvider>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Services.Abstractions.IAppPathProvider));
        }

        // Britetia.Services.AppConfigProvider
        {
            // Keyed by the closed generic IConfigProvider<AppConfig>. A request for
            // IConfigProvider with any other type argument finds nothing in this method. Most
            // components and view models below share this single provider, so they all see the
            // same AppConfig.
            var lazy = new Lazy<Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>>(() => new Britetia.Services.AppConfigProvider(resolver.GetService<Britetia.Services.Abstractions.IAppPathProvider>() as Britetia.Services.Abstractions.IAppPathProvider, resolver.GetService<Microsoft.Extensions.Hosting.IHostApplicationLifetime>() as Microsoft.Extensions.Hosting.IHostApplicationLifetime, resolver.GetService<Microsoft.Extensions.Logging.ILoggerFactory>() as Microsoft.Extensions.Logging.ILoggerFactory));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>));
        }

        // Britetia.Services.HabboApi
        {
            // Has no dependencies. FurniActionsComponent and InventoryViewModel share this
            // instance.
            var lazy = new Lazy<Britetia.Services.Abstractions.IHabboApi>(() => new Britetia.Services.HabboApi());
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Services.Abstractions.IHabboApi>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Services.Abstractions.IHabboApi));
        }

        // Britetia.Services.FigureConverterService
        {
            // First resolve builds IGameStateService, which pulls in the game data manager and all
            // five game managers. For example, the chat page reaching this service causes
            // ProfileManager, FriendManager, InventoryManager, RoomManager and TradeManager to be
            // built if they do not exist yet.
            var lazy = new Lazy<Britetia.Services.Abstractions.IFigureConverterService>(() => new Britetia.Services.FigureConverterService(resolver.GetService<Britetia.Services.Abstractions.IGameStateService>() as Britetia.Services.Abstractions.IGameStateService, resolver.GetService<Microsoft.Extensions.Logging.ILoggerFactory>() as Microsoft.Extensions.Logging.ILoggerFactory));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Services.Abstractions.IFigureConverterService>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Services.Abstractions.IFigureConverterService));
        }

        // Britetia.Core.GameData.GameDataManager
        {
            // IGameDataLoader is looked up only when this manager is first built. The loader has
            // to be registered by then, or the constructor receives null.
            var lazy = new Lazy<Britetia.Core.GameData.IGameDataManager>(() => new Britetia.Core.GameData.GameDataManager(resolver.GetService<Britetia.Core.GameData.IGameDataLoader>() as Britetia.Core.GameData.IGameDataLoader, resolver.GetService<Microsoft.Extensions.Logging.ILoggerFactory>() as Microsoft.Extensions.Logging.ILoggerFactory));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Core.GameData.IGameDataManager>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Core.GameData.IGameDataManager));
        }

        // Britetia.Services.GameStateService
        {
            // Takes all five game managers. Some of them also depend on each other:
            // InventoryManager takes RoomManager and TradeManager, and TradeManager takes
            // ProfileManager and RoomManager. Each manager is still built only once, because every
            // path goes through the same Lazy.
            var lazy = new Lazy<Britetia.Services.Abstractions.IGameStateService>(() => new Britetia.Services.GameStateService(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Britetia.Core.GameData.IGameDataManager>() as Britetia.Core.GameData.IGameDataManager, resolver.GetService<Britetia.Core.Game.ProfileManager>() as Britetia.Core.Game.ProfileManager, resolver.GetService<Britetia.Core.Game.FriendManager>() as Britetia.Core.Game.FriendManager, resolver.GetService<Britetia.Core.Game.InventoryManager>() as Britetia.Core.Game.InventoryManager, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager, resolver.GetService<Britetia.Core.Game.TradeManager>() as Britetia.Core.Game.TradeManager, resolver.GetService<Microsoft.Extensions.Logging.ILoggerFactory>() as Microsoft.Extensions.Logging.ILoggerFactory));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Services.Abstractions.IGameStateService>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Services.Abstractions.IGameStateService));
        }

        // Britetia.Services.OperationManager
        {
            // Depends on XabbotComponent. Resolving the operation manager therefore also builds
            // that component and, through it, ProfileManager and RoomManager.
            var lazy = new Lazy<Britetia.Services.Abstractions.IOperationManager>(() => new Britetia.Services.OperationManager(resolver.GetService<Microsoft.Extensions.Hosting.IHostApplicationLifetime>() as Microsoft.Extensions.Hosting.IHostApplicationLifetime, resolver.GetService<Britetia.Components.XabbotComponent>() as Britetia.Components.XabbotComponent));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Services.Abstractions.IOperationManager>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Services.Abstractions.IOperationManager));
        }

        // Britetia.Services.PlacementFactory
        {
            // Shares the XabbotComponent instance with OperationManager, DoorbellComponent,
            // FurniActionsComponent, ClickToController and CommandManager.
            var lazy = new Lazy<Britetia.Services.Abstractions.IPlacementFactory>(() => new Britetia.Services.PlacementFactory(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Britetia.Components.XabbotComponent>() as Britetia.Components.XabbotComponent));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Services.Abstractions.IPlacementFactory>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Services.Abstractions.IPlacementFactory));
        }

        // Britetia.Core.Game.ProfileManager
        {
            // One instance is shared by every component, controller and view model below that
            // takes ProfileManager. State it tracks is seen by all of them.
            var lazy = new Lazy<Britetia.Core.Game.ProfileManager>(() => new Britetia.Core.Game.ProfileManager(resolver.GetService<Britetia.Interceptor.IInterceptor>() as Britetia.Interceptor.IInterceptor, resolver.GetService<Microsoft.Extensions.Logging.ILoggerFactory>() as Microsoft.Extensions.Logging.ILoggerFactory));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Core.Game.ProfileManager>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Core.Game.ProfileManager));
        }

        // Britetia.Core.Game.InventoryManager
        {
            // Names RoomManager and TradeManager, which are registered further down. This works
            // because the lookups run when the factory runs, not when the block is executed.
            var lazy = new Lazy<Britetia.Core.Game.InventoryManager>(() => new Britetia.Core.Game.InventoryManager(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager, resolver.GetService<Britetia.Core.Game.TradeManager>() as Britetia.Core.Game.TradeManager, resolver.GetService<Microsoft.Extensions.Logging.ILoggerFactory>() as Microsoft.Extensions.Logging.ILoggerFactory));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Core.Game.InventoryManager>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Core.Game.InventoryManager));
        }

        // Britetia.Core.Game.RoomManager
        {
            // Like ProfileManager and FriendManager, it takes IInterceptor rather than IExtension.
            // It is the most widely shared manager here.
            var lazy = new Lazy<Britetia.Core.Game.RoomManager>(() => new Britetia.Core.Game.RoomManager(resolver.GetService<Britetia.Interceptor.IInterceptor>() as Britetia.Interceptor.IInterceptor, resolver.GetService<Microsoft.Extensions.Logging.ILoggerFactory>() as Microsoft.Extensions.Logging.ILoggerFactory));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Core.Game.RoomManager>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Core.Game.RoomManager));
        }

        // Britetia.Core.Game.TradeManager
        {
            var lazy = new Lazy<Britetia.Core.Game.TradeManager>(() => new Britetia.Core.Game.TradeManager(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Britetia.Core.Game.ProfileManager>() as Britetia.Core.Game.ProfileManager, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager, resolver.GetService<Microsoft.Extensions.Logging.ILoggerFactory>() as Microsoft.Extensions.Logging.ILoggerFactory));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Core.Game.TradeManager>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Core.Game.TradeManager));
        }

        // Britetia.Core.Game.FriendManager
        {
            var lazy = new Lazy<Britetia.Core.Game.FriendManager>(() => new Britetia.Core.Game.FriendManager(resolver.GetService<Britetia.Interceptor.IInterceptor>() as Britetia.Interceptor.IInterceptor, resolver.GetService<Microsoft.Extensions.Logging.ILoggerFactory>() as Microsoft.Extensions.Logging.ILoggerFactory));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Core.Game.FriendManager>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Core.Game.FriendManager));
        }

        // Britetia.Services.JsonWardrobeRepository
        {
            // Has no dependencies beyond logging. Only WardrobePageViewModel takes it.
            var lazy = new Lazy<Britetia.Services.Abstractions.IWardrobeRepository>(() => new Britetia.Services.JsonWardrobeRepository(resolver.GetService<Microsoft.Extensions.Logging.ILoggerFactory>() as Microsoft.Extensions.Logging.ILoggerFactory));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Services.Abstractions.IWardrobeRepository>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Services.Abstractions.IWardrobeRepository));
        }

        // Britetia.Components.XabbotComponent
        {
            // Several services take this component as a constructor argument, so it is often built
            // as a side effect of resolving them.
            var lazy = new Lazy<Britetia.Components.XabbotComponent>(() => new Britetia.Components.XabbotComponent(resolver.GetService<Microsoft.Extensions.Logging.ILoggerFactory>() as Microsoft.Extensions.Logging.ILoggerFactory, resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Britetia.Core.Game.ProfileManager>() as Britetia.Core.Game.ProfileManager, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Components.XabbotComponent>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Components.XabbotComponent));
        }

        // Britetia.Components.NotificationComponent
        {
            // Takes IApplicationManager directly. The first resolve of this component therefore
            // builds BritetiaAppManager and, through it, MainViewModel and every page view model.
            // Configuration comes from the hosting IConfiguration here, not from
            // IConfigProvider<AppConfig>.
            var lazy = new Lazy<Britetia.Components.NotificationComponent>(() => new Britetia.Components.NotificationComponent(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Microsoft.Extensions.Configuration.IConfiguration>() as Microsoft.Extensions.Configuration.IConfiguration, resolver.GetService<Britetia.Services.Abstractions.IApplicationManager>() as Britetia.Services.Abstractions.IApplicationManager, resolver.GetService<Britetia.Core.Game.ProfileManager>() as Britetia.Core.Game.ProfileManager, resolver.GetService<Britetia.Core.Game.FriendManager>() as Britetia.Core.Game.FriendManager, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Components.NotificationComponent>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Components.NotificationComponent));
        }

        // Britetia.Components.AvatarOverlayComponent
        {
            var lazy = new Lazy<Britetia.Components.AvatarOverlayComponent>(() => new Britetia.Components.AvatarOverlayComponent(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Britetia.Core.Game.ProfileManager>() as Britetia.Core.Game.ProfileManager, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Components.AvatarOverlayComponent>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Components.AvatarOverlayComponent));
        }

        // Britetia.Components.AntiHandItemComponent
        {
            var lazy = new Lazy<Britetia.Components.AntiHandItemComponent>(() => new Britetia.Components.AntiHandItemComponent(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Britetia.Core.Game.ProfileManager>() as Britetia.Core.Game.ProfileManager, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Components.AntiHandItemComponent>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Components.AntiHandItemComponent));
        }

        // Britetia.Components.AntiHcGiftNotificationComponent
        {
            var lazy = new Lazy<Britetia.Components.AntiHcGiftNotificationComponent>(() => new Britetia.Components.AntiHcGiftNotificationComponent(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Components.AntiHcGiftNotificationComponent>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Components.AntiHcGiftNotificationComponent));
        }

        // Britetia.Components.AntiIdleComponent
        {
            // The anti-* components each take IConfigProvider<AppConfig> and IExtension. They are
            // all built when GeneralPageViewModel is built, because it sets them through its
            // initializer.
            var lazy = new Lazy<Britetia.Components.AntiIdleComponent>(() => new Britetia.Components.AntiIdleComponent(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>>() as Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>, resolver.GetService<Britetia.Core.Game.ProfileManager>() as Britetia.Core.Game.ProfileManager, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Components.AntiIdleComponent>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Components.AntiIdleComponent));
        }

        // Britetia.Components.AntiTradeComponent
        {
            var lazy = new Lazy<Britetia.Components.AntiTradeComponent>(() => new Britetia.Components.AntiTradeComponent(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>>() as Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>, resolver.GetService<Britetia.Core.Game.ProfileManager>() as Britetia.Core.Game.ProfileManager, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager, resolver.GetService<Britetia.Core.Game.TradeManager>() as Britetia.Core.Game.TradeManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Components.AntiTradeComponent>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Components.AntiTradeComponent));
        }

        // Britetia.Components.AntiTurnComponent
        {
            var lazy = new Lazy<Britetia.Components.AntiTurnComponent>(() => new Britetia.Components.AntiTurnComponent(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>>() as Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Components.AntiTurnComponent>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Components.AntiTurnComponent));
        }

        // Britetia.Components.AntiTypingComponent
        {
            var lazy = new Lazy<Britetia.Components.AntiTypingComponent>(() => new Britetia.Components.AntiTypingComponent(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>>() as Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Components.AntiTypingComponent>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Components.AntiTypingComponent));
        }

        // Britetia.Components.AntiWalkComponent
        {
            var lazy = new Lazy<Britetia.Components.AntiWalkComponent>(() => new Britetia.Components.AntiWalkComponent(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>>() as Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Components.AntiWalkComponent>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Components.AntiWalkComponent));
        }

        // Britetia.Components.ClickThroughComponent
        {
            var lazy = new Lazy<Britetia.Components.ClickThroughComponent>(() => new Britetia.Components.ClickThroughComponent(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Components.ClickThroughComponent>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Components.ClickThroughComponent));
        }

        // Britetia.Components.RespectedComponent
        {
            var lazy = new Lazy<Britetia.Components.RespectedComponent>(() => new Britetia.Components.RespectedComponent(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Components.RespectedComponent>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Components.RespectedComponent));
        }

        // Britetia.Components.ChatComponent
        {
            var lazy = new Lazy<Britetia.Components.ChatComponent>(() => new Britetia.Components.ChatComponent(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>>() as Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>, resolver.GetService<Britetia.Core.GameData.IGameDataManager>() as Britetia.Core.GameData.IGameDataManager, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Components.ChatComponent>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Components.ChatComponent));
        }

        // Britetia.Components.DoorbellComponent
        {
            // Shares the XabbotComponent and FriendManager instances with the other consumers of
            // those types.
            var lazy = new Lazy<Britetia.Components.DoorbellComponent>(() => new Britetia.Components.DoorbellComponent(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>>() as Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>, resolver.GetService<Britetia.Components.XabbotComponent>() as Britetia.Components.XabbotComponent, resolver.GetService<Britetia.Core.Game.FriendManager>() as Britetia.Core.Game.FriendManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Components.DoorbellComponent>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Components.DoorbellComponent));
        }

        // Britetia.Components.FlattenRoomComponent
        {
            var lazy = new Lazy<Britetia.Components.FlattenRoomComponent>(() => new Britetia.Components.FlattenRoomComponent(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Components.FlattenRoomComponent>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Components.FlattenRoomComponent));
        }

        // Britetia.Components.FurniActionsComponent
        {
            // Takes RoomRightsController. Resolving this component builds that controller before
            // ControllerInitializer might.
            var lazy = new Lazy<Britetia.Components.FurniActionsComponent>(() => new Britetia.Components.FurniActionsComponent(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Microsoft.Extensions.Logging.ILoggerFactory>() as Microsoft.Extensions.Logging.ILoggerFactory, resolver.GetService<Britetia.Services.Abstractions.IHabboApi>() as Britetia.Services.Abstractions.IHabboApi, resolver.GetService<Britetia.Core.GameData.IGameDataManager>() as Britetia.Core.GameData.IGameDataManager, resolver.GetService<Britetia.Controllers.RoomRightsController>() as Britetia.Controllers.RoomRightsController, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager, resolver.GetService<Britetia.Components.XabbotComponent>() as Britetia.Components.XabbotComponent));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Components.FurniActionsComponent>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Components.FurniActionsComponent));
        }

        // Britetia.Components.RoomEntryComponent
        {
            // Takes IDialogService from the locator. That service has to be registered by the time
            // the first resolve happens.
            var lazy = new Lazy<Britetia.Components.RoomEntryComponent>(() => new Britetia.Components.RoomEntryComponent(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Microsoft.Extensions.Logging.ILoggerFactory>() as Microsoft.Extensions.Logging.ILoggerFactory, resolver.GetService<Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>>() as Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>, resolver.GetService<Britetia.Services.Abstractions.IAppPathProvider>() as Britetia.Services.Abstractions.IAppPathProvider, resolver.GetService<HanumanInstitute.MvvmDialogs.IDialogService>() as HanumanInstitute.MvvmDialogs.IDialogService));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Components.RoomEntryComponent>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Components.RoomEntryComponent));
        }

        // Britetia.Components.LightingComponent
        {
            var lazy = new Lazy<Britetia.Components.LightingComponent>(() => new Britetia.Components.LightingComponent(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Britetia.Core.GameData.IGameDataManager>() as Britetia.Core.GameData.IGameDataManager, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Components.LightingComponent>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Components.LightingComponent));
        }

        // Britetia.Controllers.ControllerInitializer
        {
            // Resolving this builds all five controllers it takes. Each one comes from its own
            // Lazy, so the instances match those handed to components and view models elsewhere.
            var lazy = new Lazy<Britetia.Controllers.ControllerInitializer>(() => new Britetia.Controllers.ControllerInitializer(resolver.GetService<Britetia.Components.ClickToController>() as Britetia.Components.ClickToController, resolver.GetService<Britetia.Controllers.PrivacyController>() as Britetia.Controllers.PrivacyController, resolver.GetService<Britetia.Controllers.RoomFurniController>() as Britetia.Controllers.RoomFurniController, resolver.GetService<Britetia.Controllers.RoomModerationController>() as Britetia.Controllers.RoomModerationController, resolver.GetService<Britetia.Controllers.RoomRightsController>() as Britetia.Controllers.RoomRightsController));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Controllers.ControllerInitializer>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Controllers.ControllerInitializer));
        }

        // Britetia.Components.ClickToController
        {
            // Registered under its concrete type in the Components namespace. The same instance is
            // passed both to ControllerInitializer and to GeneralPageViewModel's ClickTo property.
            var lazy = new Lazy<Britetia.Components.ClickToController>(() => new Britetia.Components.ClickToController(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>>() as Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>, resolver.GetService<Britetia.Components.XabbotComponent>() as Britetia.Components.XabbotComponent, resolver.GetService<Britetia.Controllers.RoomModerationController>() as Britetia.Controllers.RoomModerationController, resolver.GetService<Britetia.Core.Game.ProfileManager>() as Britetia.Core.Game.ProfileManager, resolver.GetService<Britetia.Core.Game.FriendManager>() as Britetia.Core.Game.FriendManager, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Components.ClickToController>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Components.ClickToController));
        }

        // Britetia.Controllers.RoomAvatarsController
        {
            var lazy = new Lazy<Britetia.Controllers.RoomAvatarsController>(() => new Britetia.Controllers.RoomAvatarsController(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Controllers.RoomAvatarsController>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Controllers.RoomAvatarsController));
        }

        // Britetia.Controllers.RoomRightsController
        {
            // Shared by FurniActionsComponent and ControllerInitializer.
            var lazy = new Lazy<Britetia.Controllers.RoomRightsController>(() => new Britetia.Controllers.RoomRightsController(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Microsoft.Extensions.Logging.ILoggerFactory>() as Microsoft.Extensions.Logging.ILoggerFactory, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Controllers.RoomRightsController>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Controllers.RoomRightsController));
        }

        // Britetia.Controllers.RoomModerationController
        {
            // Shared by ClickToController, RoomAvatarsViewModel, RoomBansViewModel and
            // ControllerInitializer.
            var lazy = new Lazy<Britetia.Controllers.RoomModerationController>(() => new Britetia.Controllers.RoomModerationController(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>>() as Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>, resolver.GetService<Britetia.Services.Abstractions.IOperationManager>() as Britetia.Services.Abstractions.IOperationManager, resolver.GetService<Britetia.Core.Game.ProfileManager>() as Britetia.Core.Game.ProfileManager, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Controllers.RoomModerationController>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Controllers.RoomModerationController));
        }

        // Britetia.Controllers.RoomFurniController
        {
            // Shared by FurniCommands, RoomFurniViewModel and ControllerInitializer.
            var lazy = new Lazy<Britetia.Controllers.RoomFurniController>(() => new Britetia.Controllers.RoomFurniController(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>>() as Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>, resolver.GetService<Britetia.Services.Abstractions.IOperationManager>() as Britetia.Services.Abstractions.IOperationManager, resolver.GetService<Britetia.Core.Game.ProfileManager>() as Britetia.Core.Game.ProfileManager, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Controllers.RoomFurniController>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Controllers.RoomFurniController));
        }

        // Britetia.Controllers.FurniPlacementController
        {
            // Only InventoryViewModel takes this controller.
            var lazy = new Lazy<Britetia.Controllers.FurniPlacementController>(() => new Britetia.Controllers.FurniPlacementController(resolver.GetService<Microsoft.Extensions.Logging.ILoggerFactory>() as Microsoft.Extensions.Logging.ILoggerFactory, resolver.GetService<Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>>() as Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>, resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Controllers.FurniPlacementController>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Controllers.FurniPlacementController));
        }

        // Britetia.Controllers.PrivacyController
        {
            var lazy = new Lazy<Britetia.Controllers.PrivacyController>(() => new Britetia.Controllers.PrivacyController(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>>() as Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>, resolver.GetService<Britetia.Core.Game.ProfileManager>() as Britetia.Core.Game.ProfileManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Controllers.PrivacyController>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Controllers.PrivacyController));
        }

        // Britetia.Command.CommandManager
        {
            var lazy = new Lazy<Britetia.Command.CommandManager>(() => new Britetia.Command.CommandManager(resolver.GetService<Microsoft.Extensions.Logging.ILoggerFactory>() as Microsoft.Extensions.Logging.ILoggerFactory, resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetServices<Britetia.Command.CommandModule>(), resolver.GetService<Britetia.Core.Game.ProfileManager>() as Britetia.Core.Game.ProfileManager, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager, resolver.GetService<Britetia.Components.XabbotComponent>() as Britetia.Components.XabbotComponent));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Command.CommandManager>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Command.CommandManager));
        }

        // Britetia.Command.Modules.AppCommands
        {
            // Every command module is registered under the shared base type CommandModule, and
            // Lazy<CommandModule> likewise. Splat keeps all the entries. GetService returns only
            // the most recently registered one, which is the last block, ClickThroughCommand.
            // GetServices returns all of them. Each module still has its own Lazy, so each is
            // built at most once.
            var lazy = new Lazy<Britetia.Command.CommandModule>(() => new Britetia.Command.Modules.AppCommands(resolver.GetService<Britetia.Services.Abstractions.IApplicationManager>() as Britetia.Services.Abstractions.IApplicationManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Command.CommandModule>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Command.CommandModule));
        }

        // Britetia.Command.Modules.OperationCommands
        {
            var lazy = new Lazy<Britetia.Command.CommandModule>(() => new Britetia.Command.Modules.OperationCommands(resolver.GetService<Britetia.Services.Abstractions.IOperationManager>() as Britetia.Services.Abstractions.IOperationManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Command.CommandModule>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Command.CommandModule));
        }

        // Britetia.Command.Modules.EffectCommands
        {
            var lazy = new Lazy<Britetia.Command.CommandModule>(() => new Britetia.Command.Modules.EffectCommands(resolver.GetService<Britetia.Core.GameData.IGameDataManager>() as Britetia.Core.GameData.IGameDataManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Command.CommandModule>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Command.CommandModule));
        }

        // Britetia.Command.Modules.FindFriendCommand
        {
            var lazy = new Lazy<Britetia.Command.CommandModule>(() => new Britetia.Command.Modules.FindFriendCommand(resolver.GetService<Britetia.Core.Game.FriendManager>() as Britetia.Core.Game.FriendManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Command.CommandModule>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Command.CommandModule));
        }

        // Britetia.Command.Modules.VisibilityCommands
        {
            var lazy = new Lazy<Britetia.Command.CommandModule>(() => new Britetia.Command.Modules.VisibilityCommands(resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Command.CommandModule>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Command.CommandModule));
        }

        // Britetia.Command.Modules.FurniCommands
        {
            var lazy = new Lazy<Britetia.Command.CommandModule>(() => new Britetia.Command.Modules.FurniCommands(resolver.GetService<Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>>() as Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>, resolver.GetService<Britetia.Services.Abstractions.IOperationManager>() as Britetia.Services.Abstractions.IOperationManager, resolver.GetService<Britetia.Core.GameData.IGameDataManager>() as Britetia.Core.GameData.IGameDataManager, resolver.GetService<Britetia.Core.Game.ProfileManager>() as Britetia.Core.Game.ProfileManager, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager, resolver.GetService<Britetia.Controllers.RoomFurniController>() as Britetia.Controllers.RoomFurniController));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Command.CommandModule>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Command.CommandModule));
        }

        // Britetia.Command.Modules.InfoCommands
        {
            // Has no dependencies, so constructing it cannot fail on a missing registration.
            var lazy = new Lazy<Britetia.Command.CommandModule>(() => new Britetia.Command.Modules.InfoCommands());
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Command.CommandModule>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Command.CommandModule));
        }

        // Britetia.Command.Modules.ModerationCommands
        {
            var lazy = new Lazy<Britetia.Command.CommandModule>(() => new Britetia.Command.Modules.ModerationCommands(resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Command.CommandModule>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Command.CommandModule));
        }

        // Britetia.Command.Modules.MoodCommands
        {
            var lazy = new Lazy<Britetia.Command.CommandModule>(() => new Britetia.Command.Modules.MoodCommands(resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Command.CommandModule>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Command.CommandModule));
        }

        // Britetia.Command.Modules.RoomCommands
        {
            var lazy = new Lazy<Britetia.Command.CommandModule>(() => new Britetia.Command.Modules.RoomCommands(resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Command.CommandModule>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Command.CommandModule));
        }

        // Britetia.Command.Modules.TurnCommand
        {
            var lazy = new Lazy<Britetia.Command.CommandModule>(() => new Britetia.Command.Modules.TurnCommand(resolver.GetService<Britetia.Core.Game.ProfileManager>() as Britetia.Core.Game.ProfileManager, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Command.CommandModule>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Command.CommandModule));
        }

        // Britetia.Command.Modules.UserProfileCommands
        {
            var lazy = new Lazy<Britetia.Command.CommandModule>(() => new Britetia.Command.Modules.UserProfileCommands());
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Command.CommandModule>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Command.CommandModule));
        }

        // Britetia.Command.Modules.ClickThroughCommand
        {
            // Receives the same ClickThroughComponent instance that GeneralPageViewModel's
            // ClickThrough property holds. A change made through one is seen by the other.
            var lazy = new Lazy<Britetia.Command.CommandModule>(() => new Britetia.Command.Modules.ClickThroughCommand(resolver.GetService<Britetia.Components.ClickThroughComponent>() as Britetia.Components.ClickThroughComponent));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Command.CommandModule>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Command.CommandModule));
        }

        // Britetia.ViewModels.MainViewModel
        {
            // Takes its pages as plain instances, not Lazies. The first resolve therefore builds
            // every page view model listed, along with their nested view models and the components
            // they pull in. ProfilePageViewModel, NavigatorPageViewModel and OfferItemsViewModel
            // are not among them.
            var lazy = new Lazy<Britetia.ViewModels.MainViewModel>(() => new Britetia.ViewModels.MainViewModel(resolver.GetService<Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>>() as Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>, resolver.GetService<Britetia.ViewModels.GeneralPageViewModel>() as Britetia.ViewModels.GeneralPageViewModel, resolver.GetService<Britetia.ViewModels.WardrobePageViewModel>() as Britetia.ViewModels.WardrobePageViewModel, resolver.GetService<Britetia.ViewModels.InventoryPageViewModel>() as Britetia.ViewModels.InventoryPageViewModel, resolver.GetService<Britetia.ViewModels.FriendsPageViewModel>() as Britetia.ViewModels.FriendsPageViewModel, resolver.GetService<Britetia.ViewModels.ChatPageViewModel>() as Britetia.ViewModels.ChatPageViewModel, resolver.GetService<Britetia.ViewModels.RoomPageViewModel>() as Britetia.ViewModels.RoomPageViewModel, resolver.GetService<Britetia.ViewModels.GameDataPageViewModel>() as Britetia.ViewModels.GameDataPageViewModel, resolver.GetService<Britetia.ViewModels.InfoPageViewModel>() as Britetia.ViewModels.InfoPageViewModel, resolver.GetService<Britetia.ViewModels.SettingsPageViewModel>() as Britetia.ViewModels.SettingsPageViewModel, resolver.GetService<Britetia.Services.Abstractions.ILauncherService>() as Britetia.Services.Abstractions.ILauncherService));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.ViewModels.MainViewModel>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.ViewModels.MainViewModel));
        }

        // Britetia.ViewModels.GeneralPageViewModel
        {
            // The feature components are assigned through an object initializer. They are set only
            // after the constructor returns, so the constructor itself sees them as null.
            // Resolving this page builds every component in the list, 18 in all, each through its
            // own Lazy.
            var lazy = new Lazy<Britetia.ViewModels.GeneralPageViewModel>(() => new Britetia.ViewModels.GeneralPageViewModel(resolver.GetService<Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>>() as Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>, resolver.GetService<Britetia.Services.Abstractions.IAppPathProvider>() as Britetia.Services.Abstractions.IAppPathProvider, resolver.GetService<HanumanInstitute.MvvmDialogs.IDialogService>() as HanumanInstitute.MvvmDialogs.IDialogService, resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension) { Avatars = resolver.GetService<Britetia.Controllers.RoomAvatarsController>() as Britetia.Controllers.RoomAvatarsController, ChatComponent = resolver.GetService<Britetia.Components.ChatComponent>() as Britetia.Components.ChatComponent, Furni = resolver.GetService<Britetia.Components.FurniActionsComponent>() as Britetia.Components.FurniActionsComponent, HandItem = resolver.GetService<Britetia.Components.AntiHandItemComponent>() as Britetia.Components.AntiHandItemComponent, AntiIdle = resolver.GetService<Britetia.Components.AntiIdleComponent>() as Britetia.Components.AntiIdleComponent, AntiTrade = resolver.GetService<Britetia.Components.AntiTradeComponent>() as Britetia.Components.AntiTradeComponent, AntiTurn = resolver.GetService<Britetia.Components.AntiTurnComponent>() as Britetia.Components.AntiTurnComponent, AntiTyping = resolver.GetService<Britetia.Components.AntiTypingComponent>() as Britetia.Components.AntiTypingComponent, AntiWalk = resolver.GetService<Britetia.Components.AntiWalkComponent>() as Britetia.Components.AntiWalkComponent, ClickThrough = resolver.GetService<Britetia.Components.ClickThroughComponent>() as Britetia.Components.ClickThroughComponent, ClickTo = resolver.GetService<Britetia.Components.ClickToController>() as Britetia.Components.ClickToController, Respected = resolver.GetService<Britetia.Components.RespectedComponent>() as Britetia.Components.RespectedComponent, RoomEntry = resolver.GetService<Britetia.Components.RoomEntryComponent>() as Britetia.Components.RoomEntryComponent, Doorbell = resolver.GetService<Britetia.Components.DoorbellComponent>() as Britetia.Components.DoorbellComponent, Flatten = resolver.GetService<Britetia.Components.FlattenRoomComponent>() as Britetia.Components.FlattenRoomComponent, Overlay = resolver.GetService<Britetia.Components.AvatarOverlayComponent>() as Britetia.Components.AvatarOverlayComponent, AntiHcNotification = resolver.GetService<Britetia.Components.AntiHcGiftNotificationComponent>() as Britetia.Components.AntiHcGiftNotificationComponent, Lighting = resolver.GetService<Britetia.Components.LightingComponent>() as Britetia.Components.LightingComponent});
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.ViewModels.GeneralPageViewModel>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.ViewModels.GeneralPageViewModel));
        }

        // Britetia.ViewModels.ChatPageViewModel
        {
            var lazy = new Lazy<Britetia.ViewModels.ChatPageViewModel>(() => new Britetia.ViewModels.ChatPageViewModel(resolver.GetService<Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>>() as Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>, resolver.GetService<Britetia.Services.Abstractions.IClipboardService>() as Britetia.Services.Abstractions.IClipboardService, resolver.GetService<Britetia.Services.Abstractions.IGameStateService>() as Britetia.Services.Abstractions.IGameStateService, resolver.GetService<Britetia.Services.Abstractions.IFigureConverterService>() as Britetia.Services.Abstractions.IFigureConverterService, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager, resolver.GetService<Britetia.Core.Game.ProfileManager>() as Britetia.Core.Game.ProfileManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.ViewModels.ChatPageViewModel>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.ViewModels.ChatPageViewModel));
        }

        // Britetia.ViewModels.ProfilePageViewModel
        {
            var lazy = new Lazy<Britetia.ViewModels.ProfilePageViewModel>(() => new Britetia.ViewModels.ProfilePageViewModel());
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.ViewModels.ProfilePageViewModel>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.ViewModels.ProfilePageViewModel));
        }

        // Britetia.ViewModels.WardrobePageViewModel
        {
            // The same instance is passed into RoomAvatarsViewModel, so both views share one
            // wardrobe state.
            var lazy = new Lazy<Britetia.ViewModels.WardrobePageViewModel>(() => new Britetia.ViewModels.WardrobePageViewModel(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<HanumanInstitute.MvvmDialogs.IDialogService>() as HanumanInstitute.MvvmDialogs.IDialogService, resolver.GetService<Britetia.Services.Abstractions.IWardrobeRepository>() as Britetia.Services.Abstractions.IWardrobeRepository, resolver.GetService<Britetia.Services.Abstractions.IFigureConverterService>() as Britetia.Services.Abstractions.IFigureConverterService, resolver.GetService<Britetia.Services.Abstractions.IGameStateService>() as Britetia.Services.Abstractions.IGameStateService));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.ViewModels.WardrobePageViewModel>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.ViewModels.WardrobePageViewModel));
        }

        // Britetia.ViewModels.FriendsPageViewModel
        {
            var lazy = new Lazy<Britetia.ViewModels.FriendsPageViewModel>(() => new Britetia.ViewModels.FriendsPageViewModel(resolver.GetService<Britetia.Services.Abstractions.IUiContext>() as Britetia.Services.Abstractions.IUiContext, resolver.GetService<HanumanInstitute.MvvmDialogs.IDialogService>() as HanumanInstitute.MvvmDialogs.IDialogService, resolver.GetService<Britetia.Interceptor.IInterceptor>() as Britetia.Interceptor.IInterceptor, resolver.GetService<Britetia.Services.Abstractions.IFigureConverterService>() as Britetia.Services.Abstractions.IFigureConverterService, resolver.GetService<Britetia.Core.Game.FriendManager>() as Britetia.Core.Game.FriendManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.ViewModels.FriendsPageViewModel>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.ViewModels.FriendsPageViewModel));
        }

        // Britetia.ViewModels.InventoryPageViewModel
        {
            // Wraps InventoryViewModel. Building this page builds that view model and its 11
            // dependencies.
            var lazy = new Lazy<Britetia.ViewModels.InventoryPageViewModel>(() => new Britetia.ViewModels.InventoryPageViewModel(resolver.GetService<Britetia.ViewModels.InventoryViewModel>() as Britetia.ViewModels.InventoryViewModel));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.ViewModels.InventoryPageViewModel>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.ViewModels.InventoryPageViewModel));
        }

        // Britetia.ViewModels.RoomPageViewModel
        {
            // Building this page builds five nested view models. RoomFurniViewModel in turn builds
            // RoomGiftsViewModel.
            var lazy = new Lazy<Britetia.ViewModels.RoomPageViewModel>(() => new Britetia.ViewModels.RoomPageViewModel(resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager, resolver.GetService<Britetia.ViewModels.RoomInfoViewModel>() as Britetia.ViewModels.RoomInfoViewModel, resolver.GetService<Britetia.ViewModels.RoomAvatarsViewModel>() as Britetia.ViewModels.RoomAvatarsViewModel, resolver.GetService<Britetia.ViewModels.RoomVisitorsViewModel>() as Britetia.ViewModels.RoomVisitorsViewModel, resolver.GetService<Britetia.ViewModels.RoomBansViewModel>() as Britetia.ViewModels.RoomBansViewModel, resolver.GetService<Britetia.ViewModels.RoomFurniViewModel>() as Britetia.ViewModels.RoomFurniViewModel));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.ViewModels.RoomPageViewModel>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.ViewModels.RoomPageViewModel));
        }

        // Britetia.ViewModels.NavigatorPageViewModel
        {
            var lazy = new Lazy<Britetia.ViewModels.NavigatorPageViewModel>(() => new Britetia.ViewModels.NavigatorPageViewModel());
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.ViewModels.NavigatorPageViewModel>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.ViewModels.NavigatorPageViewModel));
        }

        // Britetia.ViewModels.GameDataPageViewModel
        {
            var lazy = new Lazy<Britetia.ViewModels.GameDataPageViewModel>(() => new Britetia.ViewModels.GameDataPageViewModel(resolver.GetService<Britetia.ViewModels.FurniDataViewModel>() as Britetia.ViewModels.FurniDataViewModel, resolver.GetService<Britetia.ViewModels.ExternalTextsViewModel>() as Britetia.ViewModels.ExternalTextsViewModel, resolver.GetService<Britetia.ViewModels.ExternalVariablesViewModel>() as Britetia.ViewModels.ExternalVariablesViewModel));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.ViewModels.GameDataPageViewModel>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.ViewModels.GameDataPageViewModel));
        }

        // Britetia.ViewModels.InfoPageViewModel
        {
            var lazy = new Lazy<Britetia.ViewModels.InfoPageViewModel>(() => new Britetia.ViewModels.InfoPageViewModel());
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.ViewModels.InfoPageViewModel>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.ViewModels.InfoPageViewModel));
        }

        // Britetia.ViewModels.SettingsPageViewModel
        {
            var lazy = new Lazy<Britetia.ViewModels.SettingsPageViewModel>(() => new Britetia.ViewModels.SettingsPageViewModel(resolver.GetService<Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>>() as Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.ViewModels.SettingsPageViewModel>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.ViewModels.SettingsPageViewModel));
        }

        // Britetia.ViewModels.InventoryViewModel
        {
            // Takes 11 dependencies, including both FurniPlacementController and
            // IPlacementFactory. The first resolve builds any of these that do not exist yet.
            var lazy = new Lazy<Britetia.ViewModels.InventoryViewModel>(() => new Britetia.ViewModels.InventoryViewModel(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Microsoft.Extensions.Logging.ILoggerFactory>() as Microsoft.Extensions.Logging.ILoggerFactory, resolver.GetService<Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>>() as Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>, resolver.GetService<HanumanInstitute.MvvmDialogs.IDialogService>() as HanumanInstitute.MvvmDialogs.IDialogService, resolver.GetService<Britetia.Services.Abstractions.IHabboApi>() as Britetia.Services.Abstractions.IHabboApi, resolver.GetService<Britetia.Services.Abstractions.IOperationManager>() as Britetia.Services.Abstractions.IOperationManager, resolver.GetService<Britetia.Controllers.FurniPlacementController>() as Britetia.Controllers.FurniPlacementController, resolver.GetService<Britetia.Services.Abstractions.IPlacementFactory>() as Britetia.Services.Abstractions.IPlacementFactory, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager, resolver.GetService<Britetia.Core.Game.InventoryManager>() as Britetia.Core.Game.InventoryManager, resolver.GetService<Britetia.Core.Game.TradeManager>() as Britetia.Core.Game.TradeManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.ViewModels.InventoryViewModel>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.ViewModels.InventoryViewModel));
        }

        // Britetia.ViewModels.RoomInfoViewModel
        {
            var lazy = new Lazy<Britetia.ViewModels.RoomInfoViewModel>(() => new Britetia.ViewModels.RoomInfoViewModel(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.ViewModels.RoomInfoViewModel>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.ViewModels.RoomInfoViewModel));
        }

        // Britetia.ViewModels.RoomAvatarsViewModel
        {
            // Has the widest constructor here, with 13 arguments. It reuses the
            // WardrobePageViewModel and RoomModerationController instances shared with other
            // views.
            var lazy = new Lazy<Britetia.ViewModels.RoomAvatarsViewModel>(() => new Britetia.ViewModels.RoomAvatarsViewModel(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>>() as Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>, resolver.GetService<Britetia.Services.Abstractions.IUiContext>() as Britetia.Services.Abstractions.IUiContext, resolver.GetService<HanumanInstitute.MvvmDialogs.IDialogService>() as HanumanInstitute.MvvmDialogs.IDialogService, resolver.GetService<Britetia.Services.Abstractions.IClipboardService>() as Britetia.Services.Abstractions.IClipboardService, resolver.GetService<Britetia.Services.Abstractions.ILauncherService>() as Britetia.Services.Abstractions.ILauncherService, resolver.GetService<Britetia.Services.Abstractions.IOperationManager>() as Britetia.Services.Abstractions.IOperationManager, resolver.GetService<Britetia.Services.Abstractions.IFigureConverterService>() as Britetia.Services.Abstractions.IFigureConverterService, resolver.GetService<Britetia.Controllers.RoomModerationController>() as Britetia.Controllers.RoomModerationController, resolver.GetService<Britetia.ViewModels.WardrobePageViewModel>() as Britetia.ViewModels.WardrobePageViewModel, resolver.GetService<Britetia.Core.Game.ProfileManager>() as Britetia.Core.Game.ProfileManager, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager, resolver.GetService<Britetia.Core.Game.TradeManager>() as Britetia.Core.Game.TradeManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.ViewModels.RoomAvatarsViewModel>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.ViewModels.RoomAvatarsViewModel));
        }

        // Britetia.ViewModels.RoomVisitorsViewModel
        {
            // One of the few view models that take IHostApplicationLifetime.
            var lazy = new Lazy<Britetia.ViewModels.RoomVisitorsViewModel>(() => new Britetia.ViewModels.RoomVisitorsViewModel(resolver.GetService<Microsoft.Extensions.Hosting.IHostApplicationLifetime>() as Microsoft.Extensions.Hosting.IHostApplicationLifetime, resolver.GetService<Microsoft.Extensions.Logging.ILoggerFactory>() as Microsoft.Extensions.Logging.ILoggerFactory, resolver.GetService<Britetia.Services.Abstractions.IUiContext>() as Britetia.Services.Abstractions.IUiContext, resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Britetia.Core.Game.ProfileManager>() as Britetia.Core.Game.ProfileManager, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.ViewModels.RoomVisitorsViewModel>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.ViewModels.RoomVisitorsViewModel));
        }

        // Britetia.ViewModels.RoomBansViewModel
        {
            var lazy = new Lazy<Britetia.ViewModels.RoomBansViewModel>(() => new Britetia.ViewModels.RoomBansViewModel(resolver.GetService<Microsoft.Extensions.Logging.ILoggerFactory>() as Microsoft.Extensions.Logging.ILoggerFactory, resolver.GetService<Britetia.Services.Abstractions.IUiContext>() as Britetia.Services.Abstractions.IUiContext, resolver.GetService<HanumanInstitute.MvvmDialogs.IDialogService>() as HanumanInstitute.MvvmDialogs.IDialogService, resolver.GetService<Britetia.Services.Abstractions.IOperationManager>() as Britetia.Services.Abstractions.IOperationManager, resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager, resolver.GetService<Britetia.Controllers.RoomModerationController>() as Britetia.Controllers.RoomModerationController));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.ViewModels.RoomBansViewModel>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.ViewModels.RoomBansViewModel));
        }

        // Britetia.ViewModels.RoomFurniViewModel
        {
            // Builds RoomGiftsViewModel as a constructor argument, so the gifts view model exists
            // whenever this one does.
            var lazy = new Lazy<Britetia.ViewModels.RoomFurniViewModel>(() => new Britetia.ViewModels.RoomFurniViewModel(resolver.GetService<Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>>() as Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig>, resolver.GetService<Britetia.Controllers.RoomFurniController>() as Britetia.Controllers.RoomFurniController, resolver.GetService<Britetia.Services.Abstractions.IUiContext>() as Britetia.Services.Abstractions.IUiContext, resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Britetia.Core.Game.ProfileManager>() as Britetia.Core.Game.ProfileManager, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager, resolver.GetService<Britetia.ViewModels.RoomGiftsViewModel>() as Britetia.ViewModels.RoomGiftsViewModel));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.ViewModels.RoomFurniViewModel>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.ViewModels.RoomFurniViewModel));
        }

        // Britetia.ViewModels.RoomGiftsViewModel
        {
            var lazy = new Lazy<Britetia.ViewModels.RoomGiftsViewModel>(() => new Britetia.ViewModels.RoomGiftsViewModel(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Britetia.Core.GameData.IGameDataManager>() as Britetia.Core.GameData.IGameDataManager, resolver.GetService<Britetia.Core.Game.RoomManager>() as Britetia.Core.Game.RoomManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.ViewModels.RoomGiftsViewModel>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.ViewModels.RoomGiftsViewModel));
        }

        // Britetia.ViewModels.FurniDataViewModel
        {
            var lazy = new Lazy<Britetia.ViewModels.FurniDataViewModel>(() => new Britetia.ViewModels.FurniDataViewModel(resolver.GetService<Britetia.Extension.IExtension>() as Britetia.Extension.IExtension, resolver.GetService<Britetia.Services.Abstractions.IUiContext>() as Britetia.Services.Abstractions.IUiContext, resolver.GetService<Britetia.Core.GameData.IGameDataManager>() as Britetia.Core.GameData.IGameDataManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.ViewModels.FurniDataViewModel>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.ViewModels.FurniDataViewModel));
        }

        // Britetia.ViewModels.ExternalTextsViewModel
        {
            var lazy = new Lazy<Britetia.ViewModels.ExternalTextsViewModel>(() => new Britetia.ViewModels.ExternalTextsViewModel(resolver.GetService<Britetia.Core.GameData.IGameDataManager>() as Britetia.Core.GameData.IGameDataManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.ViewModels.ExternalTextsViewModel>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.ViewModels.ExternalTextsViewModel));
        }

        // Britetia.ViewModels.ExternalVariablesViewModel
        {
            var lazy = new Lazy<Britetia.ViewModels.ExternalVariablesViewModel>(() => new Britetia.ViewModels.ExternalVariablesViewModel(resolver.GetService<Britetia.Core.GameData.IGameDataManager>() as Britetia.Core.GameData.IGameDataManager));
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.ViewModels.ExternalVariablesViewModel>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.ViewModels.ExternalVariablesViewModel));
        }

        // Britetia.ViewModels.OfferItemsViewModel
        {
            var lazy = new Lazy<Britetia.ViewModels.OfferItemsViewModel>(() => new Britetia.ViewModels.OfferItemsViewModel());
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.ViewModels.OfferItemsViewModel>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.ViewModels.OfferItemsViewModel));
        }

        // Britetia.Avalonia.Views.MainWindow
        {
            // Has no constructor arguments. Lazy<MainWindow> from this block is what
            // BritetiaAppManager and LauncherService receive. The window is created on the thread
            // that first reads Value, whether that happens here or through one of those services.
            var lazy = new Lazy<Britetia.Avalonia.Views.MainWindow>(() => new Britetia.Avalonia.Views.MainWindow());
            Locator.CurrentMutable.Register(() => lazy, typeof(Lazy<Britetia.Avalonia.Views.MainWindow>));
            Locator.CurrentMutable.Register(() => lazy.Value, typeof(Britetia.Avalonia.Views.MainWindow));
        }
    }
}
