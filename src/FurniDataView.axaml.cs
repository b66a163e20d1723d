/*
 * Avalonia user control whose constructor only loads its paired XAML layout.
 */
using Avalonia.Controls;

namespace Britetia.Avalonia.Views;

public partial class FurniDataView : UserControl
{
    public FurniDataView()
    {
        InitializeComponent();
    }
}
