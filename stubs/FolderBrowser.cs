// Stand-in for the third-party control library's FolderBrowser (not the maker's code): the
// members the program sets and reads, handed on to the Windows Forms FolderBrowserDialog.
using System;

namespace Syncfusion.Windows.Tools
{
    /// <summary>
    /// The root the folder browser starts from.
    /// </summary>
    public enum LocationID
    {
        Desktop,
    }
}

namespace Syncfusion.Windows.Tools.Controls
{
    public class FolderBrowser
    {
        private readonly string description;

        /// <summary>
        /// The dialog always starts from the desktop, the one location the program asks for.
        /// </summary>
        public FolderBrowser(Syncfusion.Windows.Tools.LocationID location, string description)
        {
            this.description = description;
        }

        public bool ShowEditBox { get; set; }
        public bool ShowFullPath { get; set; }
        public bool ShowNewFolderButton { get; set; }
        public string StartSelectedDirectory { get; set; }
        public string DialogTitle { get; set; }
        public bool UseNewUI { get; set; }
        public bool UseNewDialogStyle { get; set; }
        public string SelectedDirectory { get; private set; }

        /// <summary>
        /// Shows the folder dialog; true and SelectedDirectory set when the user picks a folder.
        /// </summary>
        public bool? ShowDialog()
        {
            using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                dialog.RootFolder = Environment.SpecialFolder.Desktop;
                dialog.Description = string.IsNullOrEmpty(DialogTitle) ? description : DialogTitle + ": " + description;
                dialog.ShowNewFolderButton = ShowNewFolderButton;
                dialog.SelectedPath = StartSelectedDirectory;
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return false;
                SelectedDirectory = dialog.SelectedPath;
                return true;
            }
        }
    }
}
