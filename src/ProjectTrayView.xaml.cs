using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MetroGraphicsPackage
{
    /// <summary>
    /// The project tray: the new-project button and one button for each project of the view model.
    /// </summary>
    public partial class ProjectTrayView : UserControl
    {
        public ProjectTrayView()
        {
            InitializeComponent();
            // Ctrl+O opens a project wherever focus is in the main window, not only inside the
            // drop button, which holds the command's binding.
            Application.Current.MainWindow.InputBindings.Add(new KeyBinding(DropButton.OpenProjectCommand, new KeyGesture(Key.O, ModifierKeys.Control)) { CommandTarget = this.dropbutton });
        }

        /// <summary>
        /// A click on a project opens it in the project dialog. The press is read here, in the
        /// preview, because DropProjectButton clears IsPressed when the release reaches it.
        /// </summary>
        private void DropProjectButton_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DropProjectButton button = sender as DropProjectButton;
            if (button.IsPressed)
            {
                IconProjectDialog dialog = new IconProjectDialog() { Tag = button.DataContext, Owner = Application.Current.MainWindow };
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// The buttons of the projects on the tray whose template is applied.
        /// </summary>
        internal List<DropProjectButton> GetProjectButtons()
        {
            List<DropProjectButton> buttons = new List<DropProjectButton>();
            for (int i = 0; i < this.projects.Items.Count; i++)
            {
                DependencyObject presenter = this.projects.ItemContainerGenerator.ContainerFromIndex(i);
                if (presenter != null && VisualTreeHelper.GetChildrenCount(presenter) > 0)
                {
                    DropProjectButton button = VisualTreeHelper.GetChild(presenter, 0) as DropProjectButton;
                    if (button != null && button.ready != null)
                        buttons.Add(button);
                }
            }
            return buttons;
        }
    }
}
