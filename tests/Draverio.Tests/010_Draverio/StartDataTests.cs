using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace Draverio.Tests.AlmeRo
{
    public class StartDataTests
    {
        // App's start reads every Xmls/<name>.xml, copied from Xmls/Default/ when the user folder lacks it:
        // each name its loaders ask for ships with the program (039 puts Xmls/ beside every program) and parses.
        [Fact]
        public void EveryXmlTheStartReadsShipsInDefaultAndParses()
        {
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Draverio.slnx"))) root = Path.GetDirectoryName(root);
            string app = File.ReadAllText(Path.Combine(root, "010_Draverio/src/AlmeRo/App.xaml.cs"));
            string[] names = Regex.Matches(app, @"/Xmls/(?:Default/)?([\w/]+\.xml)").Select(m => m.Groups[1].Value).Distinct().ToArray();
            Assert.Contains("Start.xml", names);
            Assert.Contains("Core.xml", names);
            foreach (string name in names)
            {
                string path = Path.Combine(AppContext.BaseDirectory, "Xmls/Default", name);
                Assert.True(File.Exists(path), name);
                Assert.NotNull(XDocument.Load(path).Root);
            }
        }
    }
}
