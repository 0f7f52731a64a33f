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
    }
}
