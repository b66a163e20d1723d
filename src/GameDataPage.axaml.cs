/*
 * Avalonia user control code-behind whose constructor only loads its XAML-defined layout.
 */
using Avalonia.Controls;

namespace Britetia.Avalonia.Views;

public partial class GameDataPage : UserControl
{
    public GameDataPage()
    {
        InitializeComponent();
    }
}
