using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MetroGraphicsPackage
{
    /// <summary>
    /// The first page of the main window: the icon groups and, beside them, the selected group's
    /// icons or, for the character group, the character map.
    /// </summary>
    public partial class IconPackView : UserControl
    {
        public IconPackView()
        {
            InitializeComponent();
            // The character map edits the one icon of the group that HasCharacterMap; it reads
            // that icon from its DataContext when it loads.
            ViewModel viewModel = Application.Current.MainWindow.DataContext as ViewModel;
            IconGroup group = viewModel.Groups.FirstOrDefault(g => g.HasCharacterMap);
            if (group != null)
                this.charactermap.DataContext = group.Icons.FirstOrDefault();
        }
    }
}
