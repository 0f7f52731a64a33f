namespace MetroGraphicsPackage
{
    /// <summary>
    /// Contains the values for specifying the copy setttings
    /// </summary>
    public enum CopySettings
    {
        //Sets the copy setting to Normal mode.
        Normal,
        //Sets the copy setting to Office mode.
        Office,
    }
}
