/*
 * Sets an angle in degrees by dragging around the control's centre or with the mouse wheel.
 * Capturing the mouse on left-button press keeps drag updates coming until the button is released.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MetroGraphicsPackage
{
    public partial class AngleEdit : UserControl
    {
        public AngleEdit()
        {
            InitializeComponent();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            Mouse.Capture(this);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            this.ReleaseMouseCapture();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (Mouse.Captured == this)
            {
                var p = Mouse.GetPosition(this);
                var c = new Point(ActualWidth / 2, ActualHeight / 2);
                // Atan only spans -90 to 90, so points left of centre get 180 added, and negative
                // results get 360 added. Screen Y grows downward: a pointer 10 right and 10 up
                // gives -45, stored as 315, while 10 left and 10 up gives 45 + 180 = 225.
                var ang = Math.Atan((p.Y - c.Y) / (p.X - c.X));
                Angle = Convert.ToInt16((ang * 180) / Math.PI);
                if (p.X - c.X < 0)
                    Angle += 180;
                if (Angle < 0)
                    Angle += 360;
            }
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            // Each wheel event moves the angle by one degree, whatever the size of Delta, wrapping
            // from 0 down to 359 and from 359 up to 0.
            Angle = e.Delta < 0 ? (Angle <= 0 ? 359 : (Angle - 1)) : (Angle >= 359 ? 0 : Angle + 1);
            if (Angle < 0)
                Angle += 359;
            base.OnMouseWheel(e);
        }

        public int? Angle
        {
            get { return (int?)GetValue(AngleProperty); }
            set { SetValue(AngleProperty, value); }
        }

        public static readonly DependencyProperty AngleProperty =
            DependencyProperty.Register("Angle", typeof(int?), typeof(AngleEdit), new UIPropertyMetadata(0));
    }
}
