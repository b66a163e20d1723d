/*
 * Avalonia user control whose constructor loads its markup-defined layout.
 */
using Avalonia;
using Avalonia.Controls;

namespace Britetia.Avalonia.Views
{
    public partial class RoomBansView : UserControl
    {
        public RoomBansView()
        {
            InitializeComponent();
        }
    }
}
