/*
 * Drag visual for either one icon or several. IsSingle straightens or tilts the angle transform
 * and collapses or shows the extra path and text elements. Story and InsertAnimation share one
 * lazily cached lookup of the "down" storyboard from the control's resources.
 */
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows;

namespace MetroGraphicsPackage
{
    public partial class DragAdornerView : Grid
    {
        /// <summary>
        /// To Hold the Storyboard instance.
        /// </summary>
        Storyboard story=null;
        /// <summary>
        /// Gets the Storyboard instance.
        /// </summary>
        public Storyboard Story
        {
            get
            {
                // The storyboard is looked up on first use and cached, so later reads and
                // InsertAnimation reuse the same instance.
                if (story == null)
                {
                    story = this.Resources["down"] as Storyboard;
                }
                return story;
            }
        }
        bool isSingle = false;
        /// <summary>
        /// To Hold Is the current dragvisual is for single or multiple icon.
        /// </summary>
        public bool IsSingle
        {
            get { return isSingle; }
            set
            {
                // Single: no tilt, and the extra elements are collapsed. Multiple: a 6-degree
                // tilt, and those elements are visible.
                if (value)
                {
                    this.angle.Angle = 0;
                    this.path.Visibility=this._path.Visibility=this.text.Visibility=this._text.Visibility=Visibility.Collapsed;
                }
                else
                {
                    this.angle.Angle = 6;
                    this.path.Visibility = this._path.Visibility = this.text.Visibility = this._text.Visibility = Visibility.Visible;
                }
                isSingle = value;
            }
        }
        public DragAdornerView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Begins animation storyboard.
        /// </summary>
        public void InsertAnimation()
        {
            if(story==null)
                story = this.Resources["down"] as Storyboard;
            story.Begin();
        }
    }
}
