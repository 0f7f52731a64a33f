/*
 * Lets the user pick an export file type and a destination folder, then closes with DialogResult
 * true on the confirming button or Return, and false on Cancel or Escape. The folder is shared
 * with iconProject's view model: it is read when the dialog loads, replaced after a folder browse
 * and written back before the dialog closes. The caller must set FileTypes and iconProject before
 * showing the dialog, since Loaded reads both.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using Syncfusion.Windows.Shared;
using System.Windows.Documents;
using System.Windows.Controls.Primitives;
namespace MetroGraphicsPackage
{
    /// <summary>
    /// Interaction logic for ExportDialog.xaml
    /// </summary>
    public partial class ExportDialog
    {
        #region Properties
        private List<FileType> fileTypes;

        public List<FileType> FileTypes
        {
            get { return fileTypes; }
            set { fileTypes = value; }
        }

        internal IconProject iconProject;

        public string FolderName
        {
            get { return (string)GetValue(FolderNameProperty); }
            set { SetValue(FolderNameProperty, value); }
        }

        // The Property to store the foldername
        public static readonly DependencyProperty FolderNameProperty =
   DependencyProperty.Register("FolderName", typeof(string), typeof(ExportDialog), new UIPropertyMetadata(""));


        public string Extension
        {
            get { return (string)GetValue(ExtensionProperty); }
            set { SetValue(ExtensionProperty, value); }
        }

        // The Property to store the extension selected
        public static readonly DependencyProperty ExtensionProperty =
            DependencyProperty.Register("Extension", typeof(string), typeof(ExportDialog),
                new UIPropertyMetadata(".png"));

        #endregion

        public ExportDialog()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(ExportDialog_Loaded);
        }

        #region Events & Events Handlers

        /// <summary>
        /// Selecting index 0 raises OnSelectionChanged, so Extension starts as the first file
        /// type's extension. When no folder is stored yet, the user's Documents folder plus
        /// Syncfusion\Metro Studio is used and saved back to the view model.
        /// </summary>
        void ExportDialog_Loaded(object sender, RoutedEventArgs e)
        {
            filetypes.ItemsSource = FileTypes;
            filetypes.SelectedIndex = 0;
            if (string.IsNullOrEmpty(iconProject.viewModel.folderPath))
            {
                FolderName = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Syncfusion\\Metro Studio";
                iconProject.viewModel.folderPath = FolderName;
            }
            else
            {
                FolderName = iconProject.viewModel.folderPath;
            }
            // Putting the caret at the end and scrolling to that character's right edge keeps the
            // end of a long path visible in the box.
            folderpath.CaretIndex = folderpath.Text.Length;
            Rect rect = folderpath.GetRectFromCharacterIndex(folderpath.CaretIndex);
            folderpath.ScrollToHorizontalOffset(rect.Right);
            folderpath.Focus();
        }

        void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Extension = ((FileType)filetypes.SelectedItem).Extension;
        }

        /// <summary>
        /// Opens the Windows Forms folder browser at the stored folder, or at the default one when
        /// none is stored. Only on OK does the chosen path update both FolderName and the view
        /// model, and the browser is disposed either way.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            if (string.IsNullOrEmpty(iconProject.viewModel.folderPath))
            {
                dialog.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Syncfusion\\Metro Studio";
                iconProject.viewModel.folderPath = FolderName;
            }
            else
            {
                dialog.SelectedPath = iconProject.viewModel.folderPath;
            }

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                FolderName = dialog.SelectedPath;
                iconProject.viewModel.folderPath = dialog.SelectedPath;
                folderpath.CaretIndex = folderpath.Text.Length;
                folderpath.Focus();
            }
            dialog.Dispose();
        }



        #endregion

        #region DialogWindowMethods
        private void Drag(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }



        /// <summary>
        /// The typed FolderName is written to the view model before SetFolderPath runs, so edits
        /// made in the text box are kept.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            iconProject.viewModel.folderPath = FolderName;
            iconProject.viewModel.SetFolderPath();
            DialogResult = true;
            Close();
        }

        private void Cancel(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Handling these keys in the tunnelling preview phase lets the dialog see them before the
        /// focused text box does.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Return acts as the Export button: it stores the typed folder and closes with
            // DialogResult true.
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                Button_Click_1(this, e);
            }
            else if (e.Key == Key.Escape)
            {
                DialogResult = false;
                e.Handled = true;
                Close();
            }

            base.OnPreviewKeyDown(e);
        }
        #endregion
    }
}
