/*
 * Avalonia user control whose constructor only loads its XAML-defined layout.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Markup.Xaml;


namespace Britetia.Avalonia.Views;

public partial class InventoryPhotosView : UserControl
{
    public InventoryPhotosView()
    {
        InitializeComponent();
    }
}
