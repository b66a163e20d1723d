/*
 * Code-behind for a user control; its constructor loads the XAML-defined layout.
 */
using Avalonia.Controls;
using Avalonia.Controls.Primitives;

namespace Britetia.Avalonia.Views;

public partial class SettingsPageView : UserControl
{
    public SettingsPageView()
    {
        InitializeComponent();
    }
}
