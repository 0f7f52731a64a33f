using System.Windows.Controls;

namespace MetroGraphicsPackage
{
    public partial class IconProjectView : UserControl
    {
        public IconProjectView()
        {
            InitializeComponent();
        }

        public Viewbox GetXAML()
        {
            return null;
        }
    }
}
