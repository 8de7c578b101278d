/*
 * Code-behind for the SMART container control; it only loads its XAML.
 */
using System.Windows.Controls;

namespace QuaveLin.UI.Smarts
{
    public partial class SmartContainerView : UserControl
    {
        public SmartContainerView()
        {
            InitializeComponent();
        }
    }
}
