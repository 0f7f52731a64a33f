using System.Windows.Documents;

namespace MetroGraphicsPackage
{
    public static class SyntaxRichTextBoxXAML
    {
        public static Paragraph ColorXAML(string text)
        {
            return new Paragraph(new Run(text));
        }
    }
}
