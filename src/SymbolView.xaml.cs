/*
 * One cell of the character grid, a Border holding a text element named charcter. Moving out of
 * the cell with the left button held starts a drag of a single icon named "Character", whose
 * source is the path the ancestor CharacterMapView builds for the cell's text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Syncfusion.Windows.Shared;
using System.Collections.Generic;

namespace MetroGraphicsPackage
{
    /// <summary>
    /// Interaction logic for SymbolView.xaml
    /// </summary>
    public partial class SymbolView : Border
    {
        CharacterMapView view;
        DropButton dropbutton;

        public SymbolView()
        {
            InitializeComponent();
        }
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (view == null)
                    view = VisualUtils.FindAncestor(this, typeof(CharacterMapView)) as CharacterMapView;
                if (dropbutton == null)
                { dropbutton = ((Shell)Application.Current.MainWindow).projecttray.dropbutton; }
                List<Icon> payload = new List<Icon>();
                Icon icon = new Icon();
                icon.Name = "Character";

                icon.Source = view.GetPath(charcter.Text);
                icon.RefineClonedPath();
                payload.Add(icon);
                DragAdornerHelper.DragIcons(this, payload);
            }
            base.OnMouseLeave(e);
        }
    }
}
