// Stand-in for the third-party control library's TabNavigationControl (not the maker's code): a
// selector that shows only its selected item, the first one at start.
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Syncfusion.Windows.Tools.Controls
{
    public class TabNavigationControl : Selector
    {
        public TabNavigationControl()
        {
            // All pages lie in one cell; only the selected one is visible.
            this.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(Grid)));
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if (SelectedIndex < 0 && Items.Count > 0)
                SelectedIndex = 0;
            ShowSelected();
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            ShowSelected();
        }

        private void ShowSelected()
        {
            for (int i = 0; i < Items.Count; i++)
            {
                UIElement page = Items[i] as UIElement;
                if (page != null)
                    page.Visibility = i == SelectedIndex ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
