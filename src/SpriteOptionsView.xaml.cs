/*
 * Code-behind for the sprite options panel: once the control is loaded it takes its DataContext as
 * SpriteSettings, then the toggle button sets the background and clicks on a StackPanel switch the
 * orientation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace MetroGraphicsPackage
{
    /// <summary>
    /// Interaction logic for SpriteOptionsView.xaml
    /// </summary>
    public partial class SpriteOptionsView : UserControl
    {
        /// <summary>
        /// Assigned in the Loaded handler, so both event handlers need Loaded to have run first.
        /// </summary>
        SpriteSettings settings;
        public SpriteOptionsView()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(SpriteOptionsView_Loaded);
        }

        void SpriteOptionsView_Loaded(object sender, RoutedEventArgs e)
        {
            settings = this.DataContext as SpriteSettings;
            btn.Click += new RoutedEventHandler(btn_Click);
        }

        void btn_Click(object sender, RoutedEventArgs e)
        {
            // Checked gives a White background and unchecked gives Transparent.
            settings.Background = btn.IsChecked.Value ? Brushes.White : Brushes.Transparent;
        }

        private void StackPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Each click flips the orientation and plays a storyboard from the control's
            // Resources: Vertical becomes Horizontal with "Left", and anything else becomes
            // Vertical with "Right".
            if (settings.Orientation == System.Windows.Controls.Orientation.Vertical)
            {
                settings.Orientation = System.Windows.Controls.Orientation.Horizontal;
                (Resources["Left"] as Storyboard).Begin();
            }
            else
            {
                settings.Orientation = System.Windows.Controls.Orientation.Vertical;
                (Resources["Right"] as Storyboard).Begin();
            }
        }
    }
}
