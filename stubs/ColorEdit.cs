// Stand-in for the third-party control library's ColorEdit (not the maker's code): a small colour
// editor with four sliders (A, R, G, B), a Color property and a ColorChanged event.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Syncfusion.Windows.Shared
{
    /// <summary>
    /// Keeps a Color dependency property and four A, R, G and B sliders in step. Moving a slider
    /// rebuilds Color from all four slider values. A change to Color sets the sliders while the
    /// updating flag is raised, so their events don't write Color back. It then repaints the
    /// preview and raises ColorChanged.
    /// </summary>
    public class ColorEdit : UserControl
    {
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register("Color", typeof(Color), typeof(ColorEdit),
            new PropertyMetadata(Colors.White, OnColorChanged));

        private readonly Slider[] sliders = new Slider[4];
        private readonly Border preview = new Border() { Height = 20, Margin = new Thickness(2) };
        private bool updating;

        /// <summary>
        /// Raised whenever Color changes, by a slider or by code.
        /// </summary>
        public event PropertyChangedCallback ColorChanged;

        public ColorEdit()
        {
            StackPanel panel = new StackPanel() { Width = 200, Background = Brushes.White };
            string[] names = { "A", "R", "G", "B" };
            for (int i = 0; i < 4; i++)
            {
                DockPanel row = new DockPanel() { Margin = new Thickness(2) };
                TextBlock label = new TextBlock() { Text = names[i], Width = 16 };
                sliders[i] = new Slider() { Minimum = 0, Maximum = 255, SmallChange = 1, LargeChange = 16, IsSnapToTickEnabled = true, TickFrequency = 1 };
                sliders[i].ValueChanged += Slider_ValueChanged;
                row.Children.Add(label);
                row.Children.Add(sliders[i]);
                panel.Children.Add(row);
            }
            panel.Children.Add(preview);
            this.Content = panel;
            ShowColor(Color);
        }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        private static void OnColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColorEdit edit = (ColorEdit)d;
            edit.ShowColor((Color)e.NewValue);
            if (edit.ColorChanged != null)
                edit.ColorChanged(edit, e);
        }

        private void ShowColor(Color color)
        {
            updating = true;
            sliders[0].Value = color.A;
            sliders[1].Value = color.R;
            sliders[2].Value = color.G;
            sliders[3].Value = color.B;
            updating = false;
            preview.Background = new SolidColorBrush(color);
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!updating)
                Color = Color.FromArgb((byte)sliders[0].Value, (byte)sliders[1].Value, (byte)sliders[2].Value, (byte)sliders[3].Value);
        }
    }
}
