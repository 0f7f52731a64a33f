/*
 * Shows a font's printable characters in a fixed grid of 112 cells, 16 columns by 7 rows, and lets
 * the user page through them and pick one. Setting CharacterFontFamily builds the cells once and
 * calls ExtractSymbols, which reads the first glyph typeface's character map, keeps the printable
 * code points and paints the first page through Repaint. The scroll bar, mouse wheel and arrow
 * keys turn a scroll value into a starting character, 0.1 per row of 16, and Repaint refills the
 * same cells. Focus lives in previousview, currentindex and the static Zindex, so ResetOldSymbol
 * must run before FocusSymbol replaces them.
 */
using System;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Media.Effects;
using Syncfusion.Windows.Shared;
namespace MetroGraphicsPackage
{
    /// <summary>
    /// Interaction logic for CharacterMap.xaml
    /// </summary>
    /// 
    public partial class CharacterMap
    {
        #region Controls And Properties
        /// <summary>
        /// One transform shared by whichever cell is focused; it enlarges that cell to one and a
        /// half times its size in each direction.
        /// </summary>
        ScaleTransform scale = new ScaleTransform(1.5, 1.5);
        SymbolView previousview;
        /// <summary>
        /// Position of the focused cell in canvas.Children, from 0 to 111; -1 means no cell is
        /// focused, and HandleKeyDown then does nothing.
        /// </summary>
        internal int currentindex = -1;
        /// <summary>
        /// Z-index the focused cell had before FocusSymbol raised it, restored by ResetOldSymbol;
        /// being static, it is shared by every CharacterMap instance.
        /// </summary>
        internal static int Zindex;
        DispatcherTimer timer;

        // Thr property font family for the font
        public static readonly DependencyProperty CharacterFontFamilyProperty
            = DependencyProperty.Register
                   (
                      "CharacterFontFamily",
                      typeof(FontFamily),
                      typeof(CharacterMap),
                      new UIPropertyMetadata(
                        new FontFamily("Segoe UI Symbol"),
                           new PropertyChangedCallback(OnFontFamilyChanged))

                   );

        public FontFamily CharacterFontFamily
        {
            get
            {
                return (FontFamily)GetValue(CharacterFontFamilyProperty);
            }
            set
            {
                SetValue(CharacterFontFamilyProperty, value);
            }
        }

        #endregion
        #region OnFontFamilyChanged to update the loaded font
        GlyphTypeface glyph;
        /// <summary>
        /// Full character-to-glyph map of the chosen typeface; timer_Tick reads it unfiltered,
        /// while Repaint uses printableCharacters.
        /// </summary>
        IDictionary<int, ushort> characterMap;
        /// <summary>
        /// Position of the next character to paint, counted in printableCharacters for Repaint and
        /// in characterMap for timer_Tick.
        /// </summary>
        int characterIndex = 0;
        /// <summary>
        /// Next grid cell to fill, from 0 to 111.
        /// </summary>
        int cellIndex = 0;

        public CharacterMap()
        {
            InitializeComponent();
            Loaded += CharacterMap_Loaded;
            Unloaded += new RoutedEventHandler(CharacterMap_Unloaded);
        }

