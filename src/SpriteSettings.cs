/*
 * Holds a sprite's layout direction and background brush and raises PropertyChanged by name
 * whenever either is set, so WPF bindings to these properties refresh.
 */
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media;

namespace MetroGraphicsPackage
{
    /// <summary>
    /// How a project's sprite is laid out: the icons side by side in Orientation, on Background.
    /// </summary>
    public class SpriteSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// New settings start horizontal on a transparent background until a setter replaces them.
        /// </summary>
        private Orientation orientation = Orientation.Horizontal;
        private Brush background = Brushes.Transparent;

        public Orientation Orientation
        {
            get { return orientation; }
            // The event is raised on every assignment, even when the new value equals the old one.
            set { orientation = value; OnPropertyChanged("Orientation"); }
        }

        public Brush Background
        {
            get { return background; }
            set { background = value; OnPropertyChanged("Background"); }
        }

        #region Property Changed Notifier
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Public, so callers can also raise the event for any property name; with no subscribers,
        /// nothing happens.
        /// </summary>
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
