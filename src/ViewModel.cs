using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;

namespace MetroGraphicsPackage
{
    /// <summary>
    /// The main window's DataContext: the icon groups, the search, the copy setting and the
    /// projects on the tray.
    /// </summary>
    public class ViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The config file that Shell keeps its own settings in; the tray's projects and the export
        /// folder are kept there too.
        /// </summary>
        private string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\ExampleVendor\Metro Studio\Project Configuration\ProjectConfig.dat";
        /// <summary>
        /// The folder ExportDialog last exported to.
        /// </summary>
        internal string folderPath;

        private ObservableCollection<IconGroup> groups = new ObservableCollection<IconGroup>();
        private ObservableCollection<IconProject> iconProjects = new ObservableCollection<IconProject>();
        private IconGroup selectedItem;
        private int selectedIndex;
        private string searchString;
        private List<Icon> searchResult = new List<Icon>();
        private CopySettings copySetting;

        public ViewModel()
        {
            LoadGroups();
            selectedItem = groups.FirstOrDefault();
            // A .metrop file given on the command line is opened on the tray at start.
            if (Application.Current != null && Application.Current.Properties["FilePath"] != null)
                OpenIconProject(Application.Current.Properties["FilePath"].ToString());
        }

        #region Properties
        /// <summary>
        /// The icon groups, read from the icon data file shipped with the program.
        /// </summary>
        public ObservableCollection<IconGroup> Groups
        {
            get { return groups; }
        }

        /// <summary>
        /// The group shown beside the group list.
        /// </summary>
        public IconGroup SelectedItem
        {
            get { return selectedItem; }
            set { selectedItem = value; OnPropertyChanged("SelectedItem"); }
        }

