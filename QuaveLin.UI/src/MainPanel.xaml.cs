using QuaveLin.UI.Controls;
using QuaveLin.UI.Features;
using System.Windows.Controls;
using ManagedTDK;
using System.Windows;
using Prism.Events;
using Prism.Commands;
using MaterialDesignThemes.Wpf;
using Microsoft.Extensions.Logging;

namespace QuaveLin.UI
{
    /// <summary>
    /// Interaction logic for MainPanel.xaml
    /// </summary>
    public partial class MainPanel : UserControl
    {
        public MainPanel()
        {
            InitializeComponent();
        }

        #region Public Properties

        /// <summary>
        /// Gets the title bar control of the panel.
        /// </summary>
        public TitleBar TitleBarControl
        {
            get { return TitleBar; }
        }

        #endregion

    }
}
