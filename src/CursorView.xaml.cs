using System.Windows.Controls;

namespace MetroGraphicsPackage
{
    /// <summary>
    /// Interaction logic for CursorView.xaml
    /// </summary>
    public partial class CursorView : Grid
    {
        /// <summary>
        /// Code-behind only loads the XAML layout for this Grid.
        /// </summary>
        public CursorView()
        {
            InitializeComponent();
        }
    }
}
