/*
 * User control that turns a click handler into its own CloseClick event, so the host decides how
 * to dismiss it.
 */
using System.Windows;
using System.Windows.Controls;

namespace MetroGraphicsPackage
{
    public partial class About : UserControl
    {
        public About()
        {
            this.InitializeComponent();
        }

        public event RoutedEventHandler CloseClick;

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (CloseClick != null)
            {
                // Sends the control, not the clicked button, as sender, with fresh empty event
                // arguments.
                CloseClick(this, new RoutedEventArgs());
            }
        }
    }
}
