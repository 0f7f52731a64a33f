/*
 * Edits one icon project, handed in through Tag, in a modal dialog over the main window. Loaded
 * caches every icon's settings and name, selects all icons and forces item containers to be
 * generated. Each selection change goes through ValidatePropertiesView, which binds the properties
 * panel to a clone of one icon's settings or to settings merged from several icons;
 * OnPropertyChanged writes each edit back to every selected icon. The CanEnable and Canupdate
 * flags are shared by the handlers and decide when that view may re-enable the panel or rebind it.
 * Closing a dirty project asks whether to save, and declining restores the caches and deleted
 * icons.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Configuration;
using System.Data;  
using System.ComponentModel;
using System.Windows.Threading;
using System.ServiceModel;
using System.Reflection;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using Syncfusion.Windows.Shared;
using Syncfusion.Windows.Tools.Controls;

namespace MetroGraphicsPackage
{
    public partial class IconProjectDialog : IconDialogWindow
    {
        /// <summary>
        /// Holds the value from IconUtils.GetMenuDropAlignment; only its equality with "1" is used,
        /// to pick the popup offsets.
        /// </summary>
        string MenuDropAlignment;
        internal bool IsInEditMode;
        private IconProject iconproject;

        /// <summary>
        /// Set to 1 once the alignment has been read, so the read is guarded by a null check.
        /// </summary>
        int? GotMenuDropAlignment = null;
        /// <summary>
        /// When true, declining to save discards the changes and lets the close go on; when false,
        /// declining keeps the project dirty and cancels the close. It also gates the deferred
        /// clearing of DataContext and Tag.
        /// </summary>
        internal bool closeDialog = true;
        #region Constructor
        public IconProjectDialog()
        {
            InitializeComponent();
            if (!GotMenuDropAlignment.HasValue)
            {
                MenuDropAlignment = IconUtils.GetMenuDropAlignment();
                GotMenuDropAlignment = 1;
            }
            // "1" gives both popups positive offsets (100 and 90), which place them to the right;
            // any other value gives negative offsets (-103 and -90), which place them to the left.
            if (MenuDropAlignment == "1")
            {
                copyPopup.HorizontalOffset = 100;
                popup.HorizontalOffset = 90;
            }
            else
            {
                copyPopup.HorizontalOffset = -103;
                popup.HorizontalOffset = -90;
            }

            this.Loaded += new RoutedEventHandler(IconDialog_Loaded);
            this.Closed += new EventHandler(IconDialog_Closed);
            this.Closing += new System.ComponentModel.CancelEventHandler(IconProjectDialog_Closing);
            Deactivated += new EventHandler(IconProjectDialog_Deactivated);
            this.PreviewKeyDown += new KeyEventHandler(IconProjectDialog_PreviewKeyDown);
            this.PreviewMouseDown += new MouseButtonEventHandler(IconProjectDialog_PreviewMouseDown);
            // The source view's tab control and the sprite options' save button are nested
            // controls, so their events are wired here in code.
            this.sourcecodeview.Xamltab.SelectionChanged += new SelectionChangedEventHandler(Xamltab_SelectionChanged);
            this.spriteOptions.save.Click += new RoutedEventHandler(SaveSprite);
        }

        /// <summary>
        /// Tab 0 rebuilds the resource dictionary from the list box and turns off Rename and
        /// Delete. Any other tab regenerates the app bar style text and shows it colored. Both
        /// paths use iconproject, which Loaded sets.
        /// </summary>
        private void Xamltab_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.sourcecodeview != null)
            {
                if (this.sourcecodeview.Xamltab.SelectedIndex == 0)
                {
                    iconproject.GetResourceDictionary(this.ProjectListBox);
                    Rename.IsEnabled = false;
                    delete.IsEnabled = false;
                }
                else
                {
                    string s = iconproject.CreateAppBarStyle();
                    // The old blocks are removed first, so the regenerated style replaces the
                    // shown text and is not appended to it.
                    sourcecodeview.AppBar_rtb.Document.Blocks.Clear();

                    sourcecodeview.AppBar_rtb.Document.Blocks.Add(SyntaxRichTextBoxXAML.ColorXAML(s));

                }
            }
        }
        /// <summary>
        /// Gates whether ValidatePropertiesView may set the select-all button and re-enable the
        /// properties panel. Mouse presses, key presses and list box focus set it. Button_Click_1
        /// clears it, so the panel it dims is not re-enabled by the selection changes that follow.
        /// </summary>
        internal bool CanEnable = true;
        /// <summary>
        /// Gates whether ValidatePropertiesView rebinds the properties panel. Button_Click_1 clears
        /// it, and OnSelectionChanged sets it again.
        /// </summary>
        internal bool Canupdate = true;
        string dat=Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Syncfusion\\Metro Studio\\Project Configuration\\ProjectConfig.dat";

        /// <summary>
        /// Any mouse press re-arms CanEnable, so the next validation may enable the properties
        /// panel again.
        /// </summary>
        void IconProjectDialog_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.CanEnable = true;
        }


        /// <summary>
        /// The sprite popup is closed when the dialog loses activation, so it is not left floating
        /// over another window.
        /// </summary>
        void IconProjectDialog_Deactivated(object sender, EventArgs e)
        {
            this.popup.IsOpen = false;
        }

        void IconProjectDialog_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            this.CanEnable = true;
            // Modifiers must equal Control exactly, so Ctrl+Shift+A does not select all. The flag
            // on the properties view is held true only while SelectAll runs.
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.A)
            {
                properties.isSliderChangedProgrammatically = true;
                this.ProjectListBox.SelectAll();
                properties.isSliderChangedProgrammatically = false;
            }
        }

        void IconProjectDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A close asked for while editing a name ends edit mode and is cancelled; the dialog
            // stays open as it is, so neither the save prompt nor the clean-up below runs.
            if (IsInEditMode)
            {
                e.Cancel = true;
                IsInEditMode = false;
            }
            // The project is read again from DataContext. If it is not an IconProject, for example
            // before Loaded's deferred assignment, no prompt is shown.
            iconproject = DataContext as IconProject;
            if (!e.Cancel && iconproject != null && iconproject.IsDirty)
            {
                IconMessage icmsg = new IconMessage()
                {
                    Owner = this,
                    CloseButtonVisibility = Visibility.Visible,
                    TitleString = "Save Project",
                    Message = "Do you want to save changes to " + iconproject.Name + "?",
                    ShowProgress = false,
                    Fill = new BrushConverter().ConvertFromString("#FF6FBD45") as SolidColorBrush,
                };
                // A true result saves. Any other result goes to the discard-or-keep branch.
                bool? retval = icmsg.ShowDialog();

                if (retval.Value)//yes
                {
                    // Deleted icons are forgotten before saving, so they are gone for good. The
                    // caches are dropped so the next load takes fresh ones.
                    iconproject.DeletedIcons.Clear();
                    iconproject.Save();
                    foreach (var item in iconproject.Icons)
                    {
                        item.cache = null;
                    }
                    iconproject.IsDirty = false;
                }
                else
                {
                    // closeDialog decides between discarding the changes and keeping them with the
                    // dialog open.
                    if (closeDialog)
                    {
                        foreach (var item in iconproject.Icons)
                        {
                            // Choosing not to save puts back the cached settings, name and brush
                            // of every icon; the caches are taken when the dialog loads.
                            item.Settings = item.cache;
                            // A cached name that is null or empty leaves the icon's current name
                            // in place.
                            item.Name = string.IsNullOrEmpty(item.cache.name) ? item.Name : item.cache.name;
                            item.ClonedPath.Fill = item.cache.IconBrush;
                            item.cache = null;
                        }
                        // Icons removed by DeleteIcons are restored from the caches taken there
                        // and added back to Icons.
                        foreach (var item in iconproject.DeletedIcons)
                        {
                            item.Settings = item.cache;
                            item.Name = string.IsNullOrEmpty(item.cache.name) ? item.Name : item.cache.name;
                            item.ClonedPath.Fill = item.cache.IconBrush;
                            item.cache = null;
                            iconproject.Icons.Add(item);
                        }
                        iconproject.DeletedIcons.Clear();

                        iconproject.IsDirty = false;
                    }
                    else
                    {
                        // The project stays dirty and the close is cancelled, so the edits survive
                        // in the open dialog.
                        iconproject.IsDirty = true;
                        e.Cancel = true;
                    }

                }

            }
            // DataContext and Tag are cleared at ContextIdle, after the close has been processed,
            // and only when the close went ahead.
            Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
                {

                    // The lambda reads e.Cancel after every Closing handler has run, so a cancel
                    // set anywhere in the close keeps the project attached.
                    if (closeDialog && !e.Cancel)
                    {
                        this.DataContext = null;
                        this.Tag = null;
                    }

                }));
        }

        /// <summary>
        /// Undoes what Loaded did to the main window. It hides the overlay, releases mouse capture,
        /// and activates the main window if it is not active. MainWindow must be a Shell.
        /// </summary>
        void IconDialog_Closed(object sender, EventArgs e)
        {
            (((Shell)Application.Current.MainWindow)).overlay.Visibility = Visibility.Hidden;
            Application.Current.MainWindow.ReleaseMouseCapture();
            if (!((Shell)Application.Current.MainWindow).IsActive)
                ((Shell)Application.Current.MainWindow).Activate();
        }

        /// <summary>
        /// Tag must hold an IconProject before the dialog loads. The sprite orientation is reset to
        /// horizontal on each open. The binding and caching are deferred to Loaded priority.
        /// </summary>
        void IconDialog_Loaded(object sender, RoutedEventArgs e)
        {
            (((Shell)Application.Current.MainWindow)).overlay.Visibility = Visibility.Visible;
            this.iconproject = this.Tag as IconProject;
            this.iconproject.SpriteSettings.Orientation = Orientation.Horizontal;
            this.title.Text = this.iconproject.Name;
            this.properties.project = this.iconproject;
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
            {
                this.DataContext = this.iconproject;
                // Every icon's settings and name are cached as the dialog opens, so that closing
                // without saving can put back any icon, not only those of a multi-selection.
                foreach (Icon item in this.iconproject.Icons)
                {
                    item.cache = this.iconproject.Clone(item.Settings) as IconSettings;
                    item.cache.name = item.Name;
                }
                // Selecting all raises a selection change, which runs ValidatePropertiesView for
                // the full project.
                this.ProjectListBox.SelectAll();
                // An empty project changes no selection, so its buttons are set here.
                if (this.ProjectListBox.Items.Count == 0)
                    ValidatePropertiesView();

                this.dirty.Opacity = 1;
                // Walks indexes 20 to 99, stopping at the item count. For each index whose
                // container does not exist yet, the list box is measured at a height that grows
                // with the index, then laid out, so the containers get generated. For example, i =
                // 20 gives ceil(20 / 5.0) = 4, and 4 × (123 + 8.96) + 20 = 547.84.
                for (int i = 20; i < 100; i++)
                {
                    if (i >= this.ProjectListBox.Items.Count)
                    {
                        break;
                    }

                    if (this.ProjectListBox.ItemContainerGenerator.ContainerFromIndex(i) == null)
                    {
                        this.ProjectListBox.Measure(new Size(this.ProjectListBox.ActualWidth, Math.Ceiling(i / 5.0) * (123 + 8.96) + 20));
                        this.ProjectListBox.UpdateLayout();
                    }

                }
                // The loading indicator is hidden only after the containers have been generated.
                this.loading.Visibility = Visibility.Collapsed;
            }));
        }

        private void settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

        }
        #endregion

        #region Private Methods

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Escape closes the dialog unless eyedropper mode or name editing is active. During
        /// editing it only ends edit mode. In eyedropper mode it does nothing here. The base
        /// handler runs in every case.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (!DragAdornerHelper.eyedropmode && !IsInEditMode)
                {
                    this.Close();
                }
                else if (IsInEditMode)
                    IsInEditMode = false;

            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// e.Source is checked so that clicks inside the sprite options keep the popup open.
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);

            //To close the popup while clicking outside the popup
            if (!(e.Source is SpriteOptionsView))
                this.popup.IsOpen = false;

        }

        /// <summary>
        /// Canupdate is cleared first, so the selection changes this switch causes do not rebind
        /// the properties panel.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Canupdate = false;
            if (this.ProjectListBox.SelectedItems.Count == this.ProjectListBox.Items.Count)
                this.selectall.IsEnabled = false;
            else
                selectall.IsEnabled = true;

             // While the button reads "XAML", the properties panel is disabled and dimmed.
             // Otherwise it is re-enabled only when at least one icon is selected.
             if (xaml.Text == "XAML")
            {

                properties.IsEnabled = false;
                properties.Effect = new Syncfusion.Windows.Shared.DisableEffect();
                properties.Opacity = 0.5;
            }
             else
             {
                 if (ProjectListBox.SelectedItems.Count > 0)
                 {

                     properties.IsEnabled = true;
                     properties.Effect = null;
                     properties.Opacity = 1;
                 }
             }
            // Cleared after the panel is set, so validations that follow leave the panel's state
            // alone until some input re-arms the flag.
            this.CanEnable = false;
            
            // With View at index 0, the resource dictionary is rebuilt from the list box.
            // Otherwise View returns to index 0 and the button text goes back to "XAML".
            if (this.View.SelectedIndex == 0)
                {
                    this.iconproject.GetResourceDictionary(this.ProjectListBox);
                    Rename.IsEnabled = false;
                    delete.IsEnabled = false;
                }
                else
                {
                    this.View.SelectedIndex = 0;
                    this.xaml.Text = "XAML";
                    // Rename and Delete, turned off on the XAML page, follow the selection again.
                    ValidatePropertiesView();
                }
           
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void OpenSprite(object sender, RoutedEventArgs e)
        {
            popup.IsOpen = !popup.IsOpen;
        }

        void CopySetting(object sender, RoutedEventArgs e)
        {
            copyPopup.IsOpen = !copyPopup.IsOpen;
        }

        /// <summary>
        /// Any selection change closes the sprite popup before the properties view is validated.
        /// </summary>
        void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (popup.IsOpen)
                popup.IsOpen = false;
            // Canupdate is turned back on only for selection changes that do not come from the
            // XAML or back buttons, before the properties view is validated, so that such a
            // change updates it.
            if (!xaml.IsFocused && !backToIcon.IsFocused)
            {
                Canupdate = true;
            }
            ValidatePropertiesView();

        }

        /// <summary>
        /// Does nothing when no icon is selected. Otherwise each selected icon gets new default
        /// settings with SizeIndex 4 (the index ValidatePropertiesView pairs with CustomSize 48)
        /// and a white fill, and the project is marked dirty.
        /// </summary>
        public void ResetProperties()
        {
            if (ProjectListBox.SelectedItems.Count > 0)
            {
                iconproject.IsDirty = true;
                foreach (Icon item in ProjectListBox.SelectedItems)
                {
                    IconSettings IconSet = new IconSettings();
                    IconSet.SizeIndex = 4;
                    item.Settings = IconSet;

                    item.ClonedPath.Fill = Brushes.White;
                }
                ValidatePropertiesView();
            }
        }

        /// <summary>
        /// Sets the buttons and the properties panel from the current selection. BeginInit and
        /// EndInit bracket all changes to the panel. With one icon selected, the panel edits a
        /// clone of its settings. With several, it edits settings merged from all of them, in which
        /// a differing value is null.
        /// </summary>
        void ValidatePropertiesView()
        {
            properties.BeginInit();
            if (CanEnable)
            {

                if (ProjectListBox.SelectedItems.Count == ProjectListBox.Items.Count)
                    selectall.IsEnabled = false;
                else
                    selectall.IsEnabled = true;
            }
            if (ProjectListBox.SelectedItems.Count > 0)
            {
                if (CanEnable)
                {
                    if (ProjectListBox.SelectedItems.Count == ProjectListBox.Items.Count)
                        selectall.IsEnabled = false;
                    else
                        selectall.IsEnabled = true;
                    properties.IsEnabled = true;
                    properties.Effect = null;
                    properties.Opacity = 1;
                }



                // Any selection enables Delete and Rename. Copy is enabled only for exactly one
                // icon, as CopyIcon uses SelectedItem.
                delete.IsEnabled = true;
                Rename.IsEnabled = true;
                if (ProjectListBox.SelectedItems.Count == 1)
                    Copy.IsEnabled = true;
                else
                    Copy.IsEnabled = false;

                // With Canupdate false, the panel keeps its current DataContext, and the single or
                // multiple branch does not run.
                if (Canupdate)
                {
                    

                        if (ProjectListBox.SelectedItems.Count == 1)
                        {

                            if (ProjectListBox.SelectedItem != null)
                            {
                                // The panel edits a clone, never the icon's own settings; edits
                                // reach the icon only through OnPropertyChanged. Padding is copied
                                // over explicitly after cloning.
                                IconSettings _clone = iconproject.Clone(((Icon)ProjectListBox.SelectedItem).Settings) as IconSettings;
                                _clone.Padding = ((Icon)ProjectListBox.SelectedItem).Settings.Padding;
                                properties.DataContext = _clone;
                                // Red marks size and padding as shared by the whole selection. The
                                // multi-selection branch turns them gray when the icons differ.
                                properties.size.Background = Brushes.Red;
                                properties.padding.Background = Brushes.Red;
                                // SizeIndex is derived from CustomSize: 16→1, 24→2, 32→3, 48→4,
                                // 128→5, 256→6, and any other value, including null, →7. For
                                // example, CustomSize 64 gives SizeIndex 7.
                                if (_clone.CustomSize != 16 && _clone.CustomSize != 24 && _clone.CustomSize != 32 && _clone.CustomSize != 48 && _clone.CustomSize != 128 && _clone.CustomSize != 256)
                                    _clone.SizeIndex = 7;
                                else if (_clone.CustomSize == 16 && _clone.SizeIndex != 1)
                                    _clone.SizeIndex = 1;
                                else if (_clone.CustomSize == 24 && _clone.SizeIndex != 2)
                                    _clone.SizeIndex = 2;
                                else if (_clone.CustomSize == 32 && _clone.SizeIndex != 3)
                                    _clone.SizeIndex = 3;
                                else if (_clone.CustomSize == 48 && _clone.SizeIndex != 4)
                                    _clone.SizeIndex = 4;
                                else if (_clone.CustomSize == 128 && _clone.SizeIndex != 5)
                                    _clone.SizeIndex = 5;
                                else if (_clone.CustomSize == 256 && _clone.SizeIndex != 6)
                                    _clone.SizeIndex = 6;
                            }
                            // The sprite button is disabled for a single icon and enabled for
                            // several.
                            sprite.IsEnabled = false;

                        }
                        else
                        {
                            sprite.IsEnabled = true;
                            // The first selected icon seeds the merged settings. Every property is
                            // copied by reflection except those typed IconCommand and SizeIndex,
                            // and then Padding is set explicitly.
                            IconSettings _settings = null;
                            foreach (Icon item in this.ProjectListBox.SelectedItems)
                            {
                                // An icon without a cache gets one here, so the discard-on-close
                                // path can restore it.
                                if (item.cache == null)
                                {
                                    item.cache = iconproject.Clone(item.Settings) as IconSettings;
                                    item.cache.name = item.Name;
                                }
                                if (_settings == null)
                                {
                                    _settings = new IconSettings();
                                    foreach (var prop in item.Settings.GetType().GetProperties())
                                    {
                                        if (prop.PropertyType != typeof(IconCommand) && prop.Name!="SizeIndex")
                                           prop.SetValue(_settings, prop.GetValue(item.Settings, null), null);
                                    }
                                    _settings.Padding = item.Settings.Padding;
                                }
                                else
                                {
                                    // For each further icon, only properties that are nullable,
                                    // Brush-typed, or named with "Flip" or "CustomSize" are
                                    // compared; all others keep the first icon's value. Brushes
                                    // are compared by their string form. A property already null
                                    // is skipped, so a mismatch stays null.
                                    foreach (var prop in item.Settings.GetType().GetProperties())
                                    {
                                        if (prop.PropertyType != typeof(IconCommand))
                                        {
                                            if (prop.PropertyType.IsGenericType && prop.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>) || prop.PropertyType == typeof(Brush) || prop.Name.Contains("Flip") || prop.Name.Contains("CustomSize"))
                                            {
                                                if (prop.GetValue(_settings, null) != null)
                                                {
                                                    object _value1 = prop.GetValue(_settings, null);
                                                    object _value2 = prop.GetValue(item.Settings, null);
                                                    bool isequal = false;
                                                    if (_value1 != null)
                                                    {
                                                        if (prop.PropertyType == typeof(Brush))
                                                            isequal = _value1.ToString().Equals(_value2.ToString());
                                                        else
                                                            isequal = _value1.Equals(_value2);
                                                        // The SizeIndex and Padding branches act only when
                                                        // those properties pass the filter above. A mismatch
                                                        // turns the matching field gray, and a SizeIndex
                                                        // mismatch also forces index 7.
                                                        if (prop.Name == "SizeIndex")
                                                        {
                                                            properties.size.Background = isequal ? Brushes.Red : Brushes.Gray;

                                                            _settings.SizeIndex = isequal ? _settings.SizeIndex : 7;
                                                        }
                                                        if (prop.Name == "Padding")
                                                        {
                                                            properties.padding.Background = isequal ? Brushes.Red : Brushes.Gray;

                                                        }
                                                        if (!prop.Name.Contains("SizeIndex"))
                                                        {
                                                            // A mismatch nulls the property. For CustomSize it
                                                            // also sets SizeIndex 7. For example, sizes 32, 32
                                                            // and 48 keep 32 after the second icon, then become
                                                            // null with SizeIndex 7 at the third.
                                                            if (!isequal)
                                                            {
                                                                prop.SetValue(_settings, null, null);
                                                                if (prop.Name == "CustomSize")
                                                                    _settings.SizeIndex = 7;
                                                            }
                                                            else
                                                            {
                                                                prop.SetValue(_settings, _value2, null);
                                                                if (prop.Name == "CustomSize")
                                                                    _settings.SizeIndex = item.Settings.SizeIndex;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                           

                                        }
                                    }

                                }


                            }
                            // The panel binds to the merged settings, so one edit can be applied
                            // to every selected icon.
                            properties.DataContext = _settings;
                        }
                }

            }
            else if (xaml.Text == "XAML")
            {
                selectall.IsEnabled = true;
                properties.IsEnabled = false;
                properties.Effect = new Syncfusion.Windows.Shared.DisableEffect();
                properties.Opacity = 0.5;
                delete.IsEnabled = false;
                Copy.IsEnabled = false;
                Rename.IsEnabled = false;
            }
            // An empty selection enables the sprite button, since SaveSprite then renders every
            // icon.
            if (ProjectListBox.SelectedItems.Count == 0)
                sprite.IsEnabled = true;
            properties.EndInit();
        }

        /// <summary>
        /// Runs for each property edit in the panel. The changed property is looked up by name and
        /// its current value is written into every selected icon's settings. A brush change also
        /// repaints each icon's path. Size and padding turn red, as all selected icons now share
        /// the value.
        /// </summary>
        void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            foreach (Icon item in this.ProjectListBox.SelectedItems)
            {
                IconSettings _settings = properties.DataContext as IconSettings;
                PropertyInfo property = _settings.GetType().GetProperty(e.PropertyName);
                property.SetValue(item.Settings, property.GetValue(_settings, null), null);
                if (e.PropertyName == "IconBrush")
                    item.ClonedPath.Fill = _settings.IconBrush;
                else if (e.PropertyName == "SizeIndex")
                    properties.size.Background=Brushes.Red;
                else if (e.PropertyName == "Padding")
                    properties.padding.Background = Brushes.Red;
            }
        }

        private void SelectAll(object sender, RoutedEventArgs e)
        {
            this.ProjectListBox.SelectAll();
        }
        /// <summary>
        /// Focus on the list re-arms CanEnable, like mouse and key presses.
        /// </summary>
        private void ProjectListBox_GotFocus(object sender, RoutedEventArgs e)
        {
            this.CanEnable = true;
        }

        /// <summary>
        /// A view of the icon laid out in the hidden host, as copying and exporting render it at
        /// its laid-out size; the caller clears the host afterwards.
        /// </summary>
        IconProjectView HostView(Icon icon)
        {
            IconProjectView view = new IconProjectView() { DataContext = icon };
            this.host.Children.Add(view);
            this.host.UpdateLayout();
            return view;
        }

        /// <summary>
        /// Copies the one selected icon to the clipboard with the copy setting, as the icon dialog
        /// does.
        /// </summary>
        private void CopyIcon(object sender, RoutedEventArgs e)
        {
            // Relies on exactly one selected icon, which ValidatePropertiesView enforces through
            // the Copy button.
            Icon icon = this.ProjectListBox.SelectedItem as Icon;
            icon.Copy(HostView(icon));
            this.host.Children.Clear();
        }

        /// <summary>
        /// Starts the in-place rename of the selected item (the first one of several).
        /// </summary>
        private void RenameIcon(object sender, RoutedEventArgs e)
        {
            // ContainerFromItem returns null for an item whose container has not been generated,
            // and then nothing happens.
            IconBoxItem item = this.ProjectListBox.ItemContainerGenerator.ContainerFromItem(this.ProjectListBox.SelectedItem) as IconBoxItem;
            if (item != null)
                item.GoToEditMode();
        }

        /// <summary>
        /// Moves the selected icons to DeletedIcons, with their settings and name cached, so that
        /// closing without saving puts them back, and marks the project dirty.
        /// </summary>
        private void DeleteIcons(object sender, RoutedEventArgs e)
        {
            // The selection is copied to a list first, because removing an icon from Icons also
            // changes SelectedItems during the loop.
            foreach (Icon item in this.ProjectListBox.SelectedItems.Cast<Icon>().ToList())
            {
                if (item.cache == null)
                {
                    item.cache = this.iconproject.Clone(item.Settings) as IconSettings;
                    item.cache.name = item.Name;
                }
                this.iconproject.Icons.Remove(item);
                this.iconproject.DeletedIcons.Add(item);
            }
            this.iconproject.IsDirty = true;
        }

        /// <summary>
        /// Asks for a folder and a format, then saves each selected icon there as its name plus
        /// the format's extension: the drawing itself for XAML, a render of it otherwise.
        /// </summary>
        private void Export(object sender, RoutedEventArgs e)
        {
            // The format list sets both the dialog's labels and the extension appended to each
            // file name.
            ExportDialog dialog = new ExportDialog() { Owner = this };
            // The dialog reads both when it loads.
            dialog.iconProject = this.iconproject;
            dialog.FileTypes = new List<FileType>()
            {
                new FileType() { TypeName = "PNG image (*.png)", Extension = ".png" },
                new FileType() { TypeName = "Bitmap Image (*.bmp)", Extension = ".bmp" },
                new FileType() { TypeName = "JPEG file (*.jpeg)", Extension = ".jpeg" },
                new FileType() { TypeName = "GIF Image (*.gif)", Extension = ".gif" },
                new FileType() { TypeName = "Icon file (*.ico)", Extension = ".ico" },
                new FileType() { TypeName = "Tiff image (*.tiff)", Extension = ".tiff" },
                new FileType() { TypeName = "XAML (*.xaml)", Extension = ".xaml" }
            };
            if (dialog.ShowDialog() == true)
            {
                // CreateDirectory does nothing if the folder already exists.
                Directory.CreateDirectory(dialog.FolderName);
                foreach (Icon icon in this.ProjectListBox.SelectedItems)
                {
                    IconProjectView view = HostView(icon);
                    string file = System.IO.Path.Combine(dialog.FolderName, icon.Name + dialog.Extension);
                    if (dialog.Extension == ".xaml")
                        IconUtils.Save(view.GetXAML(), file);
                    else
                        IconUtils.Save(view.MainGrid, file);
                }
                // All the views stay in the host until every file is saved, and then they are
                // removed together.
                this.host.Children.Clear();
            }
        }

        /// <summary>
        /// Saves one image of the selected icons (all of them when none is selected), in list
        /// order side by side in the sprite's orientation on its background, to a file the user
        /// picks. The panel gets explicit sizes, as SaveSpriteImage renders at Width and Height:
        /// the icons' sizes summed along the orientation, the largest across it.
        /// </summary>
        void SaveSprite(object sender, RoutedEventArgs e)
        {
            // The suggested file name is the project name; the filter offers four image formats.
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.FileName = this.iconproject.Name;
            dlg.Filter = "PNG image(*.png)|*.png|JPEG file(*.jpeg)|*.jpeg|GIF Image(*.gif)|*.gif|Bitmap Image (*.bmp)|*.bmp";
            if (dlg.ShowDialog() == true)
            {
                SpriteSettings settings = this.iconproject.SpriteSettings;
                StackPanel panel = new StackPanel() { Orientation = settings.Orientation, Background = settings.Background, Width = 0, Height = 0 };
                // Items is walked rather than SelectedItems, so the sprite keeps list order and
                // skips unselected icons only when a selection exists.
                foreach (Icon icon in this.ProjectListBox.Items)
                {
                    if (this.ProjectListBox.SelectedItems.Count > 0 && !this.ProjectListBox.SelectedItems.Contains(icon))
                        continue;
                    // A null CustomSize counts as 0. For example, horizontal icons of sizes 32 and
                    // 48 give a panel 80 wide and 48 high.
                    double size = icon.Settings.CustomSize.GetValueOrDefault();
                    panel.Children.Add(new IconProjectView() { DataContext = icon });
                    if (settings.Orientation == Orientation.Horizontal)
                    {
                        panel.Width += size;
                        panel.Height = Math.Max(panel.Height, size);
                    }
                    else
                    {
                        panel.Height += size;
                        panel.Width = Math.Max(panel.Width, size);
                    }
                }
                // The panel is placed in the host before rendering and removed right after.
                this.host.Children.Add(panel);
                IconUtils.SaveSpriteImage(panel, dlg.FileName);
                this.host.Children.Clear();
            }
        }



        #endregion
    }
}
