/*
 * Whenever a GiftViewModel becomes the data context, sets the fadein class on GiftContents only
 * when the model isn't peeking.
 */
using Avalonia.Controls;

using Britetia.ViewModels;

namespace Britetia.Avalonia.Views;

public partial class GiftView : UserControl
{
    public GiftView()
    {
        InitializeComponent();
        DataContextChanged += OnDataContextChanged;
    }

    private void OnDataContextChanged(object? sender, System.EventArgs e)
    {
        // Null or other data contexts leave the class as it was.
        if (DataContext is GiftViewModel viewModel)
        {
            GiftContents.Classes.Set("fadein", !viewModel.IsPeeking);
        }
    }
}
