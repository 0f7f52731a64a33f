using System.Collections.Generic;
using System.Windows.Controls.Primitives;

namespace MetroGraphicsPackage
{
    public static class DragAdornerHelper
    {
        public static bool DragStarted;
        public static List<Icon> PayLoad;
        public static Popup dragpopup;
        public static bool eyedropmode;
    }
}
