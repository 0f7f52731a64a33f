using System.Windows;
using System.Windows.Controls;

namespace MetroGraphicsPackage
{
    /// <summary>
    /// Interaction logic for IconsView.xaml
    /// </summary>
    public partial class IconsView : UserControl
    {
        /// <summary>
        /// Code-behind adds no logic; the XAML defines the grid and content host.
        /// </summary>
        public IconsView()
        {
            // Must run first so MainGrid and MainContent exist before use.
            InitializeComponent();
        }
    }
}
