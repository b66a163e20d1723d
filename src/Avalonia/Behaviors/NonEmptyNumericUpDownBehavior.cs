using Avalonia.Controls;
using Avalonia.Threading;
using Avalonia.Xaml.Interactivity;

namespace Britetia.Avalonia.Behaviors;

/// <summary>Keeps a NumericUpDown from being left empty: a cleared value goes back to the last one (or Minimum).</summary>
public class NonEmptyNumericUpDownBehavior : Behavior<NumericUpDown>
{
    private decimal? _last;

    protected override void OnAttached()
    {
        base.OnAttached();
        _last = AssociatedObject!.Value;
        AssociatedObject.ValueChanged += OnValueChanged;
    }

    protected override void OnDetaching()
    {
        AssociatedObject!.ValueChanged -= OnValueChanged;
        base.OnDetaching();
    }

    private void OnValueChanged(object? sender, NumericUpDownValueChangedEventArgs e)
    {
        if (e.NewValue is { } value) _last = value;
        else if (sender is NumericUpDown n) Dispatcher.UIThread.Post(() => n.Value = _last ?? n.Minimum);
    }
}
