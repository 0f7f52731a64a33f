using System.Windows;
using System.Windows.Controls;

namespace MetroGraphicsPackage
{
    public class AppBarButton : Button
    {
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(AppBarButton), new UIPropertyMetadata(""));
    }
}
