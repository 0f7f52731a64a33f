using System.Windows.Controls;

namespace MetroGraphicsPackage
{
    /// <summary>
    /// Interaction logic for DragVisualView.xaml
    /// </summary>
    public partial class DragVisualView : ContentControl
    {
        /// <summary>
        /// Code-behind only loads the XAML layout for this ContentControl.
        /// </summary>
        public DragVisualView()
        {
            InitializeComponent();
        }
    }
}
