using System;
using System.Windows;
using System.Windows.Input;

namespace MetroGraphicsPackage
{
    /// <summary>
    /// The dialog of one icon (the DataContext, set by Icon.OpenDialog): its view, its properties,
    /// copy, export and save. While it is open the main window is dimmed by its overlay.
    /// </summary>
    public partial class IconDialog : IconDialogWindow
    {
        public IconDialog()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(IconDialog_Loaded);
            this.Closed += new EventHandler(IconDialog_Closed);
        }

        void IconDialog_Loaded(object sender, RoutedEventArgs e)
        {
            ((Shell)Application.Current.MainWindow).overlay.Visibility = Visibility.Visible;
        }

        void IconDialog_Closed(object sender, EventArgs e)
        {
            ((Shell)Application.Current.MainWindow).overlay.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// The window has no chrome, so it is moved by dragging its title area.
        /// </summary>
        private void Drag(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void CloseDialog(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
