using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace MetroGraphicsPackage
{
    /// <summary>
    /// The state of a drag of icons to the project tray, shared by the drag sources (IconBox,
    /// SymbolView) and the drop targets (DropButton, DropProjectButton).
    /// </summary>
    public static class DragAdornerHelper
    {
        /// <summary>
        /// True while icons are dragged; DropButton takes a drop only while it is set.
        /// </summary>
        public static bool DragStarted;
        /// <summary>
        /// The dragged icons. A drop target keeps or clears the list it reads here, so each drag
        /// gets a new list.
        /// </summary>
        public static List<Icon> PayLoad;
        /// <summary>
        /// The popup that follows the pointer over the main window with the dragged icons; Shell
        /// closes it when the window deactivates.
        /// </summary>
        public static Popup dragpopup;
        /// <summary>
        /// True while the sprite eye dropper picks a colour, so that Escape does not close the
        /// project dialog.
        /// </summary>
        public static bool eyedropmode;

        /// <summary>
        /// Drags the icons from the source until the drop or cancel: the popup shows them beside
        /// the pointer and the tray's drop targets are highlighted. Afterwards the popup closes,
        /// the highlight stops and the drag state is cleared; a DropButton that took the drop
        /// keeps its own reference to the icons.
        /// </summary>
        public static void DragIcons(DependencyObject source, List<Icon> icons)
        {
            Shell shell = Application.Current.MainWindow as Shell;
            PayLoad = icons;
            DragStarted = true;
            if (dragpopup == null)
            {
                dragpopup = new Popup()
                {
                    AllowsTransparency = true,
                    Placement = PlacementMode.Relative,
                    Child = new DragAdornerView()
                };
            }
            DragAdornerView view = dragpopup.Child as DragAdornerView;
            view.DataContext = icons;
            view.IsSingle = icons.Count == 1;
            dragpopup.PlacementTarget = shell;
            MovePopup(Mouse.GetPosition(shell));
            dragpopup.IsOpen = true;
            // The pointer is read from the drag events, as the mouse is not tracked during a drag.
            DragEventHandler follow = (sender, e) => MovePopup(e.GetPosition(shell));
            shell.AddHandler(DragDrop.PreviewDragOverEvent, follow, true);
            shell.projecttray.dropbutton.AnimateDottedRect();
            foreach (DropProjectButton button in shell.projecttray.GetProjectButtons())
                button.ready.Begin();

            DragDrop.DoDragDrop(source, icons[0].Name ?? "", DragDropEffects.Move);

            shell.RemoveHandler(DragDrop.PreviewDragOverEvent, follow);
            dragpopup.IsOpen = false;
            shell.projecttray.dropbutton.StopAnimating();
            foreach (DropProjectButton button in shell.projecttray.GetProjectButtons())
                button.cancel.Begin();
            DragStarted = false;
            PayLoad = null;
        }

        /// <summary>
        /// Places the popup a little below and right of the pointer, so that it never lies under
        /// the pointer and takes the drop itself.
        /// </summary>
        private static void MovePopup(Point pointer)
        {
            dragpopup.HorizontalOffset = pointer.X + 16;
            dragpopup.VerticalOffset = pointer.Y + 16;
        }
    }
}
