using System.Windows.Controls;

namespace QuaveLin.UI.DiagnosticScans
{
    /// <summary>
    /// Interaction logic for DiagnosticScanView.xaml
    /// </summary>
    public partial class DiagnosticScanView : UserControl
    {
        public DiagnosticScanView()
        {
            // Loads the XAML markup for this view; it must run before any named element in the
            // markup is touched.
            InitializeComponent();
        }
    }
}
