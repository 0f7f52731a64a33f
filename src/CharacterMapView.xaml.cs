/*
 * Edits the text of an icon taken from DataContext and turns that text into the icon's vector
 * shape. UpdateTextIcon renders the text box content in the font selected in the sorted fonts list
 * and assigns the result to icon.Source as a flattened path. Symbols highlighted in charmap are
 * added to the text either by pressing Return on the main window or by a double-click through
 * InsertText. On load, the text starts as ">", Webdings is selected, and a key handler is hooked
 * on the main window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Globalization;
using System.Diagnostics;

namespace MetroGraphicsPackage
{
    public partial class CharacterMapView : UserControl
    {
        #region Constructor
        public CharacterMapView()
        {
            InitializeComponent();
            this.Loaded += CharacterMapView_Loaded;
            text.PreviewKeyDown += text_PreviewKeyDown;
            text.SelectionChanged += text_SelectionChanged;
        }
        #endregion
        
        /// <summary>
        /// Set only during InsertText's append, so the selection change caused by that append
        /// leaves caretindex alone.
        /// </summary>
        private bool inserting = false;
        /// <summary>
        /// Keeps track of the caret position.
        /// </summary>
        int caretindex = 0;
        /// <summary>
        /// The icon being edited.
        /// </summary>
        private Icon icon;
        /// <summary>
        /// On SelectionChanged changes the caret index.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void text_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // The caret is tracked only while inserting is false; InsertText sets inserting around
            // its own Text change.
            if (!inserting)
                caretindex = text.CaretIndex;
        }
        /// <summary>
        /// Focus on icons on preview down.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void text_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // This only acts when the main window is Shell. Up and Down move focus from the text
            // box to the container of the selected entry in the pack's icon list, so the arrows
            // browse icons. If no container is returned, focus stays where it is.
            var window = Application.Current.MainWindow as MetroGraphicsPackage.Shell;
            ListBoxItem icon = null;
            if (window != null)
            {
                ListBox lbox = window.pack.icons;
                if (e.Key == Key.Down || e.Key == Key.Up)
                {
                    if (lbox != null && !lbox.IsFocused)
                    {
                        int i = lbox.SelectedIndex;
                        if(i < lbox.Items.Count)
                        {
                            icon = lbox.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;
                        }
                        if (icon != null)
                            icon.Focus();
                    }
                }
            }
        }
        /// <summary>
        /// Focus on textbox on loaded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void CharacterMapView_Loaded(object sender, RoutedEventArgs e)
        {
            text.Focus();
                text.SelectAll();
                text.BeginChange();
                // The icon comes from DataContext at load time, before SortFontsList selects a
                // font, because FontsChanged stores that font in the icon's settings.
                icon = this.DataContext as Icon;
                SortFontsList();
                text.Text = ">";                
                text.EndChange();
                // Removing the handler before adding it keeps a single subscription if Loaded
                // fires more than once, which happens when the control re-enters the visual tree.
                Application.Current.MainWindow.PreviewKeyDown -= MainWindow_PreviewKeyDown;
                Application.Current.MainWindow.PreviewKeyDown += MainWindow_PreviewKeyDown;
                // UpdateTextIcon then builds the icon's first path from the ">" text.
                UpdateTextIcon();
        }
        /// <summary>
        /// Sort the fonts list accoridng to fonts name.
        /// </summary>
        private void SortFontsList()
        {
            // Replaces the items with a copy sorted by font source name and then selects Webdings.
            // If Webdings is not in the list, the selection becomes null.
            var fontslist = fonts.ItemsSource as ICollection<FontFamily>;
            var collections = from f in fontslist
                              orderby f.Source ascending
                              select f;
            fonts.ItemsSource = collections.ToList();
            var font = (from FontFamily _font in fonts.Items
                        where _font.Source == "Webdings"
                        select _font).FirstOrDefault();
            fonts.SelectedItem = font;
        }
        /// <summary>
        /// The handler is attached to the main window so keys reach the character map even when it
        /// lacks focus. Keys go to charmap unless the text box is focused, and Return always checks
        /// for a highlighted symbol under the mouse.
        /// </summary>
        void MainWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!text.IsFocused)
            {
                charmap.HandleKeyDown(e);
            }
            if (e.Key == Key.Return)
            {
                if (charmap.isMouseInsideCharMap)
                {
                    if (charmap.currentindex != -1)
                    {
                        text.BeginChange();
                        // A selection is replaced by the symbol and then collapsed. Without a
                        // selection, the symbol is appended to the end of the text, not inserted
                        // at the caret.
                        if (text.SelectionLength > 0)
                        {
                            text.SelectedText = ((SymbolView)charmap.canvas.Children[charmap.currentindex]).charcter.Text;
                            text.SelectionLength = 0;
                        }
                        else
                        {
                            text.AppendText(((SymbolView)charmap.canvas.Children[charmap.currentindex]).charcter.Text);
                        }
                        text.EndChange();
                    }
                }
            }
        }

        public void UpdateTextIcon()
        {
            if (icon != null)
            {
                // The text is saved in the icon's settings before rendering. The em size is twice
                // CustomSize, so a size of 24 renders at 48. Flattening turns glyph curves into
                // line segments, and Stretch.Fill scales the path to its bounds.
                icon.Settings.Character = text.Text;
                var cul = new CultureInfo("en-US");
                var font = fonts.SelectedItem as FontFamily;
                var typeface = new Typeface(font, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
                var formatted = new FormattedText(text.Text, cul, FlowDirection.LeftToRight, typeface, icon.Settings.CustomSize.Value * 2, Brushes.Black);
                var geo = formatted.BuildGeometry(new Point(0, 0));
                PathGeometry path = geo.GetFlattenedPathGeometry();
                icon.Source = new System.Windows.Shapes.Path() { Stretch = Stretch.Fill, Data = path };
                icon.RefineClonedPath();
            }
        }
        /// <summary>
        /// Renders any text the same way as UpdateTextIcon but returns the path without changing
        /// the icon. The icon must already be set, because its CustomSize supplies the em size.
        /// </summary>
        public System.Windows.Shapes.Path GetPath(string _text)
        {
            var cul = new CultureInfo("en-US");
            var font = fonts.SelectedItem as FontFamily;
            var typeface = new Typeface(font, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
            var formatted = new FormattedText(_text, cul, FlowDirection.LeftToRight, typeface, icon.Settings.CustomSize.Value * 2, Brushes.Black);
            var geo = formatted.BuildGeometry(new Point(0, 0));
            PathGeometry path = geo.GetFlattenedPathGeometry();
            return new System.Windows.Shapes.Path() { Stretch = Stretch.Fill, Data = path };
        }
        private void UpdateIcon(object sender, TextChangedEventArgs e)
        {
            UpdateTextIcon();
        }
        
        private void OpenCharMap(object sender, RoutedEventArgs e)
        {
            // Starts the Windows Character Map tool as a separate process.
            Process.Start("Charmap.exe");
        }

        private void FontsChanged(object sender, SelectionChangedEventArgs e)
        {
            // The path is rebuilt from fonts.SelectedItem before the font is stored in the icon's
            // settings, so the new font is used for rendering in either order.
            UpdateTextIcon();
            icon.Settings.FontFamily = fonts.SelectedItem as FontFamily;
        }

        private void _OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Keeps charmap's glyphs in the same font as the text being rendered.
            charmap.CharacterFontFamily = fonts.SelectedItem as FontFamily;
            UpdateTextIcon();
        }

        private void OnDown(object sender, MouseButtonEventArgs e)
        {
            // A double-click inserts the symbol at charmap.currentindex, if one is highlighted.
            if (e.ClickCount == 2 && charmap.currentindex != -1)
            {
                InsertText(((SymbolView)charmap.canvas.Children[charmap.currentindex]).charcter.Text);
            }
        }

        public void InsertText(string _text)
        {
            // Acts only when a symbol is highlighted and the mouse lies inside a rectangle built
            // from charmap's top-left corner in this control's coordinates and the canvas size.
            // For example, charmap at (10, 40) with a 300 by 200 canvas gives x from 10 to 310 and
            // y from 40 to 240.
            var p = charmap.TransformToAncestor(this).Transform(new Point(0, 0));
            var r = new Rect(p.X, p.Y, charmap.canvas.ActualWidth, charmap.canvas.ActualHeight);
            if (charmap.currentindex != -1 && r.Contains(Mouse.GetPosition(this)))
            {
                if (text.SelectionLength > 0)
                {
                    text.SelectedText = _text;
                    text.SelectionLength = 0;
                }
                else
                {
                    // The text is appended at the end. Because inserting is set, the selection
                    // change from replacing Text does not overwrite caretindex, which instead
                    // advances by one.
                    inserting = true;
                    text.Text = text.Text.Insert(text.Text.Length, _text);
                    caretindex++;
                    inserting = false;
                }
            }
        }
    }
}
