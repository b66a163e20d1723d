/*
 * Code-behind for a user control that adds a styleable ShowIcon boolean, true unless markup, a
 * style or a binding sets it.
 */
using Avalonia;
using Avalonia.Controls;

namespace Britetia.Avalonia.Views;

public partial class FurniPopupView : UserControl
{
    public static readonly StyledProperty<bool> ShowIconProperty =
        AvaloniaProperty.Register<FurniPopupView, bool>(nameof(ShowIcon), defaultValue: true);

    public bool ShowIcon
    {
        get => GetValue(ShowIconProperty);
        set => SetValue(ShowIconProperty, value);
    }

    /// <summary>
    /// InitializeComponent loads the paired XAML markup.
    /// </summary>
    public FurniPopupView() => InitializeComponent();
}
