using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace MetroGraphicsPackage
{
    public partial class IconBoxView : UserControl
    {
        public IconBoxView()
        {
            InitializeComponent();

            // The view model is read only at run time, when the main window carries a ViewModel
            // DataContext.
            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                viewModel = Application.Current.MainWindow.DataContext as ViewModel;
                viewModel.PropertyChanged += new PropertyChangedEventHandler(viewModel_PropertyChanged);
            }
            this.Loaded += IconBoxView_Loaded;
            // Hooked on the main window, so Ctrl+A selects all icons wherever focus is. Modifiers
            // must be exactly Control, so Ctrl+Shift+A is ignored.
            Application.Current.MainWindow.PreviewKeyDown += new KeyEventHandler(MainWindow_PreviewKeyDown);
        }

        private void MainWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.Modifiers == (ModifierKeys.Control) && e.Key == Key.A)
                Ico.SelectAll();
        }

        #region Event Handlers
        /// <summary>
        /// To Hold Is the DataContext has been Loaded initially or not.
        /// </summary>
        bool loaded = false;
        /// <summary>
        /// OnLoad add all the Icon in Icons Category into the CollectionViewSource
        /// </summary>
        void IconBoxView_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control re-enters the tree; later fills come only
            // from SelectedItem changes.
            if (!loaded)
            {
                SetItems();
                loaded = true;
            }
        }
        /// <summary>
        /// To Hold CollectionViewSource instance.
        /// </summary>
        CollectionViewSource source;
        /// <summary>
        /// To Hold DispatcherTimer instance.
        /// </summary>
        DispatcherTimer timer;
        /// <summary>
        /// Handle ViewModel Property Changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // On a category change the selection is cleared, any fill in progress is stopped, and
            // index is reset so the new fill starts at 0. Categories with a character map get no
            // fill.
            if (e.PropertyName == "SelectedItem")
            {
                Ico.SelectedIndex = -1;
                if(timer != null)
                {
                    timer.Stop();
                    timer = null;
                    index = 0;
                }
                if (viewModel.SelectedItem.HasCharacterMap == false)
                {
                    // SetItems is queued at Background priority, so it runs after pending
                    // higher-priority dispatcher work.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                    {
                        SetItems();
                    }));
                }
            }
        }

        /// <summary>
        /// Fill the CollectionViewSource with Items bases on the Category.
        /// </summary>
        private void SetItems()
        {
            // The CollectionViewSource is created once and pointed at each new category's icons.
            if (source == null)
                source = new CollectionViewSource();
            source.Source = viewModel.SelectedItem.Icons;
            source.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));

            // A timer is created only when none is running, so one fill runs at a time.
            if (timer == null)
            {
                timer = new DispatcherTimer();
                // Each tick places one item, so the list fills gradually while the UI stays
                // responsive; the real rate is set by the dispatcher.
                timer.Interval = TimeSpan.FromMilliseconds(1);
                timer.Tick -= timer_Tick;
                timer.Tick += timer_Tick;
                timer.Start();
            }
                
        }

        #endregion

        #region Methods
        /// <summary>
        /// To Hold the Current index of the itemsource to added into the listbox.
        /// </summary>
        int index;

        /// <summary>
        /// Each tick places the item at index in the sorted view, reusing an existing container
        /// when there is one or inserting otherwise. Once every item is placed, leftovers from the
        /// previous category are removed one per tick from the end, and then the timer stops.
        /// Example: 10 old items and 6 new ones take 6 filling ticks, then 4 ticks that remove
        /// indices 9 to 6, then one tick that stops.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            if (index < viewModel.SelectedItem.Icons.Count)
            {
                IconBoxItem item = Ico.ItemContainerGenerator.ContainerFromIndex(index) as IconBoxItem;
                if (item != null)
                {
                    item.Content = ((ListCollectionView)source.View).GetItemAt(index);
                    item.DataContext = ((ListCollectionView)source.View).GetItemAt(index);
                }
                else
                {
                    Ico.Items.Insert(index, ((ListCollectionView)source.View).GetItemAt(index));
                }
                index++;
                // After the first item is placed, the list scrolls to its start.
                if (index == 1)
                {
                    Ico.ScrollIntoView(Ico.Items[0]);
                }
            }
            else
            {
                index = Ico.Items.Count-1;
                if (index > viewModel.SelectedItem.Icons.Count - 1)
                {
                    Ico.Items.RemoveAt(index);
                    return;
                }
                timer.Stop();
                timer = null;
                index = 0;
            }
        }

        /// <summary>
        /// Scroll the listbox when selection change.
        /// </summary>
        public void ScrollToTop()
        {
            // The guard skips scrolling when the list is empty, where Items[0] does not exist.
            if(Ico.Items.Count > 0)
            Ico.ScrollIntoView(Ico.Items[0]);
        }

        #endregion

        /// <summary>
        /// To Hold the ViewModel instance.
        /// </summary>
        ViewModel viewModel;
    }
}
