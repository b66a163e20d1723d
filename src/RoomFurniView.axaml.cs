/*
 * Code-behind for an Avalonia user control whose layout comes from its paired markup file.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;

namespace Britetia.Avalonia.Views;

public partial class RoomFurniView : UserControl
{
    public RoomFurniView()
    {
        // Builds the control tree from markup, so named child controls exist only after this call.
        InitializeComponent();
    }

    protected override void OnLoaded(RoutedEventArgs e)
    {
        base.OnLoaded(e);
    }
}
