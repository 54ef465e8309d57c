/*
 * Checks MHDocument's HTML parsing and loading. Parse returns a document whose Elements tree gives
 * each MHElement a dotted Name path from the root, a LocalName, decoded text in Value and
 * attributes through GetAttribute. Parsing also recovers from unclosed or stray tags. LoadFromUrl
 * is awaited through Result and yields null when the address can't be read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Draverio.Html;
using Xunit;

namespace Draverio.Tests.Html
{
    public class MHDocumentTests
    {
        /// <summary>
        /// Mixes single and double quotes, an entity, a self-closing br and a nested inline b, so
        /// one page exercises each attribute and text form.
        /// </summary>
        internal const string Page =
            "<!DOCTYPE html><html><body>" +
            "<div class=\"menu\"><a href='/a' rank=\"1\">First</a><a href='/b' rank=\"5\">Second &amp; more</a><br/></div>" +
            "<div class=\"main\"><p>Text <b>bold</b></p><a href=\"/c\" rank='9'>Third</a></div>" +
            "</body></html>";

        [Fact]
        public void ParseBuildsTheElementTreeWithAttributesAndText()
        {
            MHDocument doc = MHDocument.Parse(Page);
            MHElement html = doc.Elements.Single();
            MHElement body = html.Elements.Single();
            MHElement[] divs = body.Elements.ToArray();
            // Name joins the path from the root with dots, here html.body.div, while LocalName is
            // just the tag. Attribute names follow the same path with the attribute's name
            // appended.
            Assert.Equal("html.body.div", divs[0].Name);
            Assert.Equal(new[] { "a", "a", "br" }, divs[0].Elements.Select(e => e.LocalName));
            MHElement second = divs[0].Elements.ElementAt(1);
            Assert.Equal("Second & more", second.Value);
            Assert.Equal("/b", second.GetAttribute("href").Value);
            Assert.Equal("html.body.div.a.rank", second.GetAttribute("rank").Name);
            Assert.Same(divs[1], divs[1].Elements.Last().Parent);
        }

        [Fact]
        public void UnclosedTagDoesNotSwallowWhatFollows()
        {
            // The second p closes the first instead of nesting inside it, and both stay children
            // of the div.
            MHElement div = MHDocument.Parse("<div><p>one<p>two</div>").Elements.Single();
            Assert.Equal(new[] { "p", "p" }, div.Elements.Select(e => e.LocalName));
            Assert.All(div.Elements, e => Assert.Same(div, e.Parent));
        }

        [Fact]
        public void QuotedAngleBracketAndEntitiesInAttributes()
        {
            MHElement a = MHDocument.Parse("<a title=\"x > y\" alt='it&#39;s'>t</a>").Elements.Single();
            Assert.Equal("x > y", a.GetAttribute("title").Value);
            Assert.Equal("it's", a.GetAttribute("alt").Value);
            Assert.Equal("t", a.Value);
        }

        [Fact]
        public void StrayCloseUnclosedRootAndQuoteInCommentKeepEveryTopElement()
        {
            // The stray close tag is ignored, the apostrophe inside the comment doesn't start a
            // quoted run, and the unclosed html keeps its body child.
            MHDocument doc = MHDocument.Parse("<br/><!-- it's --><a>x</a></b><html><body>");
            Assert.Equal(new[] { "br", "a", "html" }, doc.Elements.Select(e => e.LocalName));
            Assert.Equal("body", doc.Elements.Last().Elements.Single().LocalName);
        }

        [Fact]
        public void LoadFromUrlReadsAndParsesTheAddressedPage()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".html");
            File.WriteAllText(path, Page);
            try
            {
                MHDocument doc = MHDocument.LoadFromUrl(new Uri(path).AbsoluteUri).Result;
                Assert.Equal("html", doc.Elements.Single().LocalName);
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void LoadFromUrlGivesNullWhenTheAddressFails()
        {
            // A string that isn't an address and a file URI to a missing file both give null
            // rather than an exception.
            Assert.Null(MHDocument.LoadFromUrl("no address at all").Result);
            Assert.Null(MHDocument.LoadFromUrl(new Uri(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).AbsoluteUri).Result);
        }
    }
}