        private void CharacterMap_Unloaded(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// WPF does not call this for the default value, so the grid stays empty until
        /// CharacterFontFamily is set. The cells are created only while the canvas has none, so
        /// later font changes reuse them and only extract the characters again.
        /// </summary>
        private static void OnFontFamilyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {

            CharacterMap charactermap = sender as CharacterMap;
            if (charactermap.canvas.Children.Count == 0)
            {
                double left = 0;
                double top = 0;
                do
                {
                    SymbolView view = new SymbolView();
                    System.Windows.Controls.Canvas.SetLeft(view, left);
                    System.Windows.Controls.Canvas.SetTop(view, top);

                    charactermap.canvas.Children.Add(view);
                    left += 30;
                    // Columns sit 30 apart and wrap at 480, giving 16 per row (left 0 to 450);
                    // rows sit 38 apart and the loop stops once top reaches 266, after rows at 0
                    // through 228, so there are 7 rows and 112 cells, the count Repaint and the
                    // key handling assume.
                    if (left >= 480)
                    {
                        left = 0;
                        top += 38;
                    }
                }
                while (top < 250);

            }
            charactermap.ExtractSymbols();
        }
        private void CharacterMap_Loaded(object sender, RoutedEventArgs e)
        {
            DesignerProperties.GetIsInDesignMode(new DependencyObject());
        }

        IDictionary<int, ushort> printableCharacters;


        /// <summary>
        /// Loads the characters of CharacterFontFamily and paints the first page; it is called on
        /// each font change and does nothing until the canvas exists.
        /// </summary>
        internal void ExtractSymbols()
        {
            if (canvas != null && CharacterFontFamily != null)
            {
               
                    scroller.Value = 0;
                    characterIndex = 0;
                    if (previousview != null)
                    {
                        previousview.RenderTransform = null;
                        previousview.BorderThickness = new Thickness(0, 0, 3, 3);
                        previousview.BorderBrush = (Brush)new BrushConverter().ConvertFromString("#FFE2E2E2");
                        Panel.SetZIndex(previousview, Zindex);
                    }
                    currentindex = -1;
                    TextElement.SetFontFamily(canvas, CharacterFontFamily);
                    FontFamily fontfamily = CharacterFontFamily;
                    // When the family maps to other families, the first map's target family is
                    // used, so GetTypefaces can yield a glyph typeface.
                    if (CharacterFontFamily.FamilyMaps.Count > 0)
                    {
                        fontfamily = new FontFamily(CharacterFontFamily.FamilyMaps[0].Target);
                    }
                    // Only the first typeface that yields a glyph typeface is read; the break
                    // stops the loop after it.
                    foreach (Typeface typeface in fontfamily.GetTypefaces())
                    {
                        typeface.TryGetGlyphTypeface(out glyph);
                        if (glyph != null)
                        {
                            characterMap = glyph.CharacterToGlyphMap;

                            // Keys are Unicode code points, and only those IsPrintable accepts go
                            // into the grid.
                            printableCharacters =
                                characterMap.Where(kv => IsPrintable(kv.Key)).ToDictionary(kv => kv.Key, kv => kv.Value);

                            characterIndex = 0;
                            Repaint(0);
                            break;
                        }

                    }
                    if (characterMap != null)

                    {
                        // One scroll step of 0.1 is one row of 16 characters in Repaint, and a page
                        // shows 7 rows; for example 320 characters give 20 rows, then 20 * 0.1 -
                        // 0.7 = 1.3, so the last page starts at row 13.
                        scroller.Maximum = (((printableCharacters.Keys.Count + 15) / 16) * 0.1) - 0.7;
                    }
                   

                
            }
        }

        /// <summary>
        /// Accepts code points below 65535, which fit in one char, and rejects NUL, space, carriage
        /// return and any other character string.IsNullOrWhiteSpace treats as white space. For
        /// example, 65 ('A') passes and 9 (tab) fails.
        /// </summary>
        private bool IsPrintable(Int32 index)
        {
            if (index < 65535)
            {
                char character = Convert.ToChar(index);
                if (character != 32 && character != 0 && !string.IsNullOrWhiteSpace(character.ToString()) && character != 13)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Fills one cell per tick from characterMap and stops the timer once 112 cells are filled;
        /// any exception is logged and also stops it.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            if (cellIndex >= 112)
            {
                timer.Stop();
                cellIndex = 0;
            }
            try
            {
                if (canvas.Children.Count > 0)
                {
                    SymbolView view = canvas.Children[cellIndex] as SymbolView;
                    if (characterIndex < characterMap.Keys.Count)
                    {
                        view.charcter.Text = Convert.ToChar(characterMap.Keys.ElementAt(characterIndex)).ToString();
                        cellIndex++;
                        characterIndex++;
                    }

                }
            }
            catch (Exception e1)
            {
                Logger.Log(e1);
                timer.Stop();
            }
        }

        private void OnScroll(object sender, ScrollEventArgs e)
        {
            Repaint(e.NewValue);
        }

        /// <summary>
        /// Turns a scroll value into a start position and rewrites all 112 cells. For example, 0.3
        /// / 0.1 * 16 is about 48, and Convert.ToInt32 rounds it to 48, the first character of row
        /// 3, even when the division lands just below 3.
        /// </summary>
        private void Repaint(double value)
        {
            //By the ScrollValue ,start from the character to display

            characterIndex = Convert.ToInt32(value / 0.1 * 16);
            cellIndex = 0;

            // Only the highlight is removed; currentindex and previousview stay, so the same cell
            // position remains focused after the repaint, which the arrow-key scrolling relies on.
            ResetOldSymbol();

            do
            {
                try
                {
                    // On the last page the cells left once the characters run out are emptied,
                    // so none keeps the text from the previous paint.
                    if (characterIndex < printableCharacters.Keys.Count)
                    {
                        SymbolView view = canvas.Children[cellIndex] as SymbolView;

                        view.charcter.Text = Convert.ToChar(printableCharacters.Keys.ElementAt(characterIndex)).ToString();
                        // UpdateLayout measures the new text at once, so DesiredSize shows whether
                        // the font draws anything for it; a character of zero width leaves
                        // cellIndex unchanged, and the next character overwrites the same cell.
                        view.charcter.UpdateLayout();
                        if (view.charcter.DesiredSize.Width != 0)
                            cellIndex++;
                        // Because of this skipping, a page can cover more than 112 characters,
                        // while the scroll value still counts 16 characters per row.
                        characterIndex++;
                    }
                    else
                        (canvas.Children[cellIndex++] as SymbolView).charcter.Text = string.Empty;
                }
                catch (OverflowException e)
                {
                    // An OverflowException from the character conversion is logged and ends the
                    // repaint, leaving the remaining cells as they were.
                    Logger.Log(e);
                    break;
                }
            } while (cellIndex < 112);
        }

        /// <summary>
        /// Returns the last focused cell to its resting look: no scaling, a 3-pixel border on the
        /// right and bottom only, a light gray brush and the Z-index it had before FocusSymbol.
        /// </summary>
        private void ResetOldSymbol()
        {
            if (previousview != null)
            {
                previousview.RenderTransform = null;
                previousview.BorderThickness = new Thickness(0, 0, 3, 3);
                previousview.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFE2E2E2"));
                Panel.SetZIndex(previousview, Zindex);

            }
        }

        /// <summary>
        /// Highlights a cell: records its index, enlarges it with the shared scale, gives it a thin
        /// red border and raises its Z-index to 112 so it draws over its neighbours, saving the old
        /// Z-index in Zindex first. Callers run ResetOldSymbol before this, because this overwrites
        /// previousview and Zindex.
        /// </summary>
        private void FocusSymbol(SymbolView view)
        {
            currentindex = canvas.Children.IndexOf(view);
            view.RenderTransform = scale;
            view.BorderThickness = new Thickness(1);
            Zindex = Panel.GetZIndex(view);
            Panel.SetZIndex(view, 112);
            view.BorderBrush = Brushes.Red;
            previousview = view;

        }

        #endregion


        /// <summary>
        /// A wheel notch normally reports a Delta of 120, which moves the scroll value by 1.2,
        /// twelve rows, toward the top for a forward turn; the scroll bar keeps the value within
        /// its range before Repaint reads it.
        /// </summary>
        private void Border_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            scroller.Value += -(e.Delta * 0.01);
            Repaint(scroller.Value);
        }

        #region KeyBoard Navigation.
        /// <summary>
        /// Moves focus with the arrow keys, only while a cell is focused. Inside the grid it steps
        /// to the neighbouring cell; at an edge it scrolls one row (0.1) and picks the cell that
        /// now holds the next or previous character. Arrow keys are marked handled even when
        /// nothing moves.
        /// </summary>
        public void HandleKeyDown(KeyEventArgs e)
        {
            if (currentindex != -1)
            {
                if (e.Key == Key.Right)
                {

                    SymbolView view = null;
                    if (currentindex != 111)
                    {
                        view = canvas.Children[++currentindex] as SymbolView;
                    }
                    else if (scroller.Value != scroller.Maximum)
                    {
                        scroller.Value += 0.1;
                        Repaint(scroller.Value);
                        // For example, with the page starting at character s, cell 111 holds s +
                        // 111; after scrolling one row, cell 96, the first of the bottom row,
                        // holds s + 16 + 96 = s + 112, the next character.
                        view = canvas.Children[currentindex - 15] as SymbolView;
                    }
                    if (view != null)
                    {
                        ResetOldSymbol();
                        FocusSymbol(view);
                    }
                    e.Handled = true;
                }
                else if (e.Key == Key.Left)
                {
                    SymbolView view = null;
                    if (currentindex != 0)
                    {
                        view = canvas.Children[--currentindex] as SymbolView;
                    }
                    else if (scroller.Value != 0)
                    {
                        scroller.Value -= 0.1;
                        Repaint(scroller.Value);
                        // Likewise, cell 0 held s, and after scrolling back one row, cell 15 holds
                        // s - 16 + 15 = s - 1.
                        view = canvas.Children[currentindex + 15] as SymbolView;
                    }
                    if (view != null)
                    {
                        ResetOldSymbol();
                        FocusSymbol(view);
                    }
                    e.Handled = true;
                }

                else if (e.Key == Key.Down)
                {
                    SymbolView view = null;
                    if (currentindex + 16 < 112)
                    {
                        view = canvas.Children[currentindex + 16] as SymbolView;
                    }
                    else if (scroller.Value != scroller.Maximum)
                    {
                        scroller.Value += 0.1;
                        Repaint(scroller.Value);
                        // Moving down from the bottom row scrolls one row, and the same cell index
                        // then holds the character that was below.
                        view = canvas.Children[currentindex] as SymbolView;
                    }
                    if (view != null)
                    {
                        ResetOldSymbol();
                        FocusSymbol(view);
                    }
                    e.Handled = true;
                }
                else if (e.Key == Key.Up)
                {
                    SymbolView view = null;
                    // Moving up from the top row scrolls one row, and the same cell index then
                    // holds the character that was above.
                    if (currentindex - 16 >= 0)
                    {
                        view = canvas.Children[currentindex - 16] as SymbolView;
                    }
                    else if (scroller.Value != 0)
                    {
                        scroller.Value -= 0.1;
                        Repaint(scroller.Value);
                        view = canvas.Children[currentindex] as SymbolView;
                    }
                    if (view != null)
                    {
                        ResetOldSymbol();
                        FocusSymbol(view);
                    }
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// While a cell is focused, key presses are marked handled here so they stop at this
        /// element; with no focus they pass on.
        /// </summary>
        void OnFontKeyDown(object sender, KeyEventArgs e)
        {
            if (currentindex != -1)
            {
                e.Handled = true;
            }
            else
                e.Handled = false;
        }

        /// <summary>
        /// The click source may be the cell itself or an element whose Parent is the cell, such as
        /// its text; any other target focuses nothing. Clicks are ignored while any arrow key is
        /// held down.
        /// </summary>
        void OnDown(object sender, MouseButtonEventArgs e)
        {
            SymbolView view = null;
            if (e.OriginalSource is SymbolView)
            {
                view = e.OriginalSource as SymbolView;
            }

            else
            {
                FrameworkElement element = e.OriginalSource as FrameworkElement;
                if (element != null)
                    view = element.Parent as SymbolView;
            }
            if (view != null && 
                !Keyboard.IsKeyDown(Key.Right) && !Keyboard.IsKeyDown(Key.Left) 
                && !Keyboard.IsKeyDown(Key.Up) && !Keyboard.IsKeyDown(Key.Down))
            {
                ResetOldSymbol();
                FocusSymbol(view);
            }
        }
        #endregion
        void OnMove(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// True while the pointer is over the border, set by the two handlers below.
        /// </summary>
        internal bool isMouseInsideCharMap = false;
        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {
            isMouseInsideCharMap = true;
        }

        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            isMouseInsideCharMap = false;
        }
    }
}
