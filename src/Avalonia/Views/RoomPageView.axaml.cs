using Avalonia.Controls;

namespace Britetia.Avalonia.Views;

public partial class RoomPageView : UserControl
{
    public RoomPageView() => InitializeComponent();
}
