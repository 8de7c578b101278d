using System.Windows.Controls;

namespace QuaveLin.UI.FirmwareUpdates
{
    public partial class WarningPrompt : UserControl
    {
        /// <summary>
        /// Only initialises the prompt content defined in XAML.
        /// </summary>
        public WarningPrompt()
        {
            InitializeComponent();
        }
    }
}
