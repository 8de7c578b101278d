using System.Windows.Controls;

namespace QuaveLin.UI.Summaries
{
    /// <summary>
    /// A <see cref="UserControl"/> that displays a list of <see cref="SummaryViewModel"/> for
    /// all of the device supporting this feature. It shows a container of all the devices with
    /// that support.
    /// </summary>
    public partial class SummaryContainerView : UserControl
    {
        /// <summary>
        /// The default constructor.
        /// <remarks>
        /// Also inits the component.
        /// </remarks>
        /// </summary>
        public SummaryContainerView()
        {
            InitializeComponent();
        }
    }
}
