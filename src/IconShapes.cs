namespace MetroGraphicsPackage
{
    /// <summary>
    /// This enum denotes the available icon shapes for the datastructure icon
    /// </summary>
    public enum IconShapes
    {
        /// <summary>
        /// This enum sets the datastructure icon to "filled circle."
        /// </summary>
        FillCircle,

        /// <summary>
        /// This enum sets the datastructure icon to "hollow circle."
        /// </summary>
        HollowCircle,

        /// <summary>
        /// This enum sets the datastructure icon to "square shape."
        /// </summary>
        Square,

        /// <summary>
        /// This enum indicates that no icon is set for the datastructure.
        /// </summary>
        None,
    }
}
