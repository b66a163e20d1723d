using Avalonia.Controls;

namespace Britetia.Avalonia.Views;

public partial class RoomAvatarsView : UserControl
{
    public RoomAvatarsView() => InitializeComponent();
}
