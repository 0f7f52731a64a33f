/*
 * Window whose appearance comes from a theme style keyed by its own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace MetroGraphicsPackage
{
    public class IconDialogWindow : Window
    {
        public IconDialogWindow()
        {
            this.DefaultStyleKey = typeof(IconDialogWindow);
        }
    }
}
