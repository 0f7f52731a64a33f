using System.Windows.Controls;

namespace MetroGraphicsPackage
{
    public partial class IconPackView : UserControl
    {
        public IconPackView()
        {
            InitializeComponent();
        }
    }
}
