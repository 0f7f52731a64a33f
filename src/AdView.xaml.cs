/*
 * Shows and hides hover popups beside buttons, and opens web pages or a mail message when buttons
 * are clicked. Each mouse-move handler finds a Popup in this control's own resources by key,
 * attaches it to the button under the pointer and opens it to the right. The matching leave
 * handler finds the same popup by the same key and closes it. The handlers keep no fields, so the
 * only state they share is the open or closed state of those resource popups. Each click handler
 * hands a fixed address to the operating system shell, which opens it in the default browser or
 * mail client.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Diagnostics;
namespace MetroGraphicsPackage
{
    /// <summary>
    /// Interaction logic for AdView.xaml
    /// </summary>
    public partial class AdView
    {
        public AdView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on every move over the button. The !IsOpen guard keeps an open tip from being
        /// placed and opened again each time.
        /// </summary>
        private void Button_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The cast uses 'as', so a sender that is not a FrameworkElement gives a null button
            // rather than an exception.
            FrameworkElement button = sender as FrameworkElement;
            // The indexer looks only in this control's own dictionary. A missing key, or a
            // resource that is not a Popup, gives null, and the guard below then skips the handler
            // entirely.
            Popup tip = this.Resources["directtrac"] as Popup;
            if (tip != null && !tip.IsOpen)
            {
                // The target and placement are set before IsOpen so the popup opens next to the
                // button now under the pointer.
                tip.PlacementTarget = button;
                tip.Placement = PlacementMode.Right;
                tip.IsOpen = true;
            }
        }

        /// <summary>
        /// Pairs with Button_MouseMove and uses the same resource key, so both handlers act on the
        /// same popup instance.
        /// </summary>
        private void Button_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Popup tip = this.Resources["directtrac"] as Popup;
            if (tip != null && tip.IsOpen)
            {
                tip.IsOpen = false;
            }
        }

        /// <summary>
        /// Same show pattern as Button_MouseMove, but for the popup under the "feedbackpop" key.
        /// </summary>
        private void Button_MouseMove_1(object sender, MouseEventArgs e)
        {
            FrameworkElement button = sender as FrameworkElement;
            Popup tip = this.Resources["feedbackpop"] as Popup;
            if (tip != null && !tip.IsOpen)
            {
                tip.PlacementTarget = button;
                tip.Placement = PlacementMode.Right;
                tip.IsOpen = true;
            }
        }

        /// <summary>
        /// Closes the popup opened by Button_MouseMove_1 once the pointer leaves the button.
        /// </summary>
        private void Button_MouseLeave_1(object sender, MouseEventArgs e)
        {
            Popup tip = this.Resources["feedbackpop"] as Popup;
            if (tip != null && tip.IsOpen)
            {
                tip.IsOpen = false;
            }
        }
        /// <summary>
        /// Same show pattern, but for the popup stored under "twitter".
        /// </summary>
        private void Button_MouseMove_2(object sender, MouseEventArgs e)
        {
            FrameworkElement button = sender as FrameworkElement;
            Popup tip = this.Resources["twitter"] as Popup;
            if (tip != null && !tip.IsOpen)
            {
                tip.PlacementTarget = button;
                tip.Placement = PlacementMode.Right;
                tip.IsOpen = true;
            }
        }
        private void Button_MouseLeave_2(object sender, MouseEventArgs e)
        {
            Popup tip = this.Resources["twitter"] as Popup;
            if (tip != null && tip.IsOpen)
            {
                tip.IsOpen = false;
            }
        }
        /// <summary>
        /// Same show pattern, but for the popup stored under "facebookpop".
        /// </summary>
        private void Button_MouseMove_3(object sender, MouseEventArgs e)
        {
            FrameworkElement button = sender as FrameworkElement;
            Popup tip = this.Resources["facebookpop"] as Popup;
            if (tip != null && !tip.IsOpen)
            {
                tip.PlacementTarget = button;
                tip.Placement = PlacementMode.Right;
                tip.IsOpen = true;
            }
        }

        private void Button_MouseLeave_3(object sender, MouseEventArgs e)
        {
            Popup tip = this.Resources["facebookpop"] as Popup;
            if (tip != null && tip.IsOpen)
            {
                tip.IsOpen = false;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Passing an address string to Process.Start leaves it to the shell's file
            // association, which opens the page in the default browser.
            Process.Start("http://www.vendor.example/support/all");
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // string.Format inserts the recipient and subject into a mailto URI, so the default
            // mail client opens with both fields already filled in.
            Process.Start(string.Format("mailto:{0}?subject={1}", "feedback@vendor.example", "Metro Studio Feedback"));
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            Process.Start("http://twitter.com/#!/examplevendor");
        }

        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            Process.Start("https://www.facebook.com/examplevendor");
        }

        private void Button_Click_4(object sender, RoutedEventArgs e)
        {
            Process.Start("http://www.youtube.com/user/examplevendor");
        }

        /// <summary>
        /// Unlike the others, this has no IsOpen check. It reassigns the target and reopens the tip
        /// on every move.
        /// </summary>
        private void Button_MouseMove_4(object sender, MouseEventArgs e)
        {
            FrameworkElement button = sender as FrameworkElement;
            Popup tip = this.Resources["youtube"] as Popup;
            if (tip != null)
            {
                tip.PlacementTarget = button;
                tip.Placement = PlacementMode.Right;
                tip.IsOpen = true;
            }
        }

        /// <summary>
        /// Closes the popup that Button_MouseMove_4 reopens on every move.
        /// </summary>
        private void Button_MouseLeave_4(object sender, MouseEventArgs e)
        {
            Popup tip = this.Resources["youtube"] as Popup;
            if (tip != null && tip.IsOpen)
            {
                tip.IsOpen = false;
            }
        }
    }
}
