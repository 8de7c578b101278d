using System.Windows.Controls;

namespace QuaveLin.UI.Identifies
{
    public partial class IdentifyView : UserControl
    {
        /// <summary>
        /// Only initialises the component; layout and bindings live in the XAML.
        /// </summary>
        public IdentifyView()
        {
            InitializeComponent();
        }
    }
}
