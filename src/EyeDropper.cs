using System.Windows.Controls;

namespace MetroGraphicsPackage
{
    public class EyeDropper : Control
    {
    }
}
