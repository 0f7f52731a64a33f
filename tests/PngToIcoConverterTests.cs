/*
 * Checks PngToIcoConverter.Convert against PNGs made in memory by reading the icon bytes it
 * returns at fixed offsets.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using MetroGraphicsPackage;
using Xunit;

namespace MetroGraphicsPackage.Tests
{
    public class PngToIcoConverterTests
    {
        /// <summary>
        /// One pixel is set to red so the image is not fully transparent, and the bitmap is saved
        /// as a real PNG stream.
        /// </summary>
        private static byte[] MakePng(int width, int height)
        {
            using (Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb))
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.SetPixel(0, 0, Color.Red);
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        [Fact]
        public void Convert_WrapsThePngBehindAnIconHeaderAndOneDirectoryEntry()
        {
            byte[] png = MakePng(48, 32);

            byte[] ico = PngToIcoConverter.Convert(png);

            // Header: reserved 0, type 1 (icon), one image.
            Assert.Equal(new byte[] { 0, 0, 1, 0, 1, 0 }, ico.Take(6).ToArray());
            // Directory entry: width, height, no palette, reserved, one plane, 32 bits a pixel.
            Assert.Equal(48, ico[6]);
            Assert.Equal(32, ico[7]);
            Assert.Equal(new byte[] { 0, 0, 1, 0, 32, 0 }, ico.Skip(8).Take(6).ToArray());
            // Bytes 14 to 17 hold the image size as a little-endian Int32, which must equal the
            // PNG's length.
            Assert.Equal(png.Length, BitConverter.ToInt32(ico, 14));
            // The image starts at offset 22, which is the 6-byte header plus one 16-byte directory
            // entry.
            Assert.Equal(22, BitConverter.ToInt32(ico, 18));
            Assert.Equal(png, ico.Skip(22).ToArray());
        }

        [Fact]
        public void Convert_StoresA256PixelSideAsZero()
        {
            // A width of 256 does not fit in the width byte, so it is expected as 0, while the
            // height of 16 is kept.
            byte[] ico = PngToIcoConverter.Convert(MakePng(256, 16));

            Assert.Equal(0, ico[6]);
            Assert.Equal(16, ico[7]);
        }
    }
}
