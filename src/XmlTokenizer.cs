using System.Collections.Generic;

namespace MetroGraphicsPackage
{
    /// <summary>
    /// Splits markup into tokens for colouring. It never rejects its input: the tokens' spans follow
    /// one another with no gap or overlap, so together they give back the input exactly, and the
    /// last token is an empty EOF. Text inside a processing instruction or CDATA is TextContent.
    /// </summary>
    internal class XmlTokenizer
    {
        private readonly string input;
        private int position;
        private XmlTokenizerMode mode = XmlTokenizerMode.OutsideElement;

        private XmlTokenizer(string input)
        {
            this.input = input;
        }

        /// <summary>
        /// Returns the tokens of the input, ending with EOF.
        /// </summary>
        internal static List<XmlToken> Tokenize(string input)
        {
            XmlTokenizer tokenizer = new XmlTokenizer(input);
            List<XmlToken> tokens = new List<XmlToken>();
            XmlToken token;
            do
            {
                token = tokenizer.NextToken();
                tokens.Add(token);
            }
            while (token.Kind != XmlTokenKind.EOF);
            return tokens;
        }

        /// <summary>
        /// Reads the next token as the current mode says and moves to the mode that follows it.
        /// Every token but EOF takes at least one character, so reading always ends.
        /// </summary>
        private XmlToken NextToken()
        {
            if (this.position >= this.input.Length)
            {
                return new XmlToken(XmlTokenKind.EOF, this.position, 0);
            }
            char c = this.input[this.position];
            switch (this.mode)
            {
                case XmlTokenizerMode.InsideComment:
                    return this.Enclosed("-->", XmlTokenKind.CommentText, XmlTokenKind.CommentEnd);
                case XmlTokenizerMode.InsideProcessingInstruction:
                    return this.Enclosed("?>", XmlTokenKind.TextContent, XmlTokenKind.CloseProcessingInstruction);
                case XmlTokenizerMode.InsideCData:
                    return this.Enclosed("]]>", XmlTokenKind.TextContent, XmlTokenKind.CDataEnd);
                case XmlTokenizerMode.AfterOpen:
                    if (!char.IsWhiteSpace(c) && "/>=\"'".IndexOf(c) < 0)
                    {
                        this.mode = XmlTokenizerMode.InsideElement;
                        return this.Take(XmlTokenKind.ElementName, this.NameLength());
                    }
                    goto case XmlTokenizerMode.InsideElement;
                case XmlTokenizerMode.AfterAttributeEquals:
                    if (c == '"' || c == '\'')
                    {
                        // The value runs to its closing quote, or to the end if that is missing.
                        int close = this.input.IndexOf(c, this.position + 1);
                        this.mode = XmlTokenizerMode.InsideElement;
                        return this.Take(XmlTokenKind.AttributeValue, (close < 0 ? this.input.Length : close + 1) - this.position);
                    }
                    goto case XmlTokenizerMode.InsideElement;
                case XmlTokenizerMode.AfterAttributeName:
                case XmlTokenizerMode.InsideElement:
                    // Whitespace keeps the mode, so a name or value may follow it.
                    if (char.IsWhiteSpace(c))
                    {
                        return this.Take(XmlTokenKind.ElementWhitespace, this.WhitespaceLength());
                    }
                    if (c == '>' || this.At("/>"))
                    {
                        this.mode = XmlTokenizerMode.OutsideElement;
                        return c == '>' ? this.Take(XmlTokenKind.Close, 1) : this.Take(XmlTokenKind.SelfClose, 2);
                    }
                    if (c == '=')
                    {
                        this.mode = XmlTokenizerMode.AfterAttributeEquals;
                        return this.Take(XmlTokenKind.Equals, 1);
                    }
                    this.mode = XmlTokenizerMode.AfterAttributeName;
                    return this.Take(XmlTokenKind.AttributeName, this.NameLength());
                default:
                    return this.Outside(c);
            }
        }

        /// <summary>
        /// Between elements: a markup opener sets the mode it starts, '&amp;' begins an entity that
        /// runs to its ';' (or stops before whitespace, '&lt;' or '&amp;'), and other text runs to the
        /// next '&lt;' or '&amp;'.
        /// </summary>
        private XmlToken Outside(char c)
        {
            if (this.At("<!--"))
            {
                this.mode = XmlTokenizerMode.InsideComment;
                return this.Take(XmlTokenKind.CommentBegin, 4);
            }
            if (this.At("<![CDATA["))
            {
                this.mode = XmlTokenizerMode.InsideCData;
                return this.Take(XmlTokenKind.CDataBegin, 9);
            }
            if (this.At("<?"))
            {
                this.mode = XmlTokenizerMode.InsideProcessingInstruction;
                return this.Take(XmlTokenKind.OpenProcessingInstruction, 2);
            }
            if (c == '<')
            {
                this.mode = XmlTokenizerMode.AfterOpen;
                return this.At("</") ? this.Take(XmlTokenKind.OpenClose, 2) : this.Take(XmlTokenKind.Open, 1);
            }
            int end = this.position + 1;
            if (c == '&')
            {
                while (end < this.input.Length && ";<&".IndexOf(this.input[end]) < 0 && !char.IsWhiteSpace(this.input[end]))
                {
                    end++;
                }
                return this.Take(XmlTokenKind.Entity, (end < this.input.Length && this.input[end] == ';' ? end + 1 : end) - this.position);
            }
            end = this.input.IndexOfAny(new char[] { '<', '&' }, end);
            return this.Take(XmlTokenKind.TextContent, (end < 0 ? this.input.Length : end) - this.position);
        }

        /// <summary>
        /// Inside a comment, PI or CDATA: the closing marker ends the section; text before it (to the
        /// end if it never comes) is one token of the given kind.
        /// </summary>
        private XmlToken Enclosed(string closing, XmlTokenKind textKind, XmlTokenKind closeKind)
        {
            if (this.At(closing))
            {
                this.mode = XmlTokenizerMode.OutsideElement;
                return this.Take(closeKind, closing.Length);
            }
            int end = this.input.IndexOf(closing, this.position, System.StringComparison.Ordinal);
            return this.Take(textKind, (end < 0 ? this.input.Length : end) - this.position);
        }

        /// <summary>
        /// Length of a name at the position: at least one character, then up to whitespace or one
        /// of / &gt; = &lt; and the quotes.
        /// </summary>
        private int NameLength()
        {
            int end = this.position + 1;
            while (end < this.input.Length && !char.IsWhiteSpace(this.input[end]) && "/>=<\"'".IndexOf(this.input[end]) < 0)
            {
                end++;
            }
            return end - this.position;
        }

        private int WhitespaceLength()
        {
            int end = this.position;
            while (end < this.input.Length && char.IsWhiteSpace(this.input[end]))
            {
                end++;
            }
            return end - this.position;
        }

        private bool At(string marker)
        {
            return string.CompareOrdinal(this.input, this.position, marker, 0, marker.Length) == 0;
        }

        private XmlToken Take(XmlTokenKind kind, int length)
        {
            XmlToken token = new XmlToken(kind, this.position, length);
            this.position += length;
            return token;
        }
    }
}
