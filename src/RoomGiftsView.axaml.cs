/*
 * Records which gift a context request came from: it stores the raising element's GiftViewModel as
 * the room view model's TargetGift, or clears TargetGift when the element holds no gift.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Markup.Xaml;

using Britetia.ViewModels;
using Britetia.Avalonia.Controls;
using Britetia.Avalonia.Framework;

namespace Britetia.Avalonia.Views;

public partial class RoomGiftsView : UserControl
{
    public RoomGiftsView()
    {
        InitializeComponent();
    }

    private void OnContextRequested(object? source, ContextRequestedEventArgs e)
    {
        if (DataContext is not RoomGiftsViewModel vm)
            return;

        if (e.Source is IDataContextProvider provider &&
            provider.DataContext is GiftViewModel giftVm)
        {
            vm.TargetGift = giftVm;
        }
        else
        {
            // Clearing keeps a gift targeted by an earlier request from carrying over.
            vm.TargetGift = null;
        }
    }
}
