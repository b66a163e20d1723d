/*
 * Avalonia user control whose constructor only loads its markup-defined content.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.VisualTree;
using Avalonia.Media;
using Avalonia.Input;
using Avalonia.Layout;

using ReactiveUI;

namespace Britetia.Avalonia.Views;

public partial class RoomInfoView : UserControl
{
    public RoomInfoView()
    {
        // Without this call the control stays empty, since its children come from markup.
        InitializeComponent();
    }
}
