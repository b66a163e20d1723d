/*
 * A toggle split button that is styled as a SplitButton and whose IsChecked bindings default to
 * two-way.
 */
using Avalonia.Controls;
using Avalonia.Data;

namespace Britetia.Avalonia.Controls;

/// <summary>A ToggleSplitButton whose IsChecked binds two-way by default.</summary>
public class BoundToggleSplitButton : ToggleSplitButton
{
    static BoundToggleSplitButton() =>
        IsCheckedProperty.OverrideMetadata<BoundToggleSplitButton>(new(defaultBindingMode: BindingMode.TwoWay));

    protected override Type StyleKeyOverride => typeof(SplitButton);
}
