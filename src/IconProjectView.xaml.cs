using System.Windows.Controls;

namespace MetroGraphicsPackage
{
    /// <summary>
    /// One icon (the DataContext) drawn as it is copied and exported: MainGrid is CustomSize px
    /// square and follows every settings change by binding. It also works when created in code and
    /// laid out off-screen.
    /// </summary>
    public partial class IconProjectView : UserControl
    {
        public IconProjectView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A Viewbox the icon's size holding a copy of MainGrid. The copy holds the current values
        /// in place of the bindings, so XamlWriter can save it.
        /// </summary>
        public Viewbox GetXAML()
        {
            return new Viewbox()
            {
                Width = this.MainGrid.Width,
                Height = this.MainGrid.Height,
                Child = IconUtils.Clone(this.MainGrid) as Grid
            };
        }
    }
}
