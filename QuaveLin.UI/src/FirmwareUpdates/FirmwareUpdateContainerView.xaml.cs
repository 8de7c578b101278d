using System.Windows.Controls;

namespace QuaveLin.UI.FirmwareUpdates
{
    public partial class FirmwareUpdateContainerView : UserControl
    {
        /// <summary>
        /// Only initialises the component; layout and bindings live in the XAML.
        /// </summary>
        public FirmwareUpdateContainerView()
        {
            InitializeComponent();
        }
    }
}
