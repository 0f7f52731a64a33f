/*
 * Shows a modal message dialog with a title, a message, optional buttons and an optional progress
 * state, all held in dependency properties that the markup binds to. Each button handler and the
 * Escape and Return keys set DialogResult and then close the window. Setting DialogResult requires
 * the window to have been opened with ShowDialog. The Yes and No buttons also set closeDialog to
 * true on an IconProjectDialog when it sits at index 1 of the application's window list, and
 * Cancel sets it to false. The owner can then read both the result and that flag.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace MetroGraphicsPackage
{
    /// <summary>
    /// Interaction logic for IconMessage.xaml
    /// </summary>
    public partial class IconMessage : IconDialogWindow
    {
        /// <summary>
        /// Each property registers a default that applies until the caller sets a value: an empty
        /// title and message, a visible close button, both buttons shown, a transparent fill and no
        /// progress.
        /// </summary>
        public static readonly DependencyProperty TitleStringProperty = DependencyProperty.Register("TitleString",
                                                                                              typeof (string),
                                                                                              typeof (IconMessage),
                                                                                              new UIPropertyMetadata(""));

        public static readonly DependencyProperty CloseButtonVisibilityProperty =
            DependencyProperty.Register("CloseButtonVisibility", typeof(Visibility),
                                        typeof(IconMessage), new UIPropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty ShowButton1Property = DependencyProperty.Register("ShowButton1",
                                                                                              typeof(bool),
                                                                                              typeof(IconMessage),
                                                                                              new UIPropertyMetadata(true));
        public static readonly DependencyProperty ShowButton2Property = DependencyProperty.Register("ShowButton2",
                                                                                              typeof(bool),
                                                                                              typeof(IconMessage),
                                                                                              new UIPropertyMetadata(true));
        public static readonly DependencyProperty FillProperty = DependencyProperty.Register("Fill",
                                                                                              typeof(System.Windows.Media.Brush),
                                                                                              typeof(IconMessage),
                                                                                              new UIPropertyMetadata(System.Windows.Media.Brushes.Transparent));
        public static readonly DependencyProperty ShowProgressProperty = DependencyProperty.Register("ShowProgress",
                                                                                              typeof(bool),
                                                                                              typeof(IconMessage),
                                                                                              new UIPropertyMetadata(false));
        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register("Message",
                                                                                              typeof(string),
                                                                                              typeof(IconMessage),
                                                                                              new UIPropertyMetadata(""));

        public IconMessage()
        {
            InitializeComponent();
        }

        private void ClickYes(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            // Only the window at index 1 is checked. If an IconProjectDialog is open at any other
            // index, it is not flagged.
            if (App.Current.Windows.Count > 1 && App.Current.Windows[1] is IconProjectDialog)
            {
                var dialog = App.Current.Windows[1] as IconProjectDialog;
                dialog.closeDialog = true;
            } 
            Close();
        }

        /// <summary>
        /// The result depends on the button layout. When ShowButton1 is false, this button is the
        /// only one left to confirm with, so it returns true. With the default ShowButton1 = true,
        /// it returns false.
        /// </summary>
        private void ClickNo(object sender, RoutedEventArgs e)
        {
            if (!ShowButton1)
            {
                DialogResult = true;
            }
            else
            {
                DialogResult = false;
            }
            // Both No and Yes ask the project dialog to close. Only Cancel asks it to stay open.
            if (App.Current.Windows.Count > 1 && App.Current.Windows[1] is IconProjectDialog)
            {
                var dialog = App.Current.Windows[1] as IconProjectDialog;
                dialog.closeDialog = true;
            } 
            Close();
        }

        protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            // While ShowProgress is true, Escape and Return both fall through to the base handler,
            // so the keyboard cannot dismiss the dialog during progress. The key paths never
            // change closeDialog on the project dialog.
            if (e.Key == System.Windows.Input.Key.Escape && (!ShowProgress))
            {
                DialogResult = false;
                // Marking the event handled stops the same key press from also reaching a focused
                // button inside the dialog.
                e.Handled = true;
                Close();
            }
            else if (e.Key == System.Windows.Input.Key.Return && (!ShowProgress))
            {
                DialogResult = true;
                e.Handled = true;
                Close();
            }
            // This runs on every path, including after Close, so the base class always sees the
            // key.
            base.OnPreviewKeyDown(e);
        }

        public string TitleString
        {
            get { return (string)this.GetValue(TitleStringProperty); }
            set { this.SetValue(TitleStringProperty, value); }
        }

        public Visibility CloseButtonVisibility
        {
            get { return (Visibility)GetValue(CloseButtonVisibilityProperty); }
            set { SetValue(CloseButtonVisibilityProperty, value); }
        }
        public bool ShowButton1
        {
            get { return (bool)this.GetValue(ShowButton1Property); }
            set { this.SetValue(ShowButton1Property, value); }
        }
        public bool ShowButton2
        {
            get { return (bool)this.GetValue(ShowButton2Property); }
            set { this.SetValue(ShowButton2Property, value); }
        }
        public Brush Fill
        {
            get { return (Brush)this.GetValue(FillProperty); }
            set { this.SetValue(FillProperty, value); }
        }
        public bool ShowProgress
        {
            get { return (bool)this.GetValue(ShowProgressProperty); }
            set { this.SetValue(ShowProgressProperty, value); }
        }
        public string Message
        {
            get { return (string)this.GetValue(MessageProperty); }
            set { this.SetValue(MessageProperty, value); }
        }

        /// <summary>
        /// This is the only path that sets closeDialog to false, which tells a project dialog at
        /// index 1 to stay open while this dialog returns false.
        /// </summary>
        private void ClickCancel(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            if (App.Current.Windows.Count > 1 && App.Current.Windows[1] is IconProjectDialog)
            {
                var dialog = App.Current.Windows[1] as IconProjectDialog;
                dialog.closeDialog = false;
            } 
            Close();
        }
    }

}