        /// <summary>
        /// The page of the main window: 0 the icon groups, 1 the search results.
        /// </summary>
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set { selectedIndex = value; OnPropertyChanged("SelectedIndex"); }
        }

        /// <summary>
        /// A non-empty string fills SearchResult with the icons whose name contains it, ignoring
        /// case, and shows the search page.
        /// </summary>
        public string SearchString
        {
            get { return searchString; }
            set
            {
                // The same text again (the search box losing focus to a result) keeps the list,
                // so the tile being clicked is not replaced.
                bool changed = value != searchString;
                searchString = value;
                OnPropertyChanged("SearchString");
                if (!string.IsNullOrEmpty(value))
                {
                    if (changed)
                    {
                        // A new list for a new text, so that a view bound to the old one sees the change.
                        searchResult = groups.SelectMany(group => group.Icons)
                            .Where(icon => icon.Name != null && icon.Name.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0)
                            .ToList();
                        OnPropertyChanged("SearchResult");
                    }
                    SelectedIndex = 1;
                }
            }
        }

        public List<Icon> SearchResult
        {
            get { return searchResult; }
        }

        /// <summary>
        /// How icons go to the clipboard.
        /// </summary>
        public CopySettings CopySetting
        {
            get { return copySetting; }
            set { copySetting = value; OnPropertyChanged("CopySetting"); }
        }

        /// <summary>
        /// The projects on the tray.
        /// </summary>
        public ObservableCollection<IconProject> IconProjects
        {
            get { return iconProjects; }
        }
        #endregion

        #region Icon groups
        /// <summary>
        /// Reads the groups and their icons from IconData.xml (embedded in the program): a group
        /// has a Name and icons, each with a Name and the path Data of its geometry; a group with
        /// HasCharacterMap holds the character map's icon.
        /// </summary>
        private void LoadGroups()
        {
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("MetroGraphicsPackage.IconData.xml"))
            {
                XDocument document = XDocument.Load(stream);
                foreach (XElement groupElement in document.Root.Elements("Group"))
                {
                    IconGroup group = new IconGroup()
                    {
                        Name = (string)groupElement.Attribute("Name"),
                        HasCharacterMap = (bool?)groupElement.Attribute("HasCharacterMap") ?? false
                    };
                    foreach (XElement iconElement in groupElement.Elements("Icon"))
                    {
                        Icon icon = new Icon();
                        icon.Name = (string)iconElement.Attribute("Name");
                        icon.GroupName = group.Name;
                        icon.viewModel = this;
                        icon.HasCharacterMap = group.HasCharacterMap;
                        string data = (string)iconElement.Attribute("Data");
                        if (data != null)
                            icon.Source = new System.Windows.Shapes.Path() { Data = Geometry.Parse(data) };
                        group.Icons.Add(icon);
                    }
                    groups.Add(group);
                }
            }
        }
        #endregion

        #region Projects
        /// <summary>
        /// Creates directory\name.metrop holding copies of the icons (none for a project made by a
        /// click), saves it and puts it on the tray in place of an entry for the same file.
        /// </summary>
        public void AddProject(IEnumerable<Icon> icons, string name, string directory)
        {
            IconProject project = new IconProject(this, Path.Combine(directory, name + ".metrop"));
            if (icons != null)
            {
                foreach (Icon icon in icons)
                    project.Icons.Add(project.CopyIcon(icon));
            }
            project.Save();
            PutOnTray(project);
        }

        /// <summary>
        /// Makes a project that holds the icon itself, puts it on the tray and returns it; the
        /// caller saves it.
        /// </summary>
        public IconProject AddSingleIconProject(Icon icon, string name, string directory)
        {
            IconProject project = new IconProject(this, Path.Combine(directory, name + ".metrop"));
            project.Icons.Add(icon);
            icon.iconProject = project;
            PutOnTray(project);
            return project;
        }

        /// <summary>
        /// Loads a .metrop file onto the tray, once per file. A file that is gone gets an empty
        /// entry, which asks to be removed when icons are dropped on it.
        /// </summary>
        public void OpenIconProject(string path)
        {
            if (FindProject(path) != null)
                return;
            IconProject iconProject = new IconProject(this, path);
            if (File.Exists(path))
                iconProject.Load();
            iconProjects.Add(iconProject);
        }

        /// <summary>
        /// Puts the project on the tray in place of an entry for the same file.
        /// </summary>
        private void PutOnTray(IconProject project)
        {
            IconProject previous = FindProject(project.FilePath);
            if (previous != null)
                iconProjects[iconProjects.IndexOf(previous)] = project;
            else
                iconProjects.Add(project);
        }

        /// <summary>
        /// The tray's entry for the file, or null.
        /// </summary>
        private IconProject FindProject(string path)
        {
            return iconProjects.FirstOrDefault(project => string.Equals(project.FilePath, path, StringComparison.OrdinalIgnoreCase));
        }
        #endregion

        #region Config file
        /// <summary>
        /// Writes the tray's project paths and the export folder into the config file, keeping
        /// what Shell writes there.
        /// </summary>
        public void SetFolderPath()
        {
            if (!Directory.Exists(Path.GetDirectoryName(path)))
                Directory.CreateDirectory(Path.GetDirectoryName(path));
            XDocument document = File.Exists(path) ? XDocument.Load(path) : new XDocument(new XElement("IconProjects"));
            XElement element = document.Descendants("IconProjects").FirstOrDefault();
            if (element != null)
            {
                element.Elements("IconProject").Remove();
                foreach (IconProject project in iconProjects)
                    element.Add(new XElement("IconProject", new XAttribute("Path", project.FilePath)));
                element.SetAttributeValue("FolderPath", folderPath);
            }
            document.Save(path);
        }

        /// <summary>
        /// Puts the projects of the last run back on the tray and restores the export folder.
        /// </summary>
        public void GetFolderPath()
        {
            if (!File.Exists(path))
                return;
            XDocument document = XDocument.Load(path);
            XElement element = document.Descendants("IconProjects").FirstOrDefault();
            if (element != null)
            {
                folderPath = (string)element.Attribute("FolderPath");
                foreach (XElement project in element.Elements("IconProject"))
                    OpenIconProject((string)project.Attribute("Path"));
            }
        }

        /// <summary>
        /// Turns an attribute's text back into a value of the type: brushes, font families, enums,
        /// nullable numbers (empty gives null), bool, numbers and strings, culture-independent.
        /// </summary>
        public object Cast(string value, Type type)
        {
            Type underlying = Nullable.GetUnderlyingType(type);
            if (underlying != null)
            {
                if (string.IsNullOrEmpty(value))
                    return null;
                type = underlying;
            }
            if (typeof(Brush).IsAssignableFrom(type))
                return new BrushConverter().ConvertFromInvariantString(value);
            if (type == typeof(FontFamily))
                return new FontFamily(value);
            if (type.IsEnum)
                return Enum.Parse(type, value);
            if (type == typeof(string))
                return value;
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
        #endregion

        #region Property Changed Notifier
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyname)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
            }
        }
        #endregion Property Changed Notifier
    }
}
