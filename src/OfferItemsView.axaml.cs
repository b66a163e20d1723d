/*
 * Code-behind for a user control that builds its markup-defined content and prints each number box
 * value change to the console.
 */
using System;
using Avalonia.Controls;
using FluentAvalonia.UI.Controls;
using FluentAvalonia.UI.Input;

using Britetia.Avalonia.Behaviors;

namespace Britetia.Avalonia.Views;

public partial class OfferItemsView : UserControl
{
    public OfferItemsView()
    {
        InitializeComponent();
    }

    private void OnValueChanged(FANumberBox box, FANumberBoxValueChangedEventArgs e)
    {
        // A step from 3 to 4 prints "3 -> 4".
        Console.WriteLine($"{e.OldValue} -> {e.NewValue}");
    }
}
