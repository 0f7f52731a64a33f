/*
 * Shows an XML string in a rich text box, re-indented and syntax-coloured. Assigning PathSource
 * rebuilds the display at once.
 */
namespace MetroGraphicsPackage
{
    public partial class SourceCodeView : System.Windows.Controls.UserControl
    {
        public SourceCodeView()
        {
            InitializeComponent();
           
        }

        string pathSource;
        public string PathSource
        {
            get
            { return pathSource; }
            // Each assignment rebuilds the display, even when the value is unchanged.
            set
            {
                this.pathSource = value;
                LoadRTE();
            }
        }

        private void LoadRTE()
        {


            System.Text.StringBuilder result = new System.Text.StringBuilder();
            System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            settings.Indent = true;


            using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(result, settings))
            {
                // XDocument.Parse throws when the text is not well-formed XML, so the existing
                // content stays unchanged.
                System.Xml.Linq.XDocument xd = System.Xml.Linq.XDocument.Parse(PathSource);
                xd.WriteTo(writer);
            }
            // The old blocks are cleared so only the newly coloured text remains.
            rtb.Document.Blocks.Clear();
            rtb.Document.Blocks.Add(SyntaxRichTextBoxXAML.ColorXAML(result.ToString()));

        }
    }
}
