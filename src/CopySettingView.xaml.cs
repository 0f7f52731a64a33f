/*
 * Provides a two-position switch that chooses between the Normal and Office copy settings and
 * keeps that choice in the ViewModel reached through the DataContext, which may be an IconProject
 * or an Icon. On Loaded it reads the ViewModel's setting and places the thumb directly; on each
 * click it flips the CopySetting string, plays a slide storyboard and writes the matching
 * CopySettings enum value back. The strings "Normal" and "Office" must match CopySettings member
 * names because Enum.Parse converts them.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Input;

namespace MetroGraphicsPackage
{
    /// <summary>
    /// Interaction logic for CopySettingView.xaml
    /// </summary>
    public partial class CopySettingView : UserControl
    {
        public CopySettingView()
        {
            this.InitializeComponent();           
            this.Loaded += new RoutedEventHandler(CopySettingView_Loaded);
        }

        public string CopySetting
        {
            get { return (string)GetValue(CopySettingProperty); }
            set { SetValue(CopySettingProperty, value); }
        }
        /// <summary>
        /// Defaults to "Normal" and has no change callback, so setting this property from outside
        /// moves neither the thumb nor the ViewModel.
        /// </summary>
        public static readonly DependencyProperty CopySettingProperty =
        DependencyProperty.Register("CopySetting", typeof(string), typeof(CopySettingView), new PropertyMetadata("Normal", null));      

        /// <summary>
        /// Syncs the switch with the view model once the DataContext is set. If the DataContext is
        /// neither IconProject nor Icon, viewModel stays null and the switch shows Normal.
        /// </summary>
        void CopySettingView_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel viewModel = null;

            // With a null DataContext nothing is set here, so the metadata default "Normal"
            // remains and the thumb keeps its XAML position.
            if (this.DataContext != null)
            {

                if (this.DataContext is IconProject)
                {
                    viewModel = ((this.DataContext as IconProject)).viewModel;
                }
                else if (this.DataContext is Icon)
                {
                    viewModel = ((this.DataContext as Icon)).viewModel;
                }

                if (viewModel != null && viewModel.CopySetting == CopySettings.Office)
                {
                    CopySetting = "Office";
                    // Setting the transform directly places the thumb without animation, since
                    // this is the initial state rather than a user toggle.
                    transform.X = 100;
                }
                else
                {
                    CopySetting = "Normal";
                    transform.X = 0;
                }
            }
        }
        private void StackPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Any value other than "Normal" counts as Office, so a click always moves it to
            // Normal.
            if (CopySetting == "Normal")
            {
                CopySetting = "Office";
                (this.Resources["Right"] as Storyboard).Begin();
            }
            else
            {
                CopySetting = "Normal";
                (this.Resources["Left"] as Storyboard).Begin();
            }

            // When the DataContext is neither type, the switch still moves and animates but no
            // ViewModel is updated.
            if (this.DataContext is IconProject)
            {
                (this.DataContext as IconProject).viewModel.CopySetting = (CopySettings)Enum.Parse(typeof(CopySettings), CopySetting);
            }
            else if (this.DataContext is Icon)
            {
                (this.DataContext as Icon).viewModel.CopySetting = (CopySettings)Enum.Parse(typeof(CopySettings), CopySetting);
            }
        }
    }
}
