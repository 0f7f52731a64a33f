using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Syncfusion.Windows.Shared;

namespace MetroGraphicsPackage
{
    /// <summary>
    /// The list of icons, shown as tiles that wrap. Its items are IconBoxItems; in the main window
    /// the selected icons can be dragged out onto the project tray.
    /// </summary>
    public class IconBox : ListBox
    {
        /// <summary>
        /// True for the project dialog's list, whose tiles carry PART_Text to rename an icon in
        /// place; false for the main window's lists, where a double-click opens the icon dialog.
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.Register("IsEditable", typeof(bool), typeof(IconBox), new UIPropertyMetadata(false));

        /// <summary>
        /// The tile the left button went down on and where, while a drag can still start from it.
        /// </summary>
        private IconBoxItem pressedItem;
        private Point pressedPoint;

        public IconBox()
        {
            // The tiles wrap into rows, so the list scrolls only vertically.
            this.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(WrapPanel)));
            ScrollViewer.SetHorizontalScrollBarVisibility(this, ScrollBarVisibility.Disabled);
        }

        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new IconBoxItem() { iconBox = this };
        }

        /// <summary>
        /// A tile keeps a multiple selection on press only in Extended mode, and passes a committed
        /// rename (EditName) on to its icon's Name.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            IconBoxItem container = element as IconBoxItem;
            container.IsExtended = this.SelectionMode == SelectionMode.Extended;
            // A local binding, not a style setter: IconBoxItem sets EditName as a local value,
            // which only goes through to the source when the binding is the local value.
            container.SetBinding(IconBoxItem.EditNameProperty, new Binding("Name") { Mode = BindingMode.TwoWay });
        }

        /// <summary>
        /// Notes the tile under a left press, unless the press is on its EditButton or the list is
        /// the project dialog's.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            Visual source = e.OriginalSource as Visual;
            this.pressedItem = null;
            if (!this.IsEditable && source != null && VisualUtils.FindAncestor(source, typeof(EditButton)) == null)
            {
                this.pressedItem = ItemsControl.ContainerFromElement(this, source) as IconBoxItem;
                this.pressedPoint = e.GetPosition(this);
            }
            base.OnPreviewMouseLeftButtonDown(e);
        }

        /// <summary>
        /// Once the pointer, with the left button held, has moved past the system drag distance
        /// from a press on a selected tile, the selected icons are dragged to the tray.
        /// </summary>
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            if (this.pressedItem != null && e.LeftButton == MouseButtonState.Pressed && this.pressedItem.IsSelected)
            {
                Vector moved = e.GetPosition(this) - this.pressedPoint;
                if (Math.Abs(moved.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(moved.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    this.pressedItem = null;
                    // The icons are read from the selected tiles' DataContext: IconBoxView reuses a
                    // tile for another group's icon by setting its DataContext, so the tile shows
                    // what the user selected even where Items still holds an older icon.
                    List<Icon> icons = new List<Icon>();
                    for (int i = 0; i < this.Items.Count; i++)
                    {
                        IconBoxItem item = this.ItemContainerGenerator.ContainerFromIndex(i) as IconBoxItem;
                        if (item != null && item.IsSelected && item.DataContext is Icon)
                            icons.Add((Icon)item.DataContext);
                    }
                    if (icons.Count > 0)
                        DragAdornerHelper.DragIcons(this, icons);
                }
            }
            base.OnPreviewMouseMove(e);
        }
    }
}
