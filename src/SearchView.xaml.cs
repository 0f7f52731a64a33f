/*
 * Lists the ViewModel's SearchResult icons and returns to the groups view through Escape or the
 * Back button. The ViewModel comes from the main window's DataContext, and the list is rebound
 * whenever the ViewModel raises a change for SearchResult. Binding also happens once after
 * loading, so results that arrive before the view loads are not lost.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.ComponentModel;

namespace MetroGraphicsPackage
{
    /// <summary>
    /// Interaction logic for SearchView.xaml
    /// </summary>
    public partial class SearchView : UserControl
    {
        public SearchView()
        {
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(SearchView_Loaded);
            // The designer has no main window ViewModel, so lookup and subscription are skipped
            // there, leaving viewModel null.
            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                viewModel =  Application.Current.MainWindow.DataContext as ViewModel;
                viewModel.PropertyChanged += new PropertyChangedEventHandler(viewModel_PropertyChanged);
            }

        }

        void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SearchResult")
            {
                // Changes before the view loads are ignored here because the Loaded handler binds
                // the current results anyway.
                if (this.IsLoaded)
                {
                    SetItems();
                }
            }
        }

        void SearchView_Loaded(object sender, RoutedEventArgs e)
        {                     
            // Queuing at Loaded priority runs the binding after the current load pass completes,
            // not inside the Loaded event itself.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(SetItems));
        }

        public void SetItems()
        {
            // Replaces the whole source, so each new SearchResult collection fully replaces what
            // was shown.
            Ico.ItemsSource = viewModel.SearchResult;       
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            if (index < viewModel.SearchResult.Count)
            {
                Icon icon = viewModel.SearchResult[index];
                Ico.Items.Add(icon);
                index++;
            }
            else
            {
                index = 0;
                timer.Stop();
                timer = null;
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {         
                // Checked in the preview phase so Escape works even when a child control has
                // focus; the key is still passed on to base.
                if (e.Key == Key.Escape)
                {
                    viewModel.SelectedIndex = 0;
                }       
                base.OnPreviewKeyDown(e);
            }

        /// <summary>
        /// Back returns to the icon groups, as Escape does. Shell's search box clears itself when
        /// it loses focus to this button.
        /// </summary>
        private void Back_Click(object sender, RoutedEventArgs e)
        {
            viewModel.SelectedIndex = 0;
        }

        private ViewModel viewModel;
        private DispatcherTimer timer;
        int index=0;
        /// <summary>
        /// Hands a web address to the shell, which opens it with the system's default handler.
        /// </summary>
        private void Click(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.vendor.example/support/all");
        }
    }
}
