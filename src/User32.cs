using System;

namespace MetroGraphicsPackage
{
    public static class User32
    {
        public static IntPtr GetWindowDC(IntPtr hWnd) { return IntPtr.Zero; }
        public static IntPtr GetDesktopWindow() { return IntPtr.Zero; }
        public static IntPtr CreateCompatibleDC(IntPtr hdc) { return IntPtr.Zero; }
        public static IntPtr CreateCompatibleBitmap(IntPtr hdc, int w, int h) { return IntPtr.Zero; }
        public static IntPtr SelectObject(IntPtr hdc, IntPtr o) { return IntPtr.Zero; }
        public static bool BitBlt(IntPtr a, int b, int c, int d, int e, IntPtr f, int g, int h, int i) { return false; }
        public static bool DeleteObject(IntPtr o) { return false; }
        public static int ReleaseDC(IntPtr w, IntPtr d) { return 0; }
    }
    public enum TernaryRasterOperations : uint { SRCCOPY = 0x00CC0020, CAPTUREBLT = 0x40000000 }
}
