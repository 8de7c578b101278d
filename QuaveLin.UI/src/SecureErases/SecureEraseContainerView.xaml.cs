/*
 * Code-behind for a WPF user control whose constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace QuaveLin.UI.SecureErases
{
    public partial class SecureEraseContainerView : UserControl
    {
        public SecureEraseContainerView()
        {
            InitializeComponent();
        }
    }
}
