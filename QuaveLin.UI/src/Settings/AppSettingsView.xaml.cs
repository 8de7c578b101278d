/*
 * Code-behind for the settings control; it only loads its XAML.
 */
using System.Windows.Controls;

namespace QuaveLin.UI.Settings
{
    public partial class AppSettingsView : UserControl
    {
        public AppSettingsView()
        {
            InitializeComponent();
        }
    }
}
