using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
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
        /// Appends the icons just added to the project to its file; with rewrite, writes the whole
        /// project instead.
        /// </summary>
        public void UpdateIconProject(List<Icon> newIcons, bool rewrite)
        {
            if (rewrite || !File.Exists(FilePath))
            {
                Save();
                return;
            }
            XDocument document = XDocument.Load(FilePath);
            foreach (Icon icon in newIcons)
                document.Root.Add(ToElement(icon));
            document.Save(FilePath);
        }

        /// <summary>
        /// Reads the icons of the file at FilePath into Icons. A character icon rebuilds its path
        /// from its character and font.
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
                if (icon.HasCharacterMap)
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

        public void GetResourceDictionary(IconBox box)
        {
        }

        public string CreateAppBarStyle()
        {
            return "";
        }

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
