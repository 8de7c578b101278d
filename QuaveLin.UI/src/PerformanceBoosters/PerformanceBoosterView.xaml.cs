using System.Windows.Controls;

namespace QuaveLin.UI.PerformanceBoosters
{
    public partial class PerformanceBoosterView : UserControl
    {
        /// <summary>
        /// Only initialises the component; layout and bindings live in the XAML.
        /// </summary>
        public PerformanceBoosterView()
        {
            InitializeComponent();
        }
    }
}
