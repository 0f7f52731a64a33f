/*
 * Models one vector icon for a WPF view: a name, a source Path and a display copy (ClonedPath)
 * whose fill follows the brush in the icon's IconSettings, with PropertyChanged raised for
 * bindings. The constructor creates the settings and listens to them, so an IconBrush change
 * refills the copy. Assigning Source, directly or through UpdateCharacterIcon, which turns a font
 * character into geometry, refreshes the copy via RefineClonedPath. Lazily built commands open a
 * detail dialog and copy, save or export an IconProjectView, using the viewModel field for copy
 * settings and for registering a new project.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;
using Path = System.Windows.Shapes.Path;
using System.IO;

namespace MetroGraphicsPackage
{
    [Serializable()]
    public class Icon : INotifyPropertyChanged
    {
        private String name;
        public String Name
        {
            get { return name; }
            set { name = value; OnPropertyChanged("Name"); }
        }

        /// <summary>
        /// Plain field: unlike Name, changing it raises no PropertyChanged.
        /// </summary>
        public String XmlName;

        private System.Windows.Shapes.Path source;
        private IconCommand saveCommand, export;
        private System.Windows.Shapes.Path clonedPath;
        private bool isSelected;
        private string pathSource;
        /// <summary>
        /// Save uses these two: isproject picks between asking for a file and saving straight to
        /// iconProject.
        /// </summary>
        internal IconProject iconProject;
        internal bool isproject;
        internal IconSettings cache;
        private IconSettings settings;
        private FrameworkElement control;
        private IconCommand openDetail;
        private IconCommand copy;
        private bool hasCharacterMap, isDirty;

        internal ViewModel viewModel;

        /// <summary>
        /// Settings is wired up before SizeIndex is set, so notifications raised by that assignment
        /// already reach Settings_PropertyChanged.
        /// </summary>
        public Icon()
        {
            Settings = new IconSettings();
            Settings.icon = this;
            Settings.PropertyChanged += new PropertyChangedEventHandler(Settings_PropertyChanged);
            Settings.SizeIndex = 4;
            
        }

        /// <summary>
        /// Only IconBrush is handled. Re-raising ClonedPath lets bindings re-read the clone even
        /// though the Path object itself is unchanged.
        /// </summary>
        void Settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "IconBrush" )
            {
                SetIconBrush();
                OnPropertyChanged("ClonedPath");

            }
        }
        /// <summary>
        /// Does nothing while no clone exists, e.g. before any Source has been assigned.
        /// </summary>
        public void SetIconBrush()
        {
            if (ClonedPath != null)
                ClonedPath.Fill = Settings.IconBrush;
        }
        public String GroupName
        {
            get;
            set;

        }
        /// <summary>
        /// The handler subscription and the back-reference to this icon are set up only in the
        /// constructor, on the instance created there.
        /// </summary>
        public IconSettings Settings
        {
            get
            {
                return settings;
            }
            set
            {
                settings = value;
                OnPropertyChanged("Settings");
            }
        }
        public FrameworkElement MainControl
        {
            get { return control; }
            set { control = value; }
        }

        public string PathSource
        {
            get
            {
                return pathSource;
            }
            set
            {
                pathSource = value;
                OnPropertyChanged("PathSource");
            }
        }
        public bool IsSelected
        {
            get { return isSelected; }
            set { isSelected = value; OnPropertyChanged("IsSelected"); }
        }

        public System.Windows.Shapes.Path Source
        {
            get { return source; }
            set
            {
                source = value;
                // ClonedPath is created while it is null. Once a clone exists, a new Source
                // gives it a copy of the new geometry, and margin, stretch and fill are applied
                // again.
                RefineClonedPath();
                OnPropertyChanged("Source");
            }
        }

        public System.Windows.Shapes.Path ClonedPath
        {
            get { return clonedPath; }
            set
            {
                clonedPath = value;
                OnPropertyChanged("ClonedPath");
            }
        }
        /// <summary>
        /// Built on first access and reused afterwards. The command parameter is ignored.
        /// </summary>
        public IconCommand OpenDetail
        {
            get
            {
                if(openDetail == null )
                {
                    openDetail = new IconCommand((param) =>
                        {
                            OpenDialog();
                        }
                       );
                }
                return openDetail;
            }
        }
        public IconCommand CopyCommand
        {
            get
            {
                if (copy == null)
                {
                    // The command parameter is handed to Copy unchanged.
                    copy = new IconCommand(new Action<object>(Copy));
                }
                return copy;
            }
        }
        /// <summary>
        /// Raises no PropertyChanged; its value decides whether UpdateCharacterIcon does anything.
        /// </summary>
        public bool HasCharacterMap
        {
            get
            {
                return hasCharacterMap;
            }
            set
            {
                hasCharacterMap = value;

            }
        }
        public bool IsDirty
        {
            get { return isDirty; }
            set { isDirty = value; OnPropertyChanged("IsDirty"); }
        }
        /// <summary>
        /// Acts only when the parameter is an IconProjectView; any other value, null included,
        /// leaves the clipboard alone. The view's MainGrid is copied using viewModel.CopySetting.
        /// </summary>
        public void Copy(object value)
        {
            
            if (value is IconProjectView)
            {
                FrameworkElement element = (value as IconProjectView).MainGrid;
                IconUtils.CopyImage(element, viewModel.CopySetting);
                
            }
        }
        public IconCommand SaveCommand
        {
            get
            {
                if (saveCommand == null)
                {
                    saveCommand = new IconCommand(new Action<object>(Save));
                }
                return saveCommand;
            }
        }
        public IconCommand ExportCommand
        { 
            get
            {
                if(export == null)
                {
                    export = new IconCommand(new Action<object>(Export));
                }
                return export;
            }        
        }
        /// <summary>
        /// Modal: blocks until the dialog closes. The dialog binds to this icon and is owned by the
        /// main window.
        /// </summary>
        public void OpenDialog()
        {
            IconDialog iconDialog = new IconDialog();
            iconDialog.DataContext = this;
            iconDialog.Owner = Application.Current.MainWindow;
            iconDialog.ShowDialog();
        }
        /// <summary>
        /// Draws Settings.Character at twice CustomSize, so a size of 48 gives an em size of 96.
        /// CustomSize must have a value. Flattening turns the glyph's curves into line segments.
        /// Assigning Source then rebuilds the clone with Uniform stretch and the current brush.
        /// </summary>
        public void UpdateCharacterIcon()
        {
            if(HasCharacterMap)
            {
                CultureInfo en = new CultureInfo("en-US");
                FontFamily family = Settings.FontFamily;
                Typeface tf = new Typeface(family, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
                FormattedText ft = new FormattedText(Settings.Character, en, System.Windows.FlowDirection.LeftToRight, tf, Settings.CustomSize.Value * 2, Brushes.Black);
                Geometry geo = ft.BuildGeometry(new System.Windows.Point(0, 0));
                System.Windows.Media.PathGeometry path = geo.GetFlattenedPathGeometry();
                System.Windows.Shapes.Path shapePath = new System.Windows.Shapes.Path() { Stretch = System.Windows.Media.Stretch.Fill, Data = path };
                Source = shapePath;
            }
        }
        /// <summary>
        /// The first save asks for a .metrop file and registers the icon as a single-icon project;
        /// later saves go straight to that project. A cancelled dialog leaves isproject false and
        /// IsDirty unchanged.
        /// </summary>
        private void Save(object element)
        {
            if (!isproject)
            {
                Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
                dlg.FileName = Name;
                dlg.Filter = "Metro Studio Icon File (*.metrop)|*.metrop";

                // Show save file dialog box
                Nullable<bool> result = dlg.ShowDialog();

                // Process save file dialog box results
                if (result.Value)
                {
                    isproject = true;
                    // For "icons/star.metrop" the project is named "star" and stored in the
                    // "icons" directory.
                    iconProject = viewModel.AddSingleIconProject(this, System.IO.Path.GetFileName(dlg.FileName).Replace(".metrop", ""), System.IO.Path.GetDirectoryName(dlg.FileName));
                    iconProject.Save();
                    IsDirty = false;
                }
            }
            else
            {
                if (iconProject != null)
                {
                    iconProject.Save();
                    IsDirty = false;
                }
            }
        }
        /// <summary>
        /// Writes nothing unless the parameter is an IconProjectView. An extension of exactly
        /// ".xaml" (the test is case-sensitive) saves the view's XAML markup. Any other extension
        /// passes MainGrid to IconUtils.Save with the chosen file name.
        /// </summary>
        private void Export(object element)
        {
                Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
                dlg.FileName = Name;
                dlg.Filter = @"PNG image(*.png)|*.png|Bitmap Image (*.bmp)|*.bmp|JPEG file(*.jpeg)|*.jpeg|GIF Image(*.gif)|*.gif|Icon file(*.ico)|*.ico|Tiff image(*.tiff)|*.tiff|XAML (*.xaml)|*.xaml|All files (*.*)|*.*";
                // Show save file dialog box
                Nullable<bool> result = dlg.ShowDialog();
                // Only read after the user confirms the dialog.
                string extension = "";
                // Process save file dialog box results
                if (result.Value)
                {
                     extension = System.IO.Path.GetExtension(dlg.FileName);
                     if (element is IconProjectView)
                     {
                         if (extension == ".xaml")
                         {
                             IconUtils.Save((element as IconProjectView).GetXAML(), dlg.FileName);
                         }
                         else
                             IconUtils.Save((element as IconProjectView).MainGrid, dlg.FileName);
                     }
                }           
        }
        /// <summary>
        /// Copies only the geometry; fill, stretch and margin keep their defaults. Source must be
        /// set, since its Data is read without a check.
        /// </summary>
        public Path Clone()
        {
            return new Path()
            {
                Data = Source.Data.Clone()
            };
        }
        /// <summary>
        /// Same as Clone(), but the copy starts with the given fill.
        /// </summary>
        public Path Clone(System.Windows.Media.Brush fillcolor)
        {
            Path path = new Path()
            {
                Fill = fillcolor,
            };
            path.Data = Source.Data.Clone();
            return path;
        }
        /// <summary>
        /// Three cases. With no clone and a Source, a new clone is made. With both, the existing
        /// clone gets a copy of the current geometry, so bindings keep the same object. With no
        /// Source, the geometry is left alone. Any existing clone then gets zero margin, Uniform
        /// stretch and the current IconBrush.
        /// </summary>
        public void RefineClonedPath()
        {
            if (ClonedPath == null && Source != null)
                ClonedPath = Clone();
            else if (Source != null)
                ClonedPath.Data = Source.Data.Clone();
            if (ClonedPath != null)
            {
                ClonedPath.Margin = new Thickness(0);
                ClonedPath.Stretch = Stretch.Uniform;
                ClonedPath.Fill = Settings.IconBrush;
            }
        }
        /// <summary>
        /// Serializes the given path to a XAML string with XamlWriter.
        /// </summary>
        private string ParseSource(Path path)
        {
            return XamlWriter.Save(path);
        }
        #region Property Changed Notifier



        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Skips raising the event when nothing is subscribed.
        /// </summary>
        public void OnPropertyChanged(string propertyname)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }

        /// <summary>
        /// Returns Name as is, so the result is null until a name is assigned.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        #endregion Property Changed Notifier
    }
}
