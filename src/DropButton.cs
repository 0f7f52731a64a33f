/*
 * Provides a button that opens a panel for creating a new icon project, either on a click or when
 * icons dragged through DragAdornerHelper are dropped on it. Opening the panel sets ProjectName to
 * the first free "Untitled" name and ProjectDirectory to the Metro Studio folder under Documents,
 * focuses the template's text box and plays the OutStory storyboard. Enter raises
 * AddProjectCommand, which validates the name, checks for an existing .metrop file and then starts
 * the AddProject storyboard; that storyboard's Completed handler passes the kept icons to
 * ViewModel.AddProject. The isopen flag is shared by these handlers and records whether the panel
 * is showing. The template must be applied before any open, because the text box and storyboards
 * come from it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using Syncfusion.Windows.Tools.Controls;
using System.Windows.Input;
namespace MetroGraphicsPackage
{
    /// <summary>
    /// To implement the Drop project button
    /// </summary>
    public class DropButton:Button
    {
        /// <summary>
        /// mainGrid holds the template's PART_MainGrid, and every storyboard below is read from its
        /// resources; without that part, all storyboard fields stay null.
        /// </summary>
        private Grid mainGrid, grid;
        private Rectangle rect;
        //for first drop
        private Storyboard dropstory;
        //2nd time onwards
        private Storyboard dropstoryin;
        //after entering the project name and pressng enter
        private Storyboard addproject;
        private Storyboard animatedot, slide, close,
          stoprect, startrect, buttonback;
        internal Storyboard AnimateRect;
        private TextBox projecttxt;
        private IEnumerable<Icon> collection;
        /// <summary>
        /// True while the panel is shown: an open or a failed add sets it, and a finished add or
        /// Cancel clears it. Cancel and the folder browser do nothing while it is false.
        /// </summary>
        private bool isopen = false;
        private ViewModel viewModel = null;
        /// <summary>
        /// The Metro Studio subfolder of the user's Personal (Documents) folder; each open resets
        /// ProjectDirectory to it and creates it when missing.
        /// </summary>
        private string defaultpath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Metro Studio";
        public static readonly DependencyProperty IsPressedMouseOverProperty =
            DependencyProperty.Register("IsPressedMouseOver", typeof(bool), typeof(DropButton),
            new UIPropertyMetadata(false));

        /// <summary>
        /// Name of the project to create
        /// </summary>
        public static readonly DependencyProperty ProjectNameProperty =
            DependencyProperty.Register("ProjectName", typeof(string), typeof(DropButton),
            new UIPropertyMetadata("Untitled"));

        /// <summary>
        /// Defaults to an empty string until the panel is first opened, which sets it to
        /// defaultpath.
        /// </summary>
        public static readonly DependencyProperty ProjectDirectoryProperty =
            DependencyProperty.Register("ProjectDirectory", typeof(string), typeof(DropButton),
            new UIPropertyMetadata(""));
        /// <summary>
        /// Handled by the command bindings added in OnInitialized; only AddProjectCommand (Enter)
        /// and OpenProjectCommand (Ctrl+O) get key gestures there, so the other two must be raised
        /// by some other element.
        /// </summary>
        public static readonly RoutedCommand AddProjectCommand = new RoutedCommand("Add Project", typeof(DropButton));
        public static readonly RoutedCommand CancelCommand = new RoutedCommand("Cancel", typeof(DropButton));
        public static readonly RoutedCommand FolderBroswerCommand = new RoutedCommand("FolderBroswer", typeof(DropButton));
        public static readonly RoutedCommand OpenProjectCommand = new RoutedCommand("OpenProject", typeof(DropButton));
        public DropButton()
        {
            this.DefaultStyleKey = typeof(DropButton);
        }
        public bool IsPressedMouseOver
        {
            get { return (bool)GetValue(IsPressedMouseOverProperty); }
            set { SetValue(IsPressedMouseOverProperty, value); }
        }
        /// <summary>
        /// Acts only while a DragAdornerHelper drag is under way with a payload. It opens the
        /// panel, keeps the payload as Icon items for the later add, and clears DragStarted so the
        /// same drag cannot open the panel again. The payload must be an IList whose items are
        /// Icon.
        /// </summary>
        public void DropProject()
        {
            if (DragAdornerHelper.DragStarted && DragAdornerHelper.PayLoad != null)
            {
                TriggerDropProject();
               
                collection = ((System.Collections.IList)DragAdornerHelper.PayLoad).Cast<Icon>();
                DragAdornerHelper.DragStarted = false;
            }
        }
        protected override void OnDrop(DragEventArgs e)
        {
            DropProject();
            base.OnDrop(e);
        }
        /// <summary>
        /// Called when the drop project is triggered.
        /// </summary>
        private void TriggerDropProject()
        {
            // Each open starts from the defaults: the folder is created if needed and the
            // directory and name are reset, so a folder or name chosen in an earlier open is not
            // kept.
            if (!Directory.Exists(defaultpath))
                Directory.CreateDirectory(defaultpath);
            ProjectDirectory = defaultpath;
            ProjectName = GetProjectDefaultName();
            IsPressedMouseOver = false;
            // Focusing the box and selecting its text lets typing replace the suggested name at
            // once; projecttxt is the PART_txt template part.
            projecttxt.Focus();
            projecttxt.SelectAll();
            dropstory.Begin();
            // The panel is marked open only after OutStory starts; Cancel plays InStory only while
            // isopen is true.
            isopen = true;
        }
        /// <summary>
        /// To execute drop project on button click
        /// </summary>
        protected override void OnClick()
        {
            // A plain click opens the same panel without dropped icons: an add empties collection
            // and a Cancel forgets it.
            TriggerDropProject();
            base.OnClick();
        }
        /// <summary>
        /// Returns the default new project name
        /// </summary>
        /// <returns></returns>
        public string GetProjectDefaultName()
        {
            // Tries "Untitled", then "Untitled (1)", "Untitled (2)" and so on, and returns the
            // first name that no project in ViewModel.IconProjects uses. For example, with
            // "Untitled" and "Untitled (1)" taken it returns "Untitled (2)". Only names in the
            // view model are compared, not files on disk, and a ViewModel DataContext is needed.
            string projectname = "";
            int number = 0;
            while (true)
            {

                if (number == 0)
                    projectname = "Untitled";
                else
                    projectname = "Untitled (" + number.ToString() + ")";
                IEnumerable<IconProject> iconlist = ViewModel.IconProjects.Where(project => project.Name == projectname);
                if (iconlist.Count() == 0)
                {
                    return projectname;
                }
                number++;
            }
        }
        /// <summary>
        /// To add template parts
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Template parts and resources are fetched by name; a missing one leaves its field
            // null.
            mainGrid = this.GetTemplateChild("PART_MainGrid") as Grid;
            grid = this.GetTemplateChild("grid") as Grid;
            if (mainGrid != null)
            {
                dropstory = mainGrid.Resources["OutStory"] as Storyboard;
                dropstoryin = mainGrid.Resources["InStory"] as Storyboard;
                addproject = mainGrid.Resources["AddProject"] as Storyboard;
                animatedot = mainGrid.Resources["AnimateDot"] as Storyboard;
                slide = mainGrid.Resources["slide"] as Storyboard;
                close = mainGrid.Resources["close"] as Storyboard;
                buttonback = mainGrid.Resources["buttonback"] as Storyboard;
                stoprect = mainGrid.Resources["stoprect"] as Storyboard;
                startrect = mainGrid.Resources["StartRect"] as Storyboard;
                AnimateRect = mainGrid.Resources["AnimateRect"] as Storyboard;
                rect = this.GetTemplateChild("rect") as Rectangle;
                // The project is created in addproject_Completed, so an add takes effect only
                // after the AddProject storyboard has finished.
                if (addproject != null)
                    addproject.Completed += new EventHandler(addproject_Completed);
            }
            projecttxt = this.GetTemplateChild("PART_txt") as TextBox;
            
            base.OnApplyTemplate();
        }
        /// <summary>
        /// Returns true for a usable name. It returns false when any character is in
        /// Path.GetInvalidFileNameChars or when every character is whitespace, and an empty name
        /// also gives false because count 0 equals length 0. For example, "a/b" fails on '/', "   "
        /// fails with count 3 of length 3, and "My Icons" passes. The name must not be null.
        /// </summary>
        private bool CheckInvalidProjectName(string ProjectName)
        {
            int count=0;
            char[] InvalidChars = System.IO.Path.GetInvalidFileNameChars();
            for (int i = 0; i < ProjectName.Length; i++)
            {
                char _char = ProjectName[i];
                if (InvalidChars.Contains(_char))
                {
                    return false;
                }
                if (string.IsNullOrWhiteSpace(_char.ToString()))
                {
                    count++;
                }
               
            }
            if (count == ProjectName.Length)
            {
                return false;
            }
            return true;
            
        }
        /// <summary>
        /// To add project if there is no conflict in names
        /// </summary>
        private void addproject_Completed(object sender, EventArgs e)
        {
            // On success the project is created from the kept icons and the panel is marked
            // closed; collection can be null when no drop came first.
            if (CheckInvalidProjectName(ProjectName))
            {
                ViewModel.AddProject(collection, ProjectName, ProjectDirectory);
                if (collection != null)
                    ((System.Collections.IList)collection).Clear();
                isopen = false;
            }
            else
            {
                // On a bad name a warning with only an OK button is shown, then OutStory replays
                // and isopen is set again, so the panel is back for editing.
                IconMessage message = new IconMessage() 
                { TitleString = "Warning", Message = "Invalid characters in project name.", ShowProgress = false, 
                WindowStartupLocation = WindowStartupLocation.CenterScreen, CloseButtonVisibility = Visibility.Collapsed };
                message.ShowButton1 = false;
                message.Button2.Content = "OK";
                message.ShowDialog();
                dropstory.Begin();
                isopen = true;
            }
        }
        public string ProjectName
        {
            get { return (string)GetValue(ProjectNameProperty); }
            set { SetValue(ProjectNameProperty, value); }
        }
        public string ProjectDirectory
        {
            get { return (string)GetValue(ProjectDirectoryProperty); }
            set { SetValue(ProjectDirectoryProperty, value); }
        }
        /// <summary>
        /// AnimateDottedRect plays AnimateDot and StopAnimating plays buttonback; both need the
        /// template applied.
        /// </summary>
        public void AnimateDottedRect()
        {
            animatedot.Begin();
        }
        public void StopAnimating()
        {
            buttonback.Begin();
        }
        /// <summary>
        /// Caches the DataContext cast to ViewModel on the first non-null result. Once a value is
        /// cached, later DataContext changes are not seen; a null result is tried again on each
        /// call.
        /// </summary>
        public ViewModel ViewModel
        {
            get {
                if(viewModel == null)
                    viewModel = this.DataContext as ViewModel;
                return viewModel;
            }
        }
        protected override void OnInitialized(EventArgs e)
        {
            // The key bindings sit on the button itself, so Enter and Ctrl+O fire only while
            // keyboard focus is inside it, for example in the name box.
            KeyBinding enterbinding = new KeyBinding(AddProjectCommand, new KeyGesture(Key.Return));
            this.InputBindings.Add(enterbinding);

            KeyBinding openbinding = new KeyBinding(OpenProjectCommand, new KeyGesture(Key.O, ModifierKeys.Control));
            this.InputBindings.Add(openbinding);

            // Of the four bindings, only AddProjectCommand has a CanExecute handler, so the other
            // three are always enabled here.
            CommandBinding addprojectbinding = new CommandBinding(AddProjectCommand, OnAddProjectExecuted, CanAddProjectExecute);
            CommandBinding cancelbinding = new CommandBinding(CancelCommand, OnCancelExecuted);
            CommandBinding folderbro = new CommandBinding(FolderBroswerCommand, OnFolderBrowserExecuted);
            CommandBinding openbind = new CommandBinding(OpenProjectCommand, OnExecuteOpenproject);
            this.CommandBindings.Add(addprojectbinding);
            this.CommandBindings.Add(cancelbinding);
            this.CommandBindings.Add(folderbro);
            this.CommandBindings.Add(openbind);
            base.OnInitialized(e);
        }
        private void OnExecuteOpenproject(Object sender, ExecutedRoutedEventArgs args)
        {
            // Reads DataContext directly instead of the cached ViewModel property; with no
            // ViewModel context, Ctrl+O does nothing.
            ViewModel viewModel = this.DataContext as ViewModel;
            if (viewModel != null)
            {
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.Filter = "Metro Studio Icon File (*.metrop)|*.metrop";
                // ShowDialog returns true only when a file was chosen, and the chosen .metrop path
                // goes to OpenIconProject.
                if (dlg.ShowDialog().Value)
                {
                    viewModel.OpenIconProject(dlg.FileName);
                }
            }
        }
        /// <summary>
        /// Acts only for a valid name and a ViewModel context. The target is ProjectDirectory + "\"
        /// + ProjectName + ".metrop", so directory D and name Icons give D\Icons.metrop. A new path
        /// starts AddProject at once; an existing path needs the overwrite dialog to return true.
        /// </summary>
        private void OnAddProjectExecuted(Object sender, ExecutedRoutedEventArgs args)
        {
            if (CheckInvalidProjectName(ProjectName))
            {
                if (ViewModel != null)
                {
                    if (!File.Exists(ProjectDirectory + @"\" + ProjectName + ".metrop"))
                    {
                        addproject.Begin();
                    }
                    else
                    {
                        IconMessage message = new IconMessage() { TitleString = "Warning", CloseButtonVisibility = Visibility.Collapsed, Message = "A project with same name already exists. Do you want to overwrite it?", ShowProgress = false, WindowStartupLocation = WindowStartupLocation.CenterScreen };
                        if (message.ShowDialog().Value)
                        {
                            addproject.Begin();
                        }
                        else
                        {
                            // Declining keeps the panel open, and no storyboard runs.
                            isopen = true;
                        }
                    }
                }
            }
            else
            {
                // The same recovery as a failed add: a warning, then OutStory replays and the
                // panel stays open.
                IconMessage message = new IconMessage() 
                { TitleString = "Warning", CloseButtonVisibility = Visibility.Collapsed, Message = "Invalid Chars in Project Name!", ShowProgress = false, WindowStartupLocation = WindowStartupLocation.CenterScreen };
                message.ShowButton1 = false;
                message.Button2.Content = "OK";
                message.ShowDialog();
                dropstory.Begin();
                isopen = true;
            }
        }
        private void OnFolderBrowserExecuted(Object sender, ExecutedRoutedEventArgs args)
        {
            // Works only while the panel is open. The default folder is created first because the
            // dialog always starts there rather than at the current ProjectDirectory. A chosen
            // folder replaces ProjectDirectory, and cancelling keeps the current one.
            if (isopen)
            {
                if (!Directory.Exists(defaultpath))
                    Directory.CreateDirectory(defaultpath);
                Syncfusion.Windows.Tools.Controls.FolderBrowser browser = new Syncfusion.Windows.Tools.Controls.FolderBrowser(Syncfusion.Windows.Tools.LocationID.Desktop, "Select the folder for saving the Metro Studio Project file.");
                browser.ShowEditBox = true;
                browser.ShowFullPath = true;
                browser.ShowNewFolderButton = true;
                browser.StartSelectedDirectory = defaultpath;
                browser.DialogTitle = "Choose Project Location";
                browser.UseNewUI = true;
                browser.UseNewDialogStyle = true;
                if (browser.ShowDialog().Value)
                {
                    ProjectDirectory = browser.SelectedDirectory;
                }
            }
        }
        private void OnCancelExecuted(Object sender, ExecutedRoutedEventArgs args)
        {
            // Cancel closes the panel and forgets the dropped icons.
            collection = null;
            // InStory runs only while the panel is open, so a repeated Cancel does not replay it.
            if (isopen)
            {
                dropstoryin.Begin();
                isopen = false;
            }
        }
        /// <summary>
        /// Enables the add only for a non-empty name. When ViewModel or its IconProjects is null,
        /// CanExecute is never set and stays false.
        /// </summary>
        private void CanAddProjectExecute(Object sender, CanExecuteRoutedEventArgs args)
        {
            if (ViewModel != null && ViewModel.IconProjects != null)
            {
                args.CanExecute = !string.IsNullOrEmpty(ProjectName);
            }
        }
    }
}
