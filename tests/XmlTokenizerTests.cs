/*
 * Tests the program's internal XML tokenizer by feeding it strings and comparing the kind and text
 * of each token it yields. Tokens calls the nonpublic static Tokenize method by reflection and
 * reads each token's nonpublic Start, Length and Kind properties. It checks that the spans tile
 * the input before each fact compares the arrays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MetroGraphicsPackage;
using Xunit;

namespace MetroGraphicsPackage.Tests
{
    public class XmlTokenizerTests
    {
        /// <summary>
        /// Mono checks a direct call into the program's internals by reading all its assembly
        /// attributes, and aborts on ThemeInfo, whose WPF assembly it lacks; so the tokenizer is
        /// reached by reflection.
        /// </summary>
        private static readonly MethodInfo tokenize = typeof(PngToIcoConverter).Assembly
            .GetType("MetroGraphicsPackage.XmlTokenizer")
            .GetMethod("Tokenize", BindingFlags.Static | BindingFlags.NonPublic);

        /// <summary>
        /// Tokenizes the input, checks the spans follow one another with no gap or overlap, give
        /// back the input and end in an empty EOF, and returns each token as "Kind:text".
        /// </summary>
        private static string[] Tokens(string input)
        {
            List<string> tokens = new List<string>();
            int position = 0;
            // The result is enumerated as a plain IEnumerable because the token type is reachable
            // only by reflection.
            foreach (object token in (IEnumerable)tokenize.Invoke(null, new object[] { input }))
            {
                // The properties are nonpublic, so each one is looked up by name on the token's
                // runtime type.
                Func<string, object> get = name => token.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(token);
                // Each token must start where the previous one ended, so a gap or overlap fails
                // here. For example, after "<" of length 1 the next token must start at 1.
                Assert.Equal(position, (int)get("Start"));
                int length = (int)get("Length");
                // The text is cut from the input by the span, so a zero-length EOF token becomes
                // "EOF:".
                tokens.Add(get("Kind") + ":" + input.Substring(position, length));
                position += length;
            }
            // The spans together must reach the end of the input.
            Assert.Equal(input.Length, position);
            Assert.Equal("EOF:", tokens.Last());
            return tokens.ToArray();
        }

        [Fact]
        public void Tokenize_ElementsWithAttributesSelfClosingAndText()
        {
            // Spaces around '=' come out as ElementWhitespace tokens, and both quote styles give a
            // single AttributeValue that keeps its quotes.
            Assert.Equal(new[]
            {
                "Open:<", "ElementName:Canvas", "ElementWhitespace: ", "AttributeName:x:Key",
                "Equals:=", "AttributeValue:\"a b\"", "ElementWhitespace: ", "AttributeName:Width",
                "ElementWhitespace: ", "Equals:=", "ElementWhitespace: ", "AttributeValue:'48'",
                "Close:>", "TextContent:\r\n  ", "Open:<", "ElementName:Path", "ElementWhitespace: ",
                "SelfClose:/>", "TextContent:\r\n", "OpenClose:</", "ElementName:Canvas", "Close:>", "EOF:",
            }, Tokens("<Canvas x:Key=\"a b\" Width = '48'>\r\n  <Path />\r\n</Canvas>"));
        }

        [Fact]
        public void Tokenize_CommentProcessingInstructionCDataAndEntities()
        {
            // Markup characters inside a comment or CDATA stay in one text token, and "&lt"
            // without a semicolon is still an Entity.
            Assert.Equal(new[]
            {
                "OpenProcessingInstruction:<?", "TextContent:xml version=\"1.0\"", "CloseProcessingInstruction:?>",
                "CommentBegin:<!--", "CommentText: <a> & b ", "CommentEnd:-->",
                "Open:<", "ElementName:a", "Close:>", "CDataBegin:<![CDATA[", "TextContent:<b>&c;",
                "CDataEnd:]]>", "TextContent:x ", "Entity:&amp;", "TextContent: y ", "Entity:&lt",
                "TextContent: ", "OpenClose:</", "ElementName:a", "Close:>", "EOF:",
            }, Tokens("<?xml version=\"1.0\"?><!-- <a> & b --><a><![CDATA[<b>&c;]]>x &amp; y &lt </a>"));
        }

        [Fact]
        public void Tokenize_UnclosedSectionsRunToTheEnd()
        {
            // An unterminated quoted value takes in the trailing '>', so no Close token appears.
            Assert.Equal(new[] { "Open:<", "ElementName:a", "ElementWhitespace: ", "AttributeName:b", "Equals:=", "AttributeValue:\"c>", "EOF:" },
                Tokens("<a b=\"c>"));
            Assert.Equal(new[] { "CommentBegin:<!--", "CommentText: x", "EOF:" }, Tokens("<!-- x"));
        }
    }
}
