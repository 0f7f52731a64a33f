using System.Collections.ObjectModel;

namespace MetroGraphicsPackage
{
    /// <summary>
    /// A named group of icons shown in the main window. A group that HasCharacterMap holds the one
    /// icon that the character map edits.
    /// </summary>
    public class IconGroup
    {
        private ObservableCollection<Icon> icons = new ObservableCollection<Icon>();

        public string Name { get; set; }

        public ObservableCollection<Icon> Icons
        {
            get { return icons; }
        }

        public bool HasCharacterMap { get; set; }
    }
}
