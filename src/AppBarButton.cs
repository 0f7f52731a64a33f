using System.Windows;
using System.Windows.Controls;

namespace MetroGraphicsPackage
{
    /// <summary>
    /// A button of the project dialog's app bar: its content drawn in a circle with its Text
    /// under it; the look is the style keyed to this type in Themes/Generic.xaml.
    /// </summary>
    public class AppBarButton : Button
    {
        public AppBarButton()
        {
            this.DefaultStyleKey = typeof(AppBarButton);
        }

        /// <summary>
        /// The label shown under the content.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(AppBarButton), new UIPropertyMetadata(""));
    }
}
