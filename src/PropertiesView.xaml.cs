/*
 * Backs a WPF panel that edits the IconSettings object bound as its DataContext: icon colour,
 * background colour, size and rotation angle. Changes raised by the bound settings mark the owning
 * project dirty. They are forwarded through this control's own PropertyChanged event, and a new
 * icon brush is pushed onto the preview path of the enclosing window's Icon. Size and angle each
 * have a display element and a hidden TextBox. Opening the TextBox records the current value
 * first; Return, or a click outside any TextBox, parses the text, caps it, writes it back, and
 * restores the recorded value when the text does not parse.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MetroGraphicsPackage
{
    public partial class PropertiesView : System.Windows.Controls.UserControl
    {
        public PropertiesView()
        {
            InitializeComponent();
            this.DataContextChanged += PropertiesView_DataContextChanged;

        }

        long previousValue;
        /// <summary>
        /// Angle shown when the angle TextBox was opened, restored when the typed text is not an
        /// integer.
        /// </summary>
        int previousangle; 
        /// <summary>
        /// When set, every forwarded settings change marks this project dirty, except the switch to
        /// custom-size entry.
        /// </summary>
        internal IconProject project;
        void PropertiesView_DataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // The handler leaves the settings that were bound before, so only the bound instance
            // reaches it. A DataContext that is not an IconSettings leaves the settings field as
            // it was. The handler is removed before it is added, so binding the same instance
            // again does not attach it twice.
            if (e.OldValue is IconSettings)
                ((IconSettings)e.OldValue).PropertyChanged -= settings_PropertyChanged;
            if(this.DataContext is IconSettings)
            { 
                settings = (IconSettings)this.DataContext;
                settings.PropertyChanged -= settings_PropertyChanged;
                settings.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(settings_PropertyChanged);
               
            }
            
        }

        /// <summary>
        /// While true, slider changes never open the custom-size TextBox; ValidateEditMode hides it
        /// instead.
        /// </summary>
        internal bool isSliderChangedProgrammatically = false; 
        /// <summary>
        /// Last IconSettings seen by the DataContext handler. ExitEditMode, the mouse-preview
        /// commit and customAngle_KeyDown read it directly, so an IconSettings must have been bound
        /// before those run.
        /// </summary>
        IconSettings settings;
        /// <summary>
        /// Size text captured when custom-size editing starts; it is written back to CustomSize
        /// when the entry does not parse as a whole number.
        /// </summary>
        long previousvalue;
        private void settings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Reads the current DataContext rather than the field, so a change from settings that
            // are no longer bound finds null here.
            IconSettings settings = DataContext as IconSettings;
            if (project != null)
            {
                // SizeIndex 7 is the custom-size slot that GoToEditMode and SizeKeyDown select.
                // With a project attached, this return also skips forwarding the event, so
                // listeners are not told that entry mode opened.
                if (e.PropertyName == "SizeIndex" && settings.SizeIndex == 7)
                    return;

                project.IsDirty = true;
            }
            // Re-raised with this control as sender, so listeners see PropertiesView rather than
            // the settings object.
            if (PropertyChanged != null)
                PropertyChanged(this, e);
            if (e.PropertyName == "IconBrush" && settings != null)
            {
                // The preview icon lives on the enclosing window's DataContext. The path fill is
                // set directly so the preview follows the brush without waiting on a binding.
                Window w = Syncfusion.Windows.Shared.VisualUtils.FindAncestor(this, typeof(Window)) as Window;
                if (w != null)
                {
                    Icon x = w.DataContext as Icon;
                    if (x != null)
                        x.ClonedPath.Fill = settings.IconBrush;
                }
            }
        }
        /// <summary>
        /// Carries each settings change this control forwards, with the original property name.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void customSize_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            
        }

        private void iconGroup_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Toggles the icon-colour popup open or closed on each click.
            pathPopup.IsOpen = pathPopup.IsOpen ? false : true; 
        }

        private void iconColor_ColorChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            IconSettings settings = this.DataContext as IconSettings; 
            if(settings != null)
            {
                // A new SolidColorBrush is built from the picker colour on every change, and the
                // same brush is also put straight onto the preview path below.
                settings.IconBrush = new System.Windows.Media.SolidColorBrush(iconColor.Color);
                Window w = Syncfusion.Windows.Shared.VisualUtils.FindAncestor(this, typeof(Window))as Window; 
                if(w != null)
                {
                    Icon icon = w.DataContext as Icon;
                    if(icon!=null)
                        icon.ClonedPath.Fill = settings.IconBrush;
                }

            }
        }

        private void backgroundGroup_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            backgroundPopup.IsOpen = backgroundPopup.IsOpen ? false : true; 
        }

        private void backgroundColor_ColorChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            IconSettings settings = this.DataContext as IconSettings; 
            if(settings!=null)
                settings.BackgroundBrush = new System.Windows.Media.SolidColorBrush(backgroundColor.Color); 
        }

        /// <summary>
        /// Expose the radio buttons from the XAML so code outside the control can read or set their
        /// state.
        /// </summary>
        public System.Windows.Controls.RadioButton Rect
        {
            get
            {
                return _rect;
            }
        }
        public System.Windows.Controls.RadioButton Fill
        {
            get
            {
                return _fill;
            }
        }

        public System.Windows.Controls.RadioButton None
        {
            get
            {
                return _none;
            }
        }
        /// <summary>
        /// Opens custom-size entry: shows the TextBox, selects its text so typing replaces it, and
        /// switches SizeIndex to the custom slot.
        /// </summary>
        private void GoToEditMode(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            customSize.Visibility = System.Windows.Visibility.Visible;
            customSize.Focus();
            customSize.SelectAll();
            IconSettings set = this.DataContext as IconSettings;
            if (set != null)
                set.SizeIndex = 7; 
            // Convert.ToInt64 throws a FormatException when the box holds anything but an integer,
            // so the text must already be numeric here.
            previousvalue = System.Convert.ToInt64(customSize.Text);
        }
        
        /// <summary>
        /// Commits the custom size without capping it. For example, "48" with CustomSize 32 sets
        /// 48, while "abc" falls back to previousvalue. The TextBox binding is pushed only when the
        /// value differs or CustomSize is null.
        /// </summary>
        private void ExitEditMode(object sender, System.Windows.RoutedEventArgs e)
        {
            long custominput = 0;
            bool isNumber = long.TryParse(customSize.Text, out custominput);
            if(isNumber)
            {
                if((settings.CustomSize == null) || ((double)settings.CustomSize != Convert.ToDouble(custominput)))
                {
                    settings.CustomSize = custominput;
                    System.Windows.Data.BindingExpression expression = customSize.GetBindingExpression(TextBox.TextProperty);
                    expression.UpdateSource();
                }
            }
            else 
            {
                if((settings.CustomSize == null) || ((double)settings.CustomSize != Convert.ToDouble(previousvalue)))
                {
                    settings.CustomSize = previousvalue;
                    System.Windows.Data.BindingExpression expression = customSize.GetBindingExpression(TextBox.TextProperty);
                    expression.UpdateSource();
                }
            }

            customSize.Visibility = System.Windows.Visibility.Hidden;
        }
        private void ValidateEditMode(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> e)
        {

          // The slider's only position above 6 is the custom slot. Reaching it opens the TextBox
          // unless the label shows the placeholder text or the move came from code.
          if (size.Value > 6 && sizetxt.Text != "---  px" && !isSliderChangedProgrammatically)
            {
                customSize.Visibility = System.Windows.Visibility.Visible;
                customSize.Focus();
                customSize.SelectAll();
                previousvalue = System.Convert.ToInt64(customSize.Text);
            }
            else
            { 
                customSize.Visibility = System.Windows.Visibility.Hidden;
            }
        }
        
        /// <summary>
        /// Restores defaults. For a single Icon, the settings are replaced with fresh ones at
        /// SizeIndex 4, keeping only the font family, and the preview fill turns white. Any other
        /// window is reset only if it is an IconProjectDialog.
        /// </summary>
        private void Reset(object sender, System.Windows.RoutedEventArgs e)
        {
                Window w = Syncfusion.Windows.Shared.VisualUtils.FindAncestor(this, typeof(Window)) as Window;
                if (w != null)
                {
                    Icon icon = w.DataContext as Icon;
                    if (icon != null)
                    {
                        if (icon.isproject)
                        {
                            icon.IsDirty = true; 
                        }
                        IconSettings setting = new IconSettings();
                        setting.SizeIndex = 4;
                        setting.FontFamily = icon.Settings.FontFamily;                        
                        icon.Settings = setting;
                        icon.ClonedPath.Fill = System.Windows.Media.Brushes.White;
                    }
                    else
                    {
                        IconProjectDialog projectIcon = w as IconProjectDialog;
                        if (projectIcon != null)
                            projectIcon.ResetProperties();
                    }
                }
           
        }
        private void Anglegrid_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Anglegrid.Visibility = System.Windows.Visibility.Hidden;
            // Convert.ToInt16 limits the recorded angle to the Int16 range and throws when the
            // text is not an integer.
            previousangle = System.Convert.ToInt16(customAngle.Text);
            customAngle.Visibility = System.Windows.Visibility.Visible;
            customAngle.Focus();
            customAngle.SelectAll();

        }

        protected override void OnPreviewMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            // Closes the popup of an IconProjectDialog, but only when that dialog is the
            // application's second window.
            if (System.Windows.Application.Current.Windows.Count > 1 && System.Windows.Application.Current.Windows[1] is IconProjectDialog)
                (System.Windows.Application.Current.Windows[1] as IconProjectDialog).popup.IsOpen = false;
            TextBox tc = null;

            // A click inside any TextBox keeps editing open. Only clicks elsewhere commit and
            // close the open editors.
            if (e.OriginalSource is System.Windows.Media.Visual)
                tc = Syncfusion.Windows.Shared.VisualUtils.FindAncestor(e.OriginalSource as System.Windows.Media.Visual, typeof(TextBox)) as TextBox;

            if ((customSize.Visibility == System.Windows.Visibility.Visible || customAngle.Visibility == System.Windows.Visibility.Visible))
            {
                if (tc == null)
                {
                    Anglegrid.Visibility = System.Windows.Visibility.Visible;
                    if (customSize.Visibility == System.Windows.Visibility.Visible)
                    {
                        double enteredSize;
                        bool isSizeNumber = double.TryParse(customSize.Text, out enteredSize);
                        // The double comparison skips the commit when the text already equals
                        // CustomSize. Text like "12.5" parses as a double but not as a long, so it
                        // falls back to previousvalue.
                        if ((settings.CustomSize == null) || !isSizeNumber || ((double)settings.CustomSize != enteredSize))
                        {
                            long custominput = 0;
                            bool isNumber = long.TryParse(customSize.Text, out custominput);
                            if (isNumber)
                            {
                                // Sizes are capped at 1024 and 0 becomes 16; negative numbers are
                                // stored as typed (-5 stays -5).
                                if (custominput > 1024)
                                    settings.CustomSize = 1024;
                                else
                                    settings.CustomSize = custominput;

                                if (custominput == 0)
                                    settings.CustomSize = 16; 
                            }
                            else
                            {
                                settings.CustomSize = previousvalue;
                            }
                            System.Windows.Data.BindingExpression expression = customSize.GetBindingExpression(TextBox.TextProperty);
                            expression.UpdateSource();
                        }
                        customSize.Visibility = System.Windows.Visibility.Hidden;
                    }

                    if (customAngle.Visibility == System.Windows.Visibility.Visible)
                    {
                        double enteredAngle;
                        bool isAngleNumber = double.TryParse(customAngle.Text, out enteredAngle);
                        // Same skip-if-unchanged test as the size branch, comparing the integer
                        // angle with the parsed text.
                        if ((settings.Angle == null) || !isAngleNumber || ((int)settings.Angle != enteredAngle))
                        {
                            int custominput = 0;
                            bool isNumber = int.TryParse(customAngle.Text, out custominput);
                            if (isNumber)
                            {
                                // Angles above 360 are capped at 360; negative values pass through
                                // unchanged.
                                if (custominput > 360)
                                    settings.Angle = 360;
                                else
                                    settings.Angle = custominput;
                            }
                            else
                            {
                                settings.Angle = previousangle;
                            }
                            System.Windows.Data.BindingExpression expression = customAngle.GetBindingExpression(TextBox.TextProperty);
                            expression.UpdateSource();
                        }
                        customAngle.Visibility = System.Windows.Visibility.Hidden;
                    }
                    grid.Visibility = System.Windows.Visibility.Visible;

                }
            }
        }
        private static bool IsTextAllowed(string text)
        {
            // Matches any run of characters other than digits, '.' and '-'. For example, "12" is
            // allowed and "1a" is rejected, so '.' and '-' can still reach the boxes and fail the
            // integer parses.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9.-]+");
            return !regex.IsMatch(text);           
        }
        
        private void AngleEdit_GotMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Closes angle text entry without committing whatever was typed.
            customAngle.Visibility = System.Windows.Visibility.Hidden;
            Anglegrid.Visibility = System.Windows.Visibility.Visible;
        }

        private void SizeKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            IconSettings set = this.DataContext as IconSettings;
            if (set != null)
                set.SizeIndex = 7;

            if (e.Key == Key.Return)
            {
                long custominput = 0;
                bool isNumber = long.TryParse(customSize.Text, out custominput);
                if (isNumber)
                {
                  
                    // Only out-of-range values are assigned here (over 1024 becomes 1024, 0
                    // becomes 16). Other numbers reach CustomSize through the binding update
                    // below.
                    if (custominput > 1024)
                        set.CustomSize = 1024; 

                    if (custominput == 0)
                        set.CustomSize = 16;
                    
                }
                else
                {
                    set.CustomSize = previousvalue;
                }
                System.Windows.Data.BindingExpression expression = customSize.GetBindingExpression(TextBox.TextProperty);
                expression.UpdateSource();
                customSize.Visibility = System.Windows.Visibility.Hidden;
            }
            // Blocks further typing once the box holds four or more characters with nothing
            // selected. Back and Delete are always let through, so "1024" accepts no fifth digit.
            e.Handled = e.Key != Key.Back && e.Key != Key.Delete && customSize.SelectionLength == 0 && !(customSize.Text.Length < 4);
        }
        private void customAngle_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {

         
            if (e.Key == Key.Return)
            {
                customAngle.Visibility = System.Windows.Visibility.Hidden;
                Anglegrid.Visibility = System.Windows.Visibility.Visible;
            }
            // The main-keyboard minus key is swallowed. Return is left unhandled, so a KeyDown
            // handler can still receive it after the box is hidden.
            e.Handled = e.Key == Key.OemMinus;
        }

        private void customAngle_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            // Losing focus only swaps the views back; the value is committed by Return or by the
            // mouse-preview handler.
            customAngle.Visibility = System.Windows.Visibility.Hidden;
            Anglegrid.Visibility = System.Windows.Visibility.Visible;
            
        }

        private void customAngle_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {

            if (e.Key == Key.Return)
            {
                  int custominput = 0;
                  bool isNumber = int.TryParse(customAngle.Text, out custominput);
                  if (isNumber)
                  {
                      // Only angles above 360 are assigned directly; valid values reach Angle
                      // through the binding update below.
                      if (custominput >360)
                        settings.Angle = 360;
                    
                  }
                  else
                  {
                      settings.Angle = previousangle;
                  }
                System.Windows.Data.BindingExpression expression = customAngle.GetBindingExpression(TextBox.TextProperty);
                expression.UpdateSource();

                customAngle.Visibility = Visibility.Hidden;
            }
            // Caps angle text at three characters with nothing selected, which fits up to "360".
            // Back and Delete stay allowed.
            e.Handled = e.Key != Key.Back && e.Key != Key.Delete && customAngle.SelectionLength == 0 && !(customAngle.Text.Length < 3);
        }

        private void TextBox_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // Rejected text is marked handled, so it never reaches the TextBox.
            e.Handled = !IsTextAllowed(e.Text);
        }

        bool flag;
    }

}
