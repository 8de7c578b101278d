/*
 * The code-behind for the diagnostic scan container view; it only loads the XAML.
 */
using System.Windows.Controls;

namespace QuaveLin.UI.DiagnosticScans
{
    /// <summary>
    /// Interaction logic for DiagnosticScanContainerView.xaml
    /// </summary>
    public partial class DiagnosticScanContainerView : UserControl
    {
        public DiagnosticScanContainerView()
        {
            InitializeComponent();
        }
    }
}
