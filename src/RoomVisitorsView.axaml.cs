/*
 * Code-behind for an Avalonia user control whose constructor builds its layout from the paired
 * XAML.
 */
using Avalonia.Controls;
using Avalonia.Input;

using Britetia.ViewModels;

namespace Britetia.Avalonia.Views;

public partial class RoomVisitorsView : UserControl
{
    public RoomVisitorsView()
    {
        InitializeComponent();
    }
}
