using Avalonia.Controls;
using Avalonia.Input;

using Britetia.ViewModels;

namespace Britetia.Avalonia.Views;

/// <summary>The room's furni as icons; the context menu acts on the selected ones.</summary>
public partial class RoomFurniGridView : UserControl
{
    public RoomFurniGridView() => InitializeComponent();

    private void OnContextRequested(object? sender, ContextRequestedEventArgs e)
    {
        if (DataContext is RoomFurniViewModel vm) vm.ContextSelection = FurniList.SelectedItems?.OfType<FurniViewModel>().ToList() ?? [];
    }
}
