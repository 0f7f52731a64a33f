/*
 * WPF user control whose content is defined in paired XAML.
 */
namespace MetroGraphicsPackage
{
    using System.Windows.Controls;

    public partial class Home : UserControl
    {
        public Home()
        {


            // Builds the XAML-defined elements; named children are unset before this.
            InitializeComponent();
        }
    }
}
