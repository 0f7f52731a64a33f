using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Xml.Linq;

namespace MetroGraphicsPackage
{
    /// <summary>
    /// A project on the tray: a .metrop file (XML) holding icons with their settings.
    /// </summary>
    public class IconProject : INotifyPropertyChanged
    {
        internal ViewModel viewModel;
        private string name;
        private string filePath;
        private ObservableCollection<Icon> icons = new ObservableCollection<Icon>();
        private List<Icon> deletedIcons = new List<Icon>();
        private SpriteSettings spriteSettings = new SpriteSettings();
        private bool isDirty;

        /// <summary>
        /// A project for the file; its name is the file's name without the extension.
        /// </summary>
        public IconProject(ViewModel viewModel, string filePath)
        {
            this.viewModel = viewModel;
            this.FilePath = filePath;
            this.Name = System.IO.Path.GetFileNameWithoutExtension(filePath);
        }

        #region Properties
        public string Name
        {
            get { return name; }
            set { name = value; OnPropertyChanged("Name"); }
        }

        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; OnPropertyChanged("FilePath"); }
        }

        public ObservableCollection<Icon> Icons
        {
            get { return icons; }
            set { icons = value; OnPropertyChanged("Icons"); }
        }

        /// <summary>
        /// The icons deleted in the project dialog, kept until the project is saved so that closing
        /// without saving puts them back.
        /// </summary>
        public List<Icon> DeletedIcons
        {
            get { return deletedIcons; }
        }

        public SpriteSettings SpriteSettings
        {
            get { return spriteSettings; }
        }

        public bool IsDirty
        {
            get { return isDirty; }
            set { isDirty = value; OnPropertyChanged("IsDirty"); }
        }
        #endregion

        #region File
        /// <summary>
        /// Writes the project to FilePath.
        /// </summary>
        public void Save()
        {
            XElement root = new XElement("IconProject");
            foreach (Icon icon in Icons)
                root.Add(ToElement(icon));
            new XDocument(root).Save(FilePath);
        }

        /// <summary>
        /// Appends the icons just added to the project to its file (the caller has found it on
        /// disk).
        /// </summary>
        public void UpdateIconProject(List<Icon> newIcons, bool rewrite)
        {
            XDocument document = XDocument.Load(FilePath);
            foreach (Icon icon in newIcons)
                document.Root.Add(ToElement(icon));
            document.Save(FilePath);
        }

        /// <summary>
        /// Reads the icons of the file at FilePath into Icons. A character icon stored without a
        /// path rebuilds it from its character and font.
        /// </summary>
        public void Load()
        {
            XDocument document = XDocument.Load(FilePath);
            foreach (XElement element in document.Root.Elements("Icon"))
            {
                Icon icon = new Icon();
                icon.Name = (string)element.Attribute("Name");
                icon.GroupName = (string)element.Attribute("GroupName");
                icon.iconProject = this;
                icon.viewModel = viewModel;
                XElement settings = element.Element("Settings");
                if (settings != null)
                {
                    foreach (XAttribute attribute in settings.Attributes())
                    {
                        PropertyInfo property = typeof(IconSettings).GetProperty(attribute.Name.LocalName);
                        if (property != null)
                            property.SetValue(icon.Settings, viewModel.Cast(attribute.Value, property.PropertyType), null);
                    }
                }
                string data = (string)element.Attribute("Data");
                if (data != null)
                    icon.Source = new System.Windows.Shapes.Path() { Data = Geometry.Parse(data) };
                icon.HasCharacterMap = (bool?)element.Attribute("HasCharacterMap") ?? false;
                if (icon.HasCharacterMap && data == null)
                    icon.UpdateCharacterIcon();
                Icons.Add(icon);
            }
        }

        /// <summary>
        /// Takes the project off the tray; its file is left alone.
        /// </summary>
        public void Delete()
        {
            if (viewModel != null)
                viewModel.IconProjects.Remove(this);
        }

        private static XElement ToElement(Icon icon)
        {
            XElement element = new XElement("Icon",
                new XAttribute("Name", icon.Name ?? ""),
                new XAttribute("GroupName", icon.GroupName ?? ""),
                new XAttribute("HasCharacterMap", icon.HasCharacterMap));
            if (icon.Source != null && icon.Source.Data != null)
                element.SetAttributeValue("Data", icon.Source.Data.ToString(CultureInfo.InvariantCulture));
            XElement settings = new XElement("Settings");
            foreach (PropertyInfo property in typeof(IconSettings).GetProperties())
            {
                if (property.Name != "IsDirty")
                    settings.SetAttributeValue(property.Name, property.GetValue(icon.Settings, null));
            }
            element.Add(settings);
            return element;
        }
        #endregion

        #region Settings
        /// <summary>
        /// A copy of the settings with every public property's value.
        /// </summary>
        public object Clone(IconSettings settings)
        {
            IconSettings clone = new IconSettings();
            foreach (PropertyInfo property in typeof(IconSettings).GetProperties())
                property.SetValue(clone, property.GetValue(settings, null), null);
            return clone;
        }

        /// <summary>
        /// True when all the project's icons share the same look (the character and font of a
        /// character icon aside).
        /// </summary>
        public bool ValidateProperties()
        {
            Icon first = Icons.FirstOrDefault();
            if (first == null)
                return true;
            foreach (PropertyInfo property in typeof(IconSettings).GetProperties())
            {
                if (property.Name == "IsDirty" || property.Name == "Character" || property.Name == "FontFamily")
                    continue;
                object value = property.GetValue(first.Settings, null);
                foreach (Icon icon in Icons)
                {
                    if (!Equals(Convert.ToString(value, CultureInfo.InvariantCulture), Convert.ToString(property.GetValue(icon.Settings, null), CultureInfo.InvariantCulture)))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A copy of the icon for this project, as a drop on the tray makes it: its name, group,
        /// path and, for a character icon, its character and font.
        /// </summary>
        internal Icon CopyIcon(Icon source)
        {
            Icon icon = new Icon();
            icon.HasCharacterMap = source.HasCharacterMap;
            icon.Name = source.Name;
            icon.Settings.Character = source.Settings.Character;
            icon.Settings.FontFamily = source.Settings.FontFamily;
            icon.iconProject = this;
            icon.viewModel = viewModel;
            icon.Source = source.Source;
            icon.GroupName = source.GroupName;
            return icon;
        }
        #endregion

        #region XAML
        private static readonly XNamespace presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private static readonly XNamespace xaml = "http://schemas.microsoft.com/winfx/2006/xaml";
        /// <summary>
        /// The icons that the XAML page shows, kept for CreateAppBarStyle.
        /// </summary>
        private List<Icon> xamlIcons = new List<Icon>();

        /// <summary>
        /// Shows the resource dictionary of the list's selected icons (all of them when none is
        /// selected), in list order, on the XAML page of the project dialog holding the list, and
        /// turns the dialog to that page: each icon is a Path keyed by its name.
        /// </summary>
        public void GetResourceDictionary(IconBox box)
        {
            xamlIcons = box.Items.Cast<Icon>().Where(icon => box.SelectedItems.Count == 0 || box.SelectedItems.Contains(icon)).ToList();
            XElement dictionary = NewDictionary();
            foreach (Icon icon in xamlIcons)
                dictionary.Add(ToPath(icon, new XAttribute(xaml + "Key", icon.Name ?? "")));
            IconProjectDialog dialog = Syncfusion.Windows.Shared.VisualUtils.FindAncestor(box, typeof(IconProjectDialog)) as IconProjectDialog;
            dialog.sourcecodeview.PathSource = dictionary.ToString();
            dialog.View.SelectedIndex = 1;
            // The XAML button now leads back to the icons.
            dialog.xaml.Text = "Icons";
        }

        /// <summary>
        /// The XAML of an app bar button style for each icon of the XAML page: based on
        /// AppBarButtonStyle, named after the icon, with its Path as content.
        /// </summary>
        public string CreateAppBarStyle()
        {
            XElement dictionary = NewDictionary();
            foreach (Icon icon in xamlIcons)
            {
                dictionary.Add(new XElement(presentation + "Style",
                    new XAttribute(xaml + "Key", icon.Name + "AppBarButtonStyle"),
                    new XAttribute("TargetType", "Button"),
                    new XAttribute("BasedOn", "{StaticResource AppBarButtonStyle}"),
                    new XElement(presentation + "Setter", new XAttribute("Property", "AutomationProperties.Name"), new XAttribute("Value", icon.Name ?? "")),
                    new XElement(presentation + "Setter", new XAttribute("Property", "Content"),
                        new XElement(presentation + "Setter.Value", ToPath(icon)))));
            }
            return dictionary.ToString();
        }

        private static XElement NewDictionary()
        {
            return new XElement(presentation + "ResourceDictionary",
                new XAttribute("xmlns", presentation.NamespaceName),
                new XAttribute(XNamespace.Xmlns + "x", xaml.NamespaceName));
        }

        /// <summary>
        /// The icon's geometry as a Path in its icon brush, stretched uniformly to its room.
        /// </summary>
        private static XElement ToPath(Icon icon, params object[] attributes)
        {
            return new XElement(presentation + "Path", attributes,
                new XAttribute("Data", icon.Source.Data.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("Fill", Convert.ToString(icon.Settings.IconBrush, CultureInfo.InvariantCulture)),
                new XAttribute("Stretch", "Uniform"));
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
