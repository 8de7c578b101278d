/*
 * Code-behind for the secure erase control; it only loads its XAML.
 */
using System.Windows.Controls;

namespace QuaveLin.UI.SecureErases
{
    public partial class SecureEraseView : UserControl
    {
        public SecureEraseView()
        {
            InitializeComponent();
        }
    }
}
