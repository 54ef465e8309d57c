using System.Xml.Linq;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadExs.STBs;
using Xunit;

namespace Draverio.Tests.Core
{
    [Collection("CodeTree")]
    public class STBTests
    {
        /// <summary>
        /// An ST block of a ladder unit keeps its text through the unit's XML and its copy; a new
        /// text marks it uncompiled and tells the editor how much changed.
        /// </summary>
        [Fact]
        public void An_ST_block_keeps_its_text_through_XML_and_copy()
        {
            var stb = new STB(null) { Code = "A := B + 1;" };
            var xe = new XElement("Ex");
            stb.Save(xe);

            var loaded = new STB(null) { IsCompiledValid = true };
            STBChangedEventArgs changed = null;
            loaded.CodeChanged += (sender, e) => changed = e;
            loaded.Load(xe);

            Assert.Equal("A := B + 1;", loaded.Code);
            Assert.False(loaded.IsCompiledValid);
            Assert.Equal(0, changed.Count);
            Assert.Equal(11, changed.Changed);
            Assert.Equal("A := B + 1;", ((STB)loaded.Clone(null)).Code);
        }
    }
}
