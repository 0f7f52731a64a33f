using System.Windows;
using System.Windows.Controls;

namespace MetroGraphicsPackage
{
    public class IconBox : ListBox
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new IconBoxItem() { iconBox = this };
        }

        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.Register("IsEditable", typeof(bool), typeof(IconBox), new UIPropertyMetadata(false));
    }
}
