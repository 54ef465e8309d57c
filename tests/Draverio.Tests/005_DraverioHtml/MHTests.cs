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
            Assert.Null(MHDocument.LoadFromUrl("no address at all").Result);
            Assert.Null(MHDocument.LoadFromUrl(new Uri(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).AbsoluteUri).Result);
        }
    }

    public class MHRegexTests
    {
        private static MHElement Body()
        {
            return MHDocument.Parse(MHDocumentTests.Page).Elements.Single().Elements.Single();
        }

        private static string[] Hrefs(object found)
        {
            IEnumerable<MHElement> eles = found as IEnumerable<MHElement> ?? new[] { (MHElement)found };
            return eles.Select(e => e.GetAttribute("href").Value).ToArray();
        }

        [Fact]
        public void PathSelectsChildrenStepByStep()
        {
            object found = MHRegex.Parse("($name = body).($name = div).($name = a)").Find(MHDocument.Parse(MHDocumentTests.Page));
            Assert.Equal(new[] { "/a", "/b", "/c" }, Hrefs(found));
        }

        [Fact]
        public void PathEndingInAnAttributeNameGivesTheAttributes()
        {
            object found = MHRegex.Parse("(class = main).($name = a).(href)").Find(MHDocument.Parse(MHDocumentTests.Page).Elements.Single());
            Assert.Equal("/c", ((MHAttribute)found).Value);
        }

        [Fact]
        public void AndOrXorCombineTests()
        {
            MHElement menu = Body().Elements.First();
            Assert.Equal(new[] { "/b" }, Hrefs(MHRegex.Parse("$name = a and href = \"/b\"").Find(menu)));
            Assert.Equal(new[] { "/a", "/b" }, Hrefs(MHRegex.Parse("href = \"/a\" or rank = 5").Find(menu)));
            Assert.Equal(new[] { "/a", "/b" }, Hrefs(MHRegex.Parse("(href = \"/a\") or (rank = 5)").Find(menu)));
            Assert.Equal(new[] { "/a", "/b" }, Hrefs(MHRegex.Parse("$name = a and (rank = 1 or (href = \"/b\"))").Find(menu)));
            Assert.Equal(new[] { "/b" }, Hrefs(MHRegex.Parse("$name = a xor rank < 3").Find(menu)));
            // "and" binds tighter than "or"
            Assert.Equal(new[] { "/a", "/b" }, Hrefs(MHRegex.Parse("rank = 1 or $name = a and rank = 5").Find(menu)));
        }

        [Fact]
        public void NotInvertsATest()
        {
            MHElement menu = Body().Elements.First();
            Assert.Equal("br", ((MHElement)MHRegex.Parse("not $name = a").Find(menu)).LocalName);
        }

        [Fact]
        public void AttributeComparisons()
        {
            MHElement menu = Body().Elements.First();
            Assert.Equal(new[] { "/b" }, Hrefs(MHRegex.Parse("rank >= 2").Find(menu)));
            Assert.Equal(new[] { "/a" }, Hrefs(MHRegex.Parse("rank <= 1").Find(menu)));
            // "<>" skips elements without the attribute; ordering is numeric only
            Assert.Equal(new[] { "/b" }, Hrefs(MHRegex.Parse("rank <> 1").Find(menu)));
            Assert.Null(MHRegex.Parse("href > 0").Find(menu));
            // '@' makes the value a regular expression
            Assert.Equal(new[] { "/a", "/b" }, Hrefs(MHRegex.Parse("$value = @\"^(First|Second)\"").Find(menu)));
        }

        [Theory]
        [InlineData("")]
        [InlineData("(a = 1")]
        [InlineData("a = 1)")]
        [InlineData("a = b = c")]
        [InlineData("a ~ b")]
        [InlineData("a = 1 and")]
        public void MalformedSelectorRaisesMHRegexException(string text)
        {
            Assert.Throws<MHRegexException>(() => MHRegex.Parse(text));
        }
    }
}
