/*
 * Hosts the main window with custom chrome and keeps a small XML configuration file under the
 * user's application-data folder. On load it restores the view model's folder path, copy mode and
 * default icon settings, counts launches to decide when to show a social-page prompt, and starts a
 * background update check. On closing it writes those values back. Every reader loads the file
 * fresh, and every writer seeds a bare IconProjects root if the file is absent, then loads, edits
 * one part and saves, so separate saves don't overwrite each other. A single shared popup field
 * holds whichever update popup is current, and the window's focus, state, click and key handlers
 * close it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Shell;
using System.Xml.Linq;
using System.Reflection;
using System.Diagnostics;
using System.Threading;
using System.ServiceModel;

namespace MetroGraphicsPackage
{
    /// <summary>
    /// Interaction logic for Shell.xaml
    /// </summary>
    public partial class Shell : Window
    {
        /// <summary>
        /// Routed commands for the custom caption buttons, bound to the static handlers in
        /// OnInitialized.
        /// </summary>
        public static readonly RoutedUICommand CloseCommand = new RoutedUICommand("Close", "Close", typeof(Shell));
        public static readonly RoutedUICommand MinCommand = new RoutedUICommand("Minimize", "Minimize", typeof(Shell));
        public static readonly RoutedUICommand MaxCommand = new RoutedUICommand("Maximize", "Maximize", typeof(Shell));
        public static readonly RoutedUICommand RestoreCommand = new RoutedUICommand("Restore", "Restore", typeof(Shell));
        /// <summary>
        /// The one configuration file that every Get and Set method below reads and writes; its
        /// root element is IconProjects.
        /// </summary>
        private string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\ExampleVendor\Metro Studio\Project Configuration\ProjectConfig.dat";
        /// <summary>
        /// Null until the constructor has read the menu drop alignment, then set to 1 as a marker.
        /// </summary>
        private Nullable<int> GotMenuDropAlignment = null;
        /// <summary>
        /// System menu drop alignment as a string; "1" means right-aligned and selects the larger
        /// horizontal offsets for the popups below.
        /// </summary>
        private string MenuDropAlignment;
        /// <summary>
        /// Default icon settings restored on load and written back on closing when not null.
        /// </summary>
        internal IconSettings settings;
        private Popup about;
        private About aboutwindow;
        /// <summary>
        /// The most recent update-check worker; cancel_Click aborts whichever thread was started
        /// last.
        /// </summary>
        private Thread thread;
        /// <summary>
        /// The update popup, shared by the startup check and the manual check; each check replaces
        /// it.
        /// </summary>
        private Popup popup;
        private Popup facebookPopup;
        private NotifyView bottomview;
        private UpdatesView topview;

        public Shell()
        {
            this.InitializeComponent();
            // Reads the alignment and sets the marker so it isn't fetched a second time.
            if (GotMenuDropAlignment == null)
            {
                MenuDropAlignment = IconUtils.GetMenuDropAlignment();
                GotMenuDropAlignment = 1;
            }
            this.Loaded += new RoutedEventHandler(Shell_Loaded);
            this.Deactivated += new EventHandler(Shell_Deactivated);
            this.StateChanged += new EventHandler(Shell_StateChanged);
            this.Closing += new System.ComponentModel.CancelEventHandler(Shell_Closing);
        }

        static Shell()
        {
            // Overrides the inherited metadata so every FrameworkElement waits 1000 ms before
            // showing a tooltip; this runs once per type, before any Shell is created.
            ToolTipService.InitialShowDelayProperty.OverrideMetadata(typeof(FrameworkElement),
                                                                     new FrameworkPropertyMetadata(1000, FrameworkPropertyMetadataOptions.Inherits));
        }

        //Saving tray project path and settings on closing
        private void Shell_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Each setter reloads and saves the file on its own, so these three writes stack
            // rather than replace one another.
            ViewModel viewmodel = this.DataContext as ViewModel;
            if (viewmodel != null)
            {
                viewmodel.SetFolderPath();
                SetCopySettings(viewmodel.CopySetting);
                if (settings != null)
                    SetDefaultSettings(settings);
            }
        }

        private void Shell_Deactivated(object sender, EventArgs e)
        {
            // Closes the update popup so it doesn't float over other applications when the window
            // loses focus.
            if (popup != null)
                popup.IsOpen = false;
        }

        private void Shell_StateChanged(object sender, EventArgs e)
        {
            // Minimizing or maximizing moves the placement target, so the popup is closed rather
            // than left detached.
            if (popup != null)
                popup.IsOpen = false;
        }

        private void Shell_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel viewmodel = this.DataContext as ViewModel;
            if (viewmodel != null)
                viewmodel.GetFolderPath();
            pack.icons.Focus();
            thread = new Thread(delegate()
            {
                // Runs off the UI thread; any UI work it does is sent back through the Dispatcher.
                CheckUpdatesOnBottom();                
            });
            // A background thread does not keep the process alive after the window closes.
            thread.IsBackground = true;
            // The apartment state must be set before Start, or it throws.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Launch counter: no stored value gives 2; 2, 3 and 4 are incremented; at 5 the prompt
            // shows and the count resets to 1 if the alert flag is true, while a false flag leaves
            // it at 5 and nothing shows.
            int? count = GetLoadCount();
            if (count != null)
            {
                if (count.Value == 5)
                {
                    if (GetFacebookAlert())
                    {
                        // Loaded priority defers the popup until layout has run, so its placement
                        // target has a position.
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new ThreadStart(ShowFacebookAlert));
                        SetLoadCount(1);
                    }
                }
                else
                {
                    SetLoadCount(count.Value + 1);
                }
            }
            else
            {
                SetLoadCount(2);
            }
            // Restores the copy mode, which defaults to Normal when none is stored.
            viewmodel.CopySetting = GetCopySettings();
            IconSettings defaultsettings = GetDefaultSettings();
            if (defaultsettings != null)
                this.settings = defaultsettings;
        }

        //Setting copysettings to project config file
        public void SetCopySettings(CopySettings settings)
        {
            if (!Directory.Exists(Path.GetDirectoryName(path)))
                Directory.CreateDirectory(Path.GetDirectoryName(path));
            XDocument doc = null;
            XElement El = null;
            if (!File.Exists(path))
            {
                doc = new XDocument();
                El = new XElement(XName.Get("IconProjects"));
                doc.Add(El);
                doc.Save(path);
            }
            XDocument document = XDocument.Load(path);
            XElement element = document.Descendants(XName.Get("IconProjects")).FirstOrDefault();
            if (element != null)
                element.SetAttributeValue(XName.Get("CopySettings"), settings);
            document.Save(path);
        }

        /// <summary>
        /// Rebuilds IconSettings from the first DefaultSettings element by matching each attribute
        /// name to a property and converting its text with the view model's Cast. It returns null
        /// when the file or the element is missing.
        /// </summary>
        public IconSettings GetDefaultSettings()
        {
            if (File.Exists(path))
            {
                ViewModel viewmodel = this.DataContext as ViewModel;
                XDocument document = XDocument.Load(path);
                foreach (XElement El in document.Descendants("IconProjects"))
                {
                    foreach (XElement defaults in El.Descendants("DefaultSettings"))
                    {
                        IconSettings settings = new IconSettings();
                        foreach (var attribute in defaults.Attributes())
                        {
                            // Attribute reading stops at a CopySetting attribute, so anything
                            // after it is left at its default.
                            if (attribute.Name.ToString() == "CopySetting")
                                break;
                            if (attribute.Name.ToString() == "Padding")
                            {
                                // Padding is converted to double explicitly instead of going
                                // through reflection.
                                settings.Padding = (double)viewmodel.Cast(defaults.Attribute("Padding").Value, typeof(double));
                                continue;
                            }
                            PropertyInfo property = typeof(IconSettings).GetProperty(attribute.Name.ToString());
                            // Properties of type IconCommand are skipped, since a command can't be
                            // rebuilt from attribute text.
                            if (property.PropertyType != typeof(IconCommand))
                                property.SetValue(settings, viewmodel.Cast(defaults.Attribute(property.Name).Value, property.PropertyType), null);
                        }
                        // Only the first DefaultSettings element is used; the loops never get past
                        // it.
                        return settings;
                    }
                }
            }
            return null;
        }

        //Setting default icon settings to project config file
        public void SetDefaultSettings(IconSettings settings)
        {
            if (!Directory.Exists(Path.GetDirectoryName(path)))
                Directory.CreateDirectory(Path.GetDirectoryName(path));
            XDocument doc = null;
            XElement El = null;
            if (!File.Exists(path))
            {
                doc = new XDocument();
                El = new XElement(XName.Get("IconProjects"));
                doc.Add(El);
                doc.Save(path);
            }
            XDocument document = XDocument.Load(path);
            XElement element = document.Descendants(XName.Get("IconProjects")).FirstOrDefault();
            if (element != null)
            {
                // Drops any earlier DefaultSettings element, so there is at most one after saving.
                XElement previous = element.Descendants("DefaultSettings").FirstOrDefault();
                if (previous != null)
                    previous.Remove();
                XElement defaultsettings = new XElement(XName.Get("DefaultSettings"));
                // Each public property except IsDirty becomes an attribute holding its ToString
                // text; a null value adds no attribute, because SetAttributeValue with null
                // removes one.
                foreach (PropertyInfo pi in typeof(IconSettings).GetProperties())
                {
                    if (pi.Name != "IsDirty")
                        defaultsettings.SetAttributeValue(XName.Get(pi.Name), pi.GetValue(settings, null));
                }
                element.Add(defaultsettings);
            }
            document.Save(path);
        }

        //Getting copysettings from project config file
        public CopySettings GetCopySettings()
        {
            if (File.Exists(path))
            {
                XDocument document = XDocument.Load(path);
                // The value is an enum name written by SetCopySettings; e.g. Normal is stored as
                // "Normal" and parsed back by Enum.Parse.
                var projects = document.Descendants(XName.Get("IconProjects")).Attributes(XName.Get("CopySettings")).FirstOrDefault();
                if (projects != null)
                    return (CopySettings)(Enum.Parse(typeof(CopySettings), projects.Value));
            }
            return CopySettings.Normal;
        }

        private void ShowFacebookAlert()
        {
            facebookPopup = new Popup();
            facebookPopup.StaysOpen = false;
            facebookPopup.AllowsTransparency = true;
            facebookPopup.PopupAnimation = PopupAnimation.Fade;
            // Anchors the prompt above the element named facebook; the horizontal offset follows
            // the menu alignment.
            facebookPopup.PlacementTarget = this.facebook;
            facebookPopup.Placement = PlacementMode.Top;
            FacebookView fview = new FacebookView();
            facebookPopup.Child = fview;
            // The view's own close event closes the popup; StaysOpen false also closes it on an
            // outside click.
            fview.PopupClosed += new RoutedEventHandler(delegate(object o, RoutedEventArgs e)
            {
                facebookPopup.IsOpen = false;
            });
            this.facebook.TransformToVisual(this).Transform(new Point(0, 0));
            if (MenuDropAlignment == "1")//right
                facebookPopup.HorizontalOffset = -25;
            else
                facebookPopup.HorizontalOffset = -300;
            // The prompt opens only when the window is active and not minimized; otherwise it is
            // built but never shown.
            if (WindowState != WindowState.Minimized && this.IsActive)
            facebookPopup.IsOpen = true;
        }

        //Getting facebook alert flag from project config file
        public bool GetFacebookAlert()
        {
            if (File.Exists(path))
            {
                XDocument document = XDocument.Load(path);
                var projects = document.Descendants(XName.Get("IconProjects")).Attributes(XName.Get("ShowFacebookAlert")).FirstOrDefault();
                if (projects != null)
                    return bool.Parse(projects.Value);
            }
            // A missing file or flag counts as true, so the prompt is allowed by default.
            return true;
        }

        /// <summary>
        /// Getting loadcount from project config file
        /// </summary>
        public Nullable<int> GetLoadCount()
        {
            // Returns null when there is no file or no LoadCount attribute; Shell_Loaded treats
            // this as a first launch.
            if (File.Exists(path))
            {
                XDocument document = XDocument.Load(path);
                var projects = document.Descendants(XName.Get("IconProjects")).Attributes(XName.Get("LoadCount")).FirstOrDefault();
                if (projects != null)
                    return int.Parse(projects.Value);
            }
            return null;
        }

        /// <summary>
        /// Setting loadcount to project config file
        /// </summary>
        public void SetLoadCount(int count)
        {
            if (!Directory.Exists(Path.GetDirectoryName(path)))
                Directory.CreateDirectory(Path.GetDirectoryName(path));
            XDocument doc = null;
            XElement El = null;
            if (!File.Exists(path))
            {
                doc = new XDocument();
                El = new XElement(XName.Get("IconProjects"));
                doc.Add(El);
                doc.Save(path);
            }
            XDocument document = XDocument.Load(path);
            XElement element = document.Descendants(XName.Get("IconProjects")).FirstOrDefault();
            if (element != null)
                element.SetAttributeValue(XName.Get("LoadCount"), count);
            document.Save(path);
        }

        private void titleborder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A double click toggles between Normal and Maximized; from Minimized it goes to
            // Normal, since that state isn't Normal.
            if (e.ClickCount == 2)
                this.WindowState = this.WindowState == WindowState.Normal ? WindowState.Maximized : WindowState.Normal;
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Opens the help page with the default browser through the shell.
            Process.Start("http://help.vendor.example/metrostudio");
        }

        private void Hyperlink_Click_1(object sender, RoutedEventArgs e)
        {
            // A fresh About view and popup are built on each click; CloseClick is unsubscribed
            // again when they close.
            aboutwindow = new About();
            aboutwindow.CloseClick += new RoutedEventHandler(aboutwindow_CloseClick);
            about = new Popup()
            {
                StaysOpen = false,
                Child = aboutwindow,
                Placement = PlacementMode.Center,
                PlacementTarget = this,
                AllowsTransparency = true,
                PopupAnimation = PopupAnimation.Fade
            };
            about.IsOpen = true;
        }

        void aboutwindow_CloseClick(object sender, RoutedEventArgs e)
        {
            // Removing a new delegate works because delegates compare equal by target and method.
            if (this.about != null && about.IsOpen)
                about.IsOpen = false;
            if (this.aboutwindow != null)
                this.aboutwindow.CloseClick -= new RoutedEventHandler(aboutwindow_CloseClick);
        }

        /// <summary>
        /// The preview event fires before child controls handle the click, so a left click anywhere
        /// in the window closes the open popups.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            if (this.about != null && about.IsOpen)
                about.IsOpen = false;
            if (this.popup != null && popup.IsOpen)
                popup.IsOpen = false;
            if (this.aboutwindow != null)
                this.aboutwindow.CloseClick -= new RoutedEventHandler(aboutwindow_CloseClick);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("http://www.vendor.example");
        }

        private void Directtrac(object sender, RoutedEventArgs e)
        {
            Process.Start("http://www.vendor.example/support/all");
        }

        private void Feedback(object sender, RoutedEventArgs e)
        {
            Process.Start(string.Format("mailto:{0}?subject={1}", "metrostudio@vendor.example", "Metro Studio Feedback"));
        }

        private void Twitter(object sender, RoutedEventArgs e)
        {
            Process.Start("http://twitter.com/#!/examplevendor");
        }

        private void Facebook(object sender, RoutedEventArgs e)
        {
            Process.Start("https://www.facebook.com/ExampleVendor");
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            // Tag holds a Visibility value: Collapsed while the box has focus, Visible when it is
            // left empty.
            textbox.Tag = Visibility.Collapsed;
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Focus has already moved when LostFocus fires; if it went to the button named Back,
            // the text is cleared so the search isn't applied.
            Button back = FocusManager.GetFocusedElement(this) as Button;
            TextBox textbox = sender as TextBox;
            if (back != null && back.Name == "Back")
                textbox.Text = "";
            if (string.IsNullOrEmpty(textbox.Text))
            {
                textbox.Tag = Visibility.Visible;
                return;
            }
            else
                (this.DataContext as ViewModel).SearchString = textbox.Text;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Escape closes the About and update popups before normal key handling runs.
            if (e.Key == Key.Escape)
            {
                if (this.about != null && about.IsOpen)
                    about.IsOpen = false;
                if (this.popup != null && popup.IsOpen)
                    popup.IsOpen = false;
            }
            base.OnKeyDown(e);
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove must run while the left button is pressed, which this handler guarantees.
            DragMove();
        }

        private void ChromelessWindow_Deactivated(object sender, EventArgs e)
        {
            // Closes the shared drag popup when the window loses focus.
            if (DragAdornerHelper.dragpopup != null)
                DragAdornerHelper.dragpopup.IsOpen = false;
        }

        private void DropFile(object sender, DragEventArgs e)
        {
            // The true argument allows format conversion; only the first dropped path is opened as
            // a project.
            string[] formats = e.Data.GetData(DataFormats.FileDrop, true) as string[];
            ViewModel viewmodel = this.DataContext as ViewModel;
            if (viewmodel != null && formats != null && formats.Count() > 0)
                viewmodel.OpenIconProject(formats[0]);
        }

        private void CheckUpdatesOnBottom()
        {
            try
            {
                // Sends the running product version to the update service; a non-null reply is a
                // download link.
                MetroService.MetroStudioServiceSoapClient service = new MetroService.MetroStudioServiceSoapClient();
                Assembly assembly = Assembly.GetExecutingAssembly();
                FileVersionInfo info = FileVersionInfo.GetVersionInfo(assembly.Location);
                string version = info.ProductVersion;
                string link = service.CheckForUpdates(version);
                service.Close();
                if (link != null)
                {
                    // Popup creation must run on the UI thread, so it is posted through the
                    // Dispatcher.
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                    {
                        popup = new Popup() { AllowsTransparency = true };
                        UpdatesView topview = new UpdatesView();
                        popup.Child = topview;
                        popup.StaysOpen = false;
                        topview.link = link;
                        // Shown only if the window is active and not minimized; it is still stored
                        // in popup either way.
                        if (WindowState != WindowState.Minimized && this.IsActive)
                            popup.IsOpen = true;
                        popup.PlacementTarget = updates;
                        popup.Placement = PlacementMode.Bottom;
                        // This path already has a result, so the progress indicator is hidden and
                        // the link animation starts.
                        topview.progress.Visibility = Visibility.Collapsed;
                        topview.RunStory();
                        if (MenuDropAlignment == "1")//right
                            popup.HorizontalOffset = 185;
                        else
                            popup.HorizontalOffset = 20;
                        popup.VerticalOffset = 1;
                    }));
                }
            }
            catch (Exception ex)
            {
                // Failures of the silent startup check are only logged; no popup appears.
                Logger.Log(ex);
            }
        }

        /// <summary>
        /// Manual check: shows the popup with progress right away on the UI thread, then queries
        /// the service on a worker thread and updates the same view with a link, a "No updates
        /// available." message or a connection error.
        /// </summary>
        private void CheckUpdatesOnTop()
        {
            popup = new Popup() { AllowsTransparency = true };
            UpdatesView topview = new UpdatesView();
            popup.Child = topview;
            popup.StaysOpen = false;
            if (WindowState != WindowState.Minimized && this.IsActive)
                popup.IsOpen = true;
            topview.RunProgress();
            this.updates.TransformToVisual(this).Transform(new Point(0, 0));
            popup.PlacementTarget = updates;
            popup.Placement = PlacementMode.Bottom;
            if (MenuDropAlignment == "1")//right
                popup.HorizontalOffset = 185;
            else
                popup.HorizontalOffset = 20;
            popup.VerticalOffset = 1;
            // Overwrites the thread field, so cancel_Click stops this check rather than the
            // startup one.
            thread = new Thread(
                delegate()
            {
                try
                {
                    MetroService.MetroStudioServiceSoapClient service = new MetroService.MetroStudioServiceSoapClient();
                    Assembly assembly = Assembly.GetExecutingAssembly();
                    FileVersionInfo info = FileVersionInfo.GetVersionInfo(assembly.Location);
                    string version = info.ProductVersion;
                    string link = service.CheckForUpdates(version);
                    service.Close();
                    if (link != null)
                    {
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                        {
                            topview.link = link;
                            topview.RunStory();
                            topview.StopProgress();
                        }));
                    }
                    else
                    {
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                        {
                            topview.status.Text = "No updates available.";
                            topview.StopProgress();
                        }));
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are reported in the view as a connection error and logged on the
                    // UI thread.
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                    {
                        topview.StopProgress();
                        topview.status.Text = "Cannot connect to server.";
                        Logger.Log(ex);
                    }));
                }
            }
            );
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            // Aborts the latest update-check thread if it is still running, then closes the update
            // popup.
            if (this.thread.IsAlive)
                this.thread.Abort();
            if (this.popup != null && popup.IsOpen)
                popup.IsOpen = false;
        }

        private void buttonpanel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void CheckForUpdates(object sender, RoutedEventArgs e)
        {
            CheckUpdatesOnTop();
        }

        private void Help(object sender, RoutedEventArgs e)
        {
            Process.Start("http://help.vendor.example/metrostudio.htm");
        }

        protected override void OnInitialized(EventArgs e)
        {
            // Binds the four caption commands before base initialization; the window that owns
            // each binding is passed to the handler as sender.
            CommandBinding cb_Close = new CommandBinding(CloseCommand, Close);
            CommandBinding cb_Min = new CommandBinding(MinCommand, Minimize);
            CommandBinding cb_Max = new CommandBinding(MaxCommand, Maximize);
            CommandBinding cb_Restore = new CommandBinding(RestoreCommand, Restore);
            this.CommandBindings.Add(cb_Close);
            this.CommandBindings.Add(cb_Min);
            this.CommandBindings.Add(cb_Max);
            this.CommandBindings.Add(cb_Restore);
            base.OnInitialized(e);
        }

        /// <summary>
        /// These handlers act on the window that owns the binding rather than on a stored instance.
        /// </summary>
        private static void Close(object sender, ExecutedRoutedEventArgs args)
        {
            Window w = sender as Window;
            w.Close();
        }

        private static void Minimize(object sender, ExecutedRoutedEventArgs args)
        {
            Window w = sender as Window;
            w.WindowState = WindowState.Minimized;
        }

        private static void Maximize(object sender, ExecutedRoutedEventArgs args)
        {
            Window w = sender as Window;
            w.WindowState = WindowState.Maximized;
        }

        private static void Restore(object sender, ExecutedRoutedEventArgs args)
        {
            Window w = sender as Window;
            w.WindowState = WindowState.Normal;
        }

        private void searchbox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter pushes the text into its binding source right away; a TextBox Text binding
            // updates on lost focus by default.
            if (e.Key == Key.Return)
            {
                TextBox tbox = sender as TextBox;
                System.Windows.Data.BindingExpression be = tbox.GetBindingExpression(TextBox.TextProperty);
                be.UpdateSource();
            }
        }
    }
}
