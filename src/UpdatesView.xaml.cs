/*
 * Plays storyboards from this control's resources, shows or hides a progress element, closes the
 * Popup that hosts it and opens a stored link. RunProgress saves its storyboard in a field so that
 * StopProgress can stop that same instance. Calling StopProgress before RunProgress only hides the
 * element.
 */
using System.Windows;
using System.Windows.Media.Animation;
using System.Diagnostics;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
namespace MetroGraphicsPackage
{
    /// <summary>
    /// Interaction logic for UpdatesView.xaml
    /// </summary>
    public partial class UpdatesView
    {
        Storyboard story;
        internal string link;

        public UpdatesView()
        {
            InitializeComponent();
        }

        public void RunStory()
        {
            ((Storyboard)this.Resources["Storyboard1"]).Begin();
        }
        public void RunProgress()
        {
            this.progress.Visibility = System.Windows.Visibility.Visible;
            this.story = (Storyboard)this.Resources["Storyboard3"];
            story.Begin();
        }
        public void StopProgress()
        {
            if (story != null)
                story.Stop();
            this.progress.Visibility = System.Windows.Visibility.Hidden;
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The popup closes only when this control is the direct child of a Popup. In any other
            // host, the click does nothing.
            Popup popup = this.Parent as Popup;
            if (popup != null)
            {
                popup.IsOpen = false;
            }
        }

        private void Navigate(object sender, RoutedEventArgs e)
        {
            // Nothing happens while link is null. Otherwise the shell opens the link with its
            // default handler.
            if (this.link != null)
                Process.Start(this.link);
            
        }
    }
}
