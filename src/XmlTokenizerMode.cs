/*
 * Names the tokenizer's states: inside comments, processing instructions, CDATA or elements,
 * outside elements, or after attribute parts.
 */
namespace MetroGraphicsPackage
{
    internal enum XmlTokenizerMode
    {
        InsideComment,
        InsideProcessingInstruction,
        AfterOpen,
        AfterAttributeName,
        AfterAttributeEquals,
        InsideElement,
        OutsideElement,
        InsideCData,
    }
}
