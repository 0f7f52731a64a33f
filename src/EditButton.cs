using System.Windows.Controls;

namespace MetroGraphicsPackage
{
    public class EditButton : Button
    {
    }
}
