/*
 * Code-behind for the firmware update view; InitializeComponent loads its XAML content.
 */
using System.Windows.Controls;

namespace QuaveLin.UI.FirmwareUpdates
{
    public partial class FirmwareUpdateView : UserControl
    {
        public FirmwareUpdateView()
        {
            InitializeComponent();
        }
    }
}
