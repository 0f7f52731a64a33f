using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Xml.Linq;
using System.Diagnostics;
using System.Security.Cryptography;
namespace MetroGraphicsPackage
{
    /// <summary>
    /// This class will show the Facebook page for MS WPF Application
    /// </summary>
    public partial class FacebookView : UserControl
    {
        /// <summary>
        /// Provides the Popup close event
        /// </summary>
        public event RoutedEventHandler PopupClosed;
        /// <summary>
        /// This will store the path
        /// </summary>
        string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\ExampleVendor\\Metro Studio\\Project Configuration\\ProjectConfig.dat";

        /// <summary>
        /// Constructor for the FacebookView class
        /// </summary>
        public FacebookView()
        {
            this.InitializeComponent();
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Both close buttons share this handler; the host decides how to hide the view.
            if (PopupClosed != null)
                PopupClosed(this, e);
        }
        /// <summary>
        ///This will redirect page to Facebook webpage
        /// </summary>
        /// <param name="sender">This implements the sender.</param>
        /// <param name="e">This implements the e</param>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Process.Start("https://www.facebook.com/ExampleVendor");
            // The checkbox means "don't show again", so its checked state is inverted before
            // storing. IsChecked is cast directly, which throws if the box is ever left
            // indeterminate.
            this.SetFacebookAlert(!(bool)this.show.IsChecked);
            if (PopupClosed != null)
                PopupClosed(this, e);
        }

        /// <summary>
        /// This will set the attribute to project configuration document
        /// </summary>
        /// <param name="showAlert">Provides the Show Alert</param>
        public void SetFacebookAlert(bool showAlert)
        {
            // The folder chain under application data may not exist on first run; saving would
            // fail without it.
            if (!Directory.Exists(System.IO.Path.GetDirectoryName(path)))
            {
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            }
            XDocument document = null;
            XElement xElement = null;
            // A missing file is first written as a bare IconProjects root, so the load below
            // always finds the element to set the attribute on.
            if (!File.Exists(path))
            {
                document = new XDocument();
                xElement = new XElement(XName.Get("IconProjects"));
                document.Add(xElement);
                document.Save(path);
            }
            XDocument config = XDocument.Load(path);
            // Only the first IconProjects element is updated; if the file exists without one, the
            // setting is silently not stored but the file is still rewritten.
            XElement element = config.Descendants(XName.Get("IconProjects")).FirstOrDefault();
            if (element != null)
            {
                // The bool is written as "true" or "false"; any other attributes already on the
                // element are kept.
                element.SetAttributeValue(XName.Get("ShowFacebookAlert"), showAlert);
            }
            config.Save(path);
        }
        /// <summary>
        /// This will trigger the show facebook alert
        /// </summary>
        /// <param name="sender">This implements the sender</param>
        /// <param name="e">This implements the e</param>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Saved on every click so the choice persists even if the user closes via the other
            // buttons without visiting the page.
            this.SetFacebookAlert(!(bool)this.show.IsChecked);
        }

    }
}
