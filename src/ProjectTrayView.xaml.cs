using System.Windows.Controls;

namespace MetroGraphicsPackage
{
    public partial class ProjectTrayView : UserControl
    {
        public ProjectTrayView()
        {
            InitializeComponent();
        }
    }
}
