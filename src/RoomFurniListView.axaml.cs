/*
 * Code-behind for a furniture data grid: once loaded it sorts the second column ascending, and on
 * a context-menu request it hands the grid's current selection to the view model.
 */
using System.ComponentModel;
using System.Linq;

using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;

using Britetia.ViewModels;

namespace Britetia.Avalonia.Views;

public partial class RoomFurniListView : UserControl
{
    public RoomFurniListView()
    {
        InitializeComponent();
    }

    protected override void OnLoaded(RoutedEventArgs e)
    {
        base.OnLoaded(e);
        DataGridFurni.Columns[1].Sort(ListSortDirection.Ascending);
    }

    private void OnContextRequested(object? sender, ContextRequestedEventArgs e)
    {
        if (DataContext is not RoomFurniViewModel vm)
            return;

        // Non-FurniViewModel rows are dropped, and ToList takes a snapshot of the selection as it
        // stands when the menu opens.
        vm.ContextSelection = DataGridFurni.SelectedItems.OfType<FurniViewModel>().ToList();
    }
}
