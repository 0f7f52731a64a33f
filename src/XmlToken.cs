namespace MetroGraphicsPackage
{
    /// <summary>
    /// One token of the markup: its kind and the span of the input it covers (Start, Length).
    /// </summary>
    internal struct XmlToken
    {
        internal XmlToken(XmlTokenKind kind, int start, int length)
        {
            this.Kind = kind;
            this.Start = start;
            this.Length = length;
        }

        internal XmlTokenKind Kind { get; private set; }

        internal int Start { get; private set; }

        internal int Length { get; private set; }
    }
}
