namespace Britetia.ViewModels;

public sealed class InventoryViewModel : ReactiveUI.ReactiveObject
{
    public InventoryViewModel(Britetia.Extension.IExtension extension, Microsoft.Extensions.Logging.ILoggerFactory loggerFactory, Britetia.Services.Abstractions.IConfigProvider<Britetia.Configuration.AppConfig> config, HanumanInstitute.MvvmDialogs.IDialogService dialogService, Britetia.Services.Abstractions.IHabboApi habboApi, Britetia.Services.Abstractions.IOperationManager operationManager, Britetia.Controllers.FurniPlacementController furniPlacementController, Britetia.Services.Abstractions.IPlacementFactory placementFactory, Britetia.Core.Game.RoomManager roomManager, Britetia.Core.Game.InventoryManager inventoryManager, Britetia.Core.Game.TradeManager tradeManager)
    {
    }
}
