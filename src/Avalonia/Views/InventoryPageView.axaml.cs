using Avalonia.Controls;

namespace Britetia.Avalonia.Views;

public partial class InventoryPageView : UserControl
{
    public InventoryPageView() => InitializeComponent();
}
