using System.Windows.Documents;
using System.Windows.Media;

namespace MetroGraphicsPackage
{
    public static class SyntaxRichTextBoxXAML
    {
        /// <summary>
        /// Returns the markup as one paragraph of runs coloured by token: element names brown,
        /// attribute names red, values blue, comments green; punctuation and text keep the box's
        /// colour. Lines are parted by LineBreaks, as a newline inside a Run does not reliably break
        /// a line; indentation stays in the runs.
        /// </summary>
        public static Paragraph ColorXAML(string text)
        {
            Paragraph paragraph = new Paragraph();
            foreach (XmlToken token in XmlTokenizer.Tokenize(text))
            {
                Brush brush = null;
                switch (token.Kind)
                {
                    case XmlTokenKind.ElementName:
                        brush = Brushes.Brown;
                        break;
                    case XmlTokenKind.AttributeName:
                        brush = Brushes.Red;
                        break;
                    case XmlTokenKind.AttributeValue:
                        brush = Brushes.Blue;
                        break;
                    case XmlTokenKind.CommentBegin:
                    case XmlTokenKind.CommentText:
                    case XmlTokenKind.CommentEnd:
                        brush = Brushes.Green;
                        break;
                }
                string[] lines = text.Substring(token.Start, token.Length).Replace("\r\n", "\n").Split('\n');
                for (int i = 0; i < lines.Length; i++)
                {
                    if (i > 0)
                    {
                        paragraph.Inlines.Add(new LineBreak());
                    }
                    if (lines[i].Length > 0)
                    {
                        Run run = new Run(lines[i]);
                        if (brush != null)
                        {
                            run.Foreground = brush;
                        }
                        paragraph.Inlines.Add(run);
                    }
                }
            }
            return paragraph;
        }
    }
}
