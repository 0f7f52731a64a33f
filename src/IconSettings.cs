using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace MetroGraphicsPackage
{
    /// <summary>
    /// The look of one icon: brushes, size, padding, angle, background shape and, for a character
    /// icon, its character and font. Shell and IconProject write every public property but IsDirty
    /// as an XML attribute and read it back through ViewModel.Cast.
    /// </summary>
    public class IconSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// The sizes in px that SizeIndex 1 to 6 select; 7 is a custom size.
        /// </summary>
        private static readonly double[] sizes = { 16, 24, 32, 48, 128, 256 };

        /// <summary>
        /// The icon that owns these settings; set in Icon's constructor.
        /// </summary>
        internal Icon icon;
        /// <summary>
        /// The icon's name, cached with the settings so that a project can restore it.
        /// </summary>
        internal string name;

        private Brush iconBrush = Brushes.White;
        private Brush backgroundBrush = new SolidColorBrush(Color.FromRgb(0x1B, 0xA1, 0xE2));
        private IconShapes shape = IconShapes.FillCircle;
        private int sizeIndex;
        private double? customSize;
        private double? padding = 20;
        private int? angle = 0;
        private string character = "";
        private FontFamily fontFamily = SystemFonts.MessageFontFamily;
        private bool isDirty;

        public Brush IconBrush
        {
            get { return iconBrush; }
            set { iconBrush = value; OnPropertyChanged("IconBrush"); }
        }

        public Brush BackgroundBrush
        {
            get { return backgroundBrush; }
            set { backgroundBrush = value; OnPropertyChanged("BackgroundBrush"); }
        }

        /// <summary>
        /// The shape drawn behind the icon in BackgroundBrush.
        /// </summary>
        public IconShapes Shape
        {
            get { return shape; }
            set { shape = value; OnPropertyChanged("Shape"); }
        }

        /// <summary>
        /// 1 to 6 select the sizes 16, 24, 32, 48, 128 and 256 px in CustomSize; any other index
        /// (7 is the custom size) leaves CustomSize alone.
        /// </summary>
        public int SizeIndex
        {
            get { return sizeIndex; }
            set
            {
                sizeIndex = value;
                OnPropertyChanged("SizeIndex");
                if (value >= 1 && value <= sizes.Length)
                    CustomSize = sizes[value - 1];
            }
        }

        /// <summary>
        /// The icon's side in px; null while several icons with different sizes are edited
        /// together.
        /// </summary>
        public double? CustomSize
        {
            get { return customSize; }
            set { customSize = value; OnPropertyChanged("CustomSize"); UpdateCharacterIcon(); }
        }

        /// <summary>
        /// The space around the icon, in percent of its size.
        /// </summary>
        public double? Padding
        {
            get { return padding; }
            set { padding = value; OnPropertyChanged("Padding"); }
        }

        /// <summary>
        /// The icon's rotation in degrees.
        /// </summary>
        public int? Angle
        {
            get { return angle; }
            set { angle = value; OnPropertyChanged("Angle"); }
        }

        /// <summary>
        /// The text a character icon is drawn from.
        /// </summary>
        public string Character
        {
            get { return character; }
            set { character = value; OnPropertyChanged("Character"); UpdateCharacterIcon(); }
        }

        /// <summary>
        /// The font a character icon is drawn in.
        /// </summary>
        public FontFamily FontFamily
        {
            get { return fontFamily; }
            set { fontFamily = value; OnPropertyChanged("FontFamily"); UpdateCharacterIcon(); }
        }

        public bool IsDirty
        {
            get { return isDirty; }
            set { isDirty = value; OnPropertyChanged("IsDirty"); }
        }

        /// <summary>
        /// A character icon's path follows its character, font and size; other icons keep theirs.
        /// A size of 0 (PropertiesView passes through it before it sets 16) draws nothing.
        /// </summary>
        private void UpdateCharacterIcon()
        {
            if (icon != null && icon.HasCharacterMap && character != null && fontFamily != null && customSize > 0)
                icon.UpdateCharacterIcon();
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
