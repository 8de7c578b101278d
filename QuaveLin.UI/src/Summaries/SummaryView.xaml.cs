using System.Windows.Controls;

namespace QuaveLin.UI.Summaries
{
    /// <summary>
    /// A <see cref="UserControl"/> that displays the SummaryView module for a given Summary feature, 
    /// including information about the device, firmware, temperature, capcacity, and if supported,
    /// also manages its view model to allow for refreshing and changing the led.
    /// </summary>
    public partial class SummaryView : UserControl
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public SummaryView()
        {
            InitializeComponent();
        }
    }
}
