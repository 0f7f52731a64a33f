/*
 * Plays the control's "load" storyboard each time it is loaded, and closes the Popup that directly
 * hosts it when cancel is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace MetroGraphicsPackage
{ /// <summary>
    /// This class will show the notification popup
    /// </summary>
    public partial class NotifyView : UserControl
    {
        /// <summary>
        /// Constructor for the NotifyView class
        /// </summary>
        public NotifyView()
        {
            this.InitializeComponent();
            // Subscribed after InitializeComponent, so the handler can use resources the markup
            // defines.
            this.Loaded += new RoutedEventHandler(NotifyView_Loaded);
        }
        private void NotifyView_Loaded(object sender, RoutedEventArgs e)
        {
            ((Storyboard)this.Resources["load"]).Begin();
        }
        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            // If the parent is anything other than a Popup, the click does nothing.
            if (this.Parent is System.Windows.Controls.Primitives.Popup)
                ((System.Windows.Controls.Primitives.Popup)this.Parent).IsOpen = false;
        }

    }
}
