/*
 * Avalonia user control code-behind; the constructor only loads its XAML layout.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Britetia.Avalonia.Views;

public partial class UserPopupView : UserControl
{
    public UserPopupView()
    {
        InitializeComponent();
    }
}
