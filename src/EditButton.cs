using System.Windows.Controls;

namespace MetroGraphicsPackage
{
    /// <summary>
    /// The button on an icon tile that opens the icon's dialog; a press on it is not taken as a
    /// press on the tile.
    /// </summary>
    public class EditButton : Button
    {
    }
}
