using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace MetroGraphicsPackage
{
    /// <summary>
    /// Picks the sprite's background from the screen: while the left button is held down on it,
    /// the colour of the screen pixel under the pointer becomes the Background of the
    /// SpriteSettings it shows (its DataContext), and DragAdornerHelper.eyedropmode is true so
    /// that Escape does not close the project dialog meanwhile.
    /// </summary>
    public class EyeDropper : Control
    {
        public EyeDropper()
        {
            this.DefaultStyleKey = typeof(EyeDropper);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // The capture keeps the moves coming while the pointer is outside the window.
            this.CaptureMouse();
            DragAdornerHelper.eyedropmode = true;
            e.Handled = true;
            base.OnMouseLeftButtonDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            SpriteSettings settings = this.DataContext as SpriteSettings;
            if (this.IsMouseCaptured && settings != null)
            {
                // The screen point is in device pixels, as CaptureRegion takes it.
                Point point = this.PointToScreen(e.GetPosition(this));
                BitmapSource bitmap = IconUtils.CaptureRegion(IntPtr.Zero, (int)point.X, (int)point.Y, 1, 1);
                if (bitmap != null)
                {
                    byte[] pixel = new byte[4];
                    new FormatConvertedBitmap(bitmap, PixelFormats.Bgra32, null, 0).CopyPixels(pixel, 4, 0);
                    settings.Background = new SolidColorBrush(Color.FromRgb(pixel[2], pixel[1], pixel[0]));
                }
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            this.ReleaseMouseCapture();
            base.OnMouseLeftButtonUp(e);
        }

        /// <summary>
        /// The pick ends however the capture is lost.
        /// </summary>
        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            DragAdornerHelper.eyedropmode = false;
            base.OnLostMouseCapture(e);
        }
    }
}
