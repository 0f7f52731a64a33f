namespace MetroGraphicsPackage
{
    public partial class IconDialog : IconDialogWindow
    {
        public IconDialog()
        {
            InitializeComponent();
        }
    }
}
