namespace MetroGraphicsPackage
{
    /// <summary>
    /// The raster operation codes of BitBlt that IconUtils.CaptureRegion combines: a plain copy
    /// of the source, and the layered windows over it too.
    /// </summary>
    public enum TernaryRasterOperations : uint
    {
        SRCCOPY = 0x00CC0020,
        CAPTUREBLT = 0x40000000
    }
}
