/*
 * Lists the token kinds an XML tokenizer can report: element and attribute parts, comments,
 * entities, processing instructions, CDATA markers, text content and end of input, each fixed to a
 * short value.
 */
namespace MetroGraphicsPackage
{
    internal enum XmlTokenKind : short
    {
        Open = 0,
        Close = 1,
        SelfClose = 2,
        OpenClose = 3,
        ElementName = 4,
        ElementWhitespace = 5,
        AttributeName = 6,
        Equals = 7,
        AttributeValue = 8,
        CommentBegin = 9,
        CommentText = 10,
        CommentEnd = 11,
        Entity = 12,
        OpenProcessingInstruction = 13,
        CloseProcessingInstruction = 14,
        CDataBegin = 15,
        CDataEnd = 16,
        TextContent = 17,
        EOF = 18,
    }
}
