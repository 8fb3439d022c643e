using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace BelviLix.Plugins.UI.Views
{
    /// <summary>
    /// This is a host base class inherited from UserControls, which hosts the ahu
    /// system selection user control.
    /// </summary>
    public partial class SystemSelectionView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SystemSelectionView"/> class.
        /// </summary>
        public SystemSelectionView()
        {
            InitializeComponent();
        }
    }
}
