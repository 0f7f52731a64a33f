/*
 * Turns WPF elements into images and files. Each element is rendered at 96 DPI into a
 * premultiplied 32-bit bitmap and then encoded for the clipboard, an image file or an ICO wrapper.
 * For formats without transparency, a Grid's or StackPanel's background is set to white during the
 * render and set back to transparent afterwards. Save chooses the route by extension: XAML text,
 * ICO through PngToIcoConverter, or any other format through GetImageFromControl. Further helpers
 * capture a screen region through GDI, read a registry value, format a brush as a colour string
 * and deep-copy objects by a XAML round trip.
 */
namespace MetroGraphicsPackage
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Interop;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.IO;
    using System.Xml;
    using System.Text;
    using System.Globalization;

    using Image = System.Drawing.Image;
    using Syncfusion.Windows.Shared;
    using Microsoft.Win32;

    public static class IconUtils
    {
        public static Viewbox SaveElement;

        /// <summary>
        /// Copies the rendered element to the clipboard. Office mode places a bitmap with a white
        /// Grid background. Any other setting places PNG bytes under the "png" format, and the true
        /// flag asks the clipboard to keep the data after this process exits.
        /// </summary>
        public static void CopyImage(FrameworkElement control, CopySettings settings)
        {
            BitmapEncoder encoder = new PngBitmapEncoder();
            Brush previousBackground = null;
            Size controlSize = new Size(control.ActualWidth, control.ActualHeight);
            // The bitmap size is the laid-out size truncated to whole pixels, so an ActualWidth of
            // 120.7 gives 120 columns.
            RenderTargetBitmap rtb = new RenderTargetBitmap((int)controlSize.Width, (int)controlSize.Height, 96d, 96d, PixelFormats.Pbgra32);
            if (settings == CopySettings.Office)
                SetAppropriateBackground(control, true);

            var parentDialog = VisualUtils.FindAncestor(control, typeof(IconProjectDialog)) as IconProjectDialog;
            if (parentDialog != null)
            {
                // Inside an IconProjectDialog, an element wider or taller than 100 is measured and
                // arranged again at its current size before rendering, so the render uses a fresh
                // layout.
                if (controlSize.Width > 100 || controlSize.Height > 100)
                {
                    control.Measure(controlSize);
                    control.Arrange(new Rect(0, 0, controlSize.Width, controlSize.Height));
                }
            }
            rtb.Render(control);
            // The background goes back to transparent right after rendering, not to whatever brush
            // it had before.
            if (settings == CopySettings.Office)
                SetAppropriateBackground(control, false);
            encoder.Frames.Add(BitmapFrame.Create(rtb));
            using (MemoryStream stream = new MemoryStream())
            {
                if (settings == CopySettings.Office)
                {
                    Clipboard.SetImage(rtb);
                }
                else
                {
                    encoder.Save(stream);
                    DataObject data_object = new DataObject("png", stream);
                    Clipboard.SetDataObject(data_object, true);
                }
            }
            if (previousBackground != null)
            {
                ((Grid)control).Background = previousBackground;
            }
        }

        /// <summary>
        /// Writes the element to a file using its explicit Width and Height, so both must be set.
        /// The encoder follows the extension, and any extension not listed, including .ico, falls
        /// back to BMP.
        /// </summary>
        public static void SaveSpriteImage(FrameworkElement control, string filename)
        {
            BitmapEncoder encoder = null;
            string extension = System.IO.Path.GetExtension(filename).ToLower(CultureInfo.InvariantCulture);
            if (extension == ".png")
            {
                encoder = new PngBitmapEncoder();
            }
            else if (extension == ".jpeg" || extension == ".jpg")
            {
                encoder = new JpegBitmapEncoder();
            }
            else if (extension == ".gif")
            {
                encoder = new GifBitmapEncoder();
            }
            else
            {
                encoder = new BmpBitmapEncoder();
            }
            Size controlSize = new Size(control.Width, control.Height);
            RenderTargetBitmap rtb = new RenderTargetBitmap((int)controlSize.Width, (int)controlSize.Height, 96d, 96d, PixelFormats.Pbgra32);
            control.Measure(new Size(control.Width, control.Height));
            control.Arrange(new Rect(0, 0, control.Width, control.Height));
            // For every extension except png and ico the element must be a StackPanel, because the
            // cast result is used without a check. Its background is white only while it renders.
            if (extension != ".png" && extension != ".ico")
                (control as StackPanel).Background = Brushes.White;
            control.UpdateLayout();
            rtb.Render(control);
            if (extension != ".png" && extension != ".ico")
                (control as StackPanel).Background = Brushes.Transparent;
            control.UpdateLayout();
            encoder.Frames.Add(BitmapFrame.Create(rtb));
            // FileMode.Create truncates an existing file before encoding, so a save that logs an
            // ArgumentException can leave an empty or partial file behind.
            using (FileStream stream = new FileStream(filename, FileMode.Create))
            {
                try
                {
                    encoder.Save(stream);
                }
                catch(ArgumentException ex)
                {
                    Logger.Log(ex);
                }
            }
        }

        /// <summary>
        /// Returns the current user's MenuDropAlignment value as text, or an empty string when the
        /// value is absent.
        /// </summary>
        public static string GetMenuDropAlignment()
        {
            RegistryKey Key = Registry.CurrentUser;
            string RegName = @"Software\Microsoft\Windows NT\CurrentVersion\Windows";
            using (RegistryKey rk = Key.OpenSubKey(RegName))
            {
                if (rk.GetValue("MenuDropAlignment") != null)
                    return rk.GetValue("MenuDropAlignment").ToString();
                return "";
            }
        }

        /// <summary>
        /// Picks an encoder from the extension, with PNG for unknown ones. It adds one rendered
        /// frame only when an element is given, so a null element yields an encoder with no frames.
        /// </summary>
        private static BitmapEncoder GetImageFromControl(FrameworkElement controlToConvert, string fileName)
        {
            string extension = new FileInfo(fileName).Extension.ToLower(CultureInfo.InvariantCulture);
            BitmapEncoder encoder = null;
            switch (extension)
            {
                case ".bmp":
                    encoder = new BmpBitmapEncoder();
                    break;
                case ".jpg":
                case ".jpeg":
                    encoder = new JpegBitmapEncoder();
                    break;
                case ".png":
                    encoder = new PngBitmapEncoder();
                    break;
                case ".gif":
                    encoder = new GifBitmapEncoder();
                    break;
                case ".tif":
                case ".tiff":
                    encoder = new TiffBitmapEncoder();
                    break;
                case ".wdp":
                    encoder = new WmpBitmapEncoder();
                    break;
                default:
                    encoder = new PngBitmapEncoder();
                    break;
            }
            if (controlToConvert != null)
            {
                Size controlSize = new Size(controlToConvert.ActualWidth, controlToConvert.ActualHeight);
                RenderTargetBitmap bitmap = new RenderTargetBitmap((int)controlSize.Width, (int)controlSize.Height, 96d, 96d, PixelFormats.Pbgra32);
                // Only png keeps transparency here. Other formats get a white background, which
                // SetAppropriateBackground applies only when the element is a Grid.
                if (extension != ".png" && extension != ".ico")
                    SetAppropriateBackground(controlToConvert, true);
                bitmap.Render(controlToConvert);
                if (extension != ".png" && extension != ".ico")
                    SetAppropriateBackground(controlToConvert, false);
                encoder.Frames.Add(BitmapFrame.Create(bitmap));
            }
            return encoder;
        }

        /// <summary>
        /// Returns the element as a Grid, or null when it is not one; in that case the background
        /// is left unchanged.
        /// </summary>
        public static Visual SetAppropriateBackground(FrameworkElement _control, bool setBackground)
        {
            Grid control = _control as Grid;
            if (control != null)
            {
                if (setBackground)
                    control.Background = System.Windows.Media.Brushes.White;
                else
                    control.Background = System.Windows.Media.Brushes.Transparent;
                control.UpdateLayout();
            }
            return control;
        }

        /// <summary>
        /// Frames[0] exists only when the element is not null, since GetImageFromControl adds no
        /// frame otherwise.
        /// </summary>
        public static ImageSource GetImageOfControl(Control controlToConvert, string fileName)
        {
            BitmapEncoder encoder = GetImageFromControl(controlToConvert, fileName);
            return encoder.Frames[0];
        }

        public static void Save(FrameworkElement controlToConvert, string fileName)
        {
            string extension = new FileInfo(fileName).Extension.ToLower(CultureInfo.InvariantCulture);
            // A .xaml file holds the serialized element tree rather than pixels.
            if (extension == ".xaml")
            {
                using (FileStream stream = new FileStream(fileName, FileMode.Create))
                {
                    XamlWriter.Save(controlToConvert, stream);
                }
            }
            else
            {
                if(extension == ".ico")
                {
                    SaveICO(controlToConvert, fileName);
                }
                else
                   SaveImageOfControl(controlToConvert, fileName);
            }
        }

        /// <summary>
        /// Renders the element as PNG at its actual size and wraps that PNG in an ICO container
        /// holding one image.
        /// </summary>
        private static void SaveICO(FrameworkElement control, string filename)
        {
            BitmapEncoder encoder = new PngBitmapEncoder();

            Size controlSize = new Size(control.ActualWidth, control.ActualHeight);
            RenderTargetBitmap rtb = new RenderTargetBitmap((int)controlSize.Width, (int)controlSize.Height, 96d, 96d, PixelFormats.Pbgra32);
            control.Measure(controlSize);
            control.Arrange(new Rect(0, 0, controlSize.Width, controlSize.Height));

            rtb.Render(control);
            encoder.Frames.Add(BitmapFrame.Create(rtb));

            // The PNG bytes are buffered in memory because the converter needs the full byte array
            // to read the dimensions and to record the payload length.
            MemoryStream memoryStream = new MemoryStream();
            encoder.Save(memoryStream);
            byte[] icoBuffer = PngToIcoConverter.Convert(memoryStream.ToArray());
            
            using (FileStream stream = new FileStream(filename, FileMode.Create))
            {
                stream.Write(icoBuffer, 0, icoBuffer.Length);
            }
            memoryStream.Close();
        }


        /// <summary>
        /// Returns false instead of throwing when creating, rendering or encoding fails. The
        /// failure is logged and printed to the console.
        /// </summary>
        public static bool SaveImageOfControl(FrameworkElement controlToConvert, string fileName)
        {
            try
            {
                using (FileStream stream = new FileStream(fileName, FileMode.Create))
                {
                    GetImageFromControl(controlToConvert, fileName).Save(stream);
                }
                return true;
            }
            catch (System.Exception ex)
            {
                Logger.Log(ex);
                System.Console.WriteLine("Exception caught saving stream: {0}", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Copies a width by height screen rectangle starting at (x, y) on the desktop into a
        /// BitmapSource, and returns null if any step throws.
        /// </summary>
        public static BitmapSource CaptureRegion(IntPtr hWnd, int x, int y, int width, int height)
        {
            IntPtr hdcSrc = IntPtr.Zero;
            IntPtr hdcDest = IntPtr.Zero;
            IntPtr hBitmap = IntPtr.Zero;

            BitmapSource ret = null;

            try
            {
                // get a DC for the Desktop and then
                // create a memory DC
                hdcSrc = User32.GetWindowDC(User32.GetDesktopWindow());
                // A memory DC compatible with the screen DC receives the copy, and the bitmap
                // selected into it sets the capture size.
                hdcDest = User32.CreateCompatibleDC(hdcSrc);

                // create a bitmap we can copy it to
                hBitmap = User32.CreateCompatibleBitmap(hdcSrc, width, height);

                // select the bitmap object
                User32.SelectObject(hdcDest, hBitmap);

                // bitblt over
                User32.BitBlt(hdcDest, 0, 0, width, height, hdcSrc, x, y, unchecked((int)(TernaryRasterOperations.SRCCOPY | TernaryRasterOperations.CAPTUREBLT)));

                // This makes a managed copy of the pixels, so the HBITMAP can be deleted in the
                // finally block.
                ret = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap
                    (hBitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());

            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
            finally
            {
                // cleanup after ourselves so we don't leak USER or GDI resources.
                User32.DeleteObject(hBitmap);
                // The finally block runs even after a failure partway through; handles that were
                // never created are still zero at that point.
                User32.ReleaseDC(System.IntPtr.Zero, hdcSrc);
                User32.DeleteDC(hdcDest);
            }

            return ret;

        }

        /// <summary>
        /// Relies on the #AARRGGBB text form of a solid colour brush and drops the alpha digits.
        /// For example, "#FF336699" becomes "#336699".
        /// </summary>
        public static string ConvertToString(Brush brush)
        {
            return string.Format("#{0}", brush.ToString().Substring(3));
        }

        /// <summary>
        /// Deep-copies an object by writing it to XAML and parsing it back, so anything XamlWriter
        /// cannot serialize, such as event handlers, is missing from the copy.
        /// </summary>
        public static object Clone(object element)
        {
            string str = XamlWriter.Save(element);
            StringReader xmlStream = new StringReader(str);
            XmlReader xmlReader = XmlReader.Create(xmlStream);
            return XamlReader.Load(xmlReader);
        }
    }

    /// <summary>
    /// Runs the base tab navigation key handling only when the key comes from a TextBox. For every
    /// other source the base handling is skipped.
    /// </summary>
    public class TabNavigationAdv : Syncfusion.Windows.Tools.Controls.TabNavigationControl
    {
        protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            if (e.Source is System.Windows.Controls.TextBox)
                base.OnPreviewKeyDown(e);
        }
    }

    public static class PngToIcoConverter
    {
        /// <summary>
        /// Wraps PNG bytes in an ICO file that holds a single image and stores the PNG unchanged as
        /// its payload.
        /// </summary>
        public static byte[] Convert(byte[] data)
        {
            Image image;

            using (MemoryStream memoryStream = new MemoryStream(data))
            {
                image = Image.FromStream(memoryStream);
            }

            using (MemoryStream memoryStream = new MemoryStream())
            {
                // The ICO header is a reserved zero word, a type word of 1 for icon, and an image
                // count of 1.
                memoryStream.WriteByte(0);
                memoryStream.WriteByte(0);

                memoryStream.WriteByte(1);
                memoryStream.WriteByte(0);

                memoryStream.WriteByte(1);
                memoryStream.WriteByte(0);

                // Width and height are stored in one byte each, so only the low byte survives; 256
                // is written as 0, which ICO readers take as 256.
                memoryStream.WriteByte((byte)image.Width);
                memoryStream.WriteByte((byte)image.Height);

                // These bytes are a colour count of 0 and a reserved byte. The word after them is
                // a colour plane count of 1.
                memoryStream.WriteByte(0);
                memoryStream.WriteByte(0);

                memoryStream.WriteByte(1);
                memoryStream.WriteByte(0);

                byte[] bpp = IntToLittle2(Image.GetPixelFormatSize(image.PixelFormat));
                memoryStream.Write(bpp, 0, 2);
                image.Dispose();

                byte[] length = IntToLittle4(data.Length);
                memoryStream.Write(length, 0, 4);

                // The payload offset is 22, which is the 6 header bytes plus the 16
                // directory-entry bytes written before the PNG data.
                memoryStream.WriteByte(22);
                memoryStream.WriteByte(0);
                memoryStream.WriteByte(0);
                memoryStream.WriteByte(0);

                memoryStream.Write(data, 0, data.Length);

                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// Little-endian low two bytes; 32 gives {0x20, 0x00}.
        /// </summary>
        private static byte[] IntToLittle2(int input)
        {
            return new[]
                   {
                       (byte)(input >> 0),
                       (byte)(input >> 8 & 0xFF)
                   };
        }

        /// <summary>
        /// Little-endian four bytes; 1000 gives {0xE8, 0x03, 0x00, 0x00}.
        /// </summary>
        private static byte[] IntToLittle4(int input)
        {
            return new[]
                   {
                       (byte)(input >> 0),
                       (byte)(input >> 8 & 0xFF),
                       (byte)(input >> 16 & 0xFF),
                       (byte)(input >> 24 & 0xFF)
                   };
        }
    }
}
