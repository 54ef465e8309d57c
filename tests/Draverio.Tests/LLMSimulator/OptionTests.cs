using System;
using System.Linq;
using LLMSimulator;
using Xunit;

namespace Draverio.Tests.LLMSimulator
{
    /// <summary>
    /// The command line of LLMSimulator, read as Main reads it (Program.ParseArgs over the option
    /// types Program.CreateOptionTypes makes). Main then runs the simulation on the headless core,
    /// which sets up App (WPF), so that part is checked by the build.
    /// </summary>
    public class OptionTests
    {
        public OptionTests()
        {
            if (Program.OptionTypes.Count == 0) Program.CreateOptionTypes();
            Program.Options.Clear();
        }

        private static string[] Args(Enum_OptionType e)
        {
            return Program.Options.Single(o => o.Type.E == e).Args.ToArray();
        }

        [Fact]
        public void Options_TakeTheirArguments_TheBareArgumentIsTheProgram_AndAnUnknownOptionIsRefused()
        {
            string fname = Program.ParseArgs(new[] { "-EndTime", "500", "prog.json", "-Bogus", "-snapspan100", "-o", "-out.json", "-Show", "D", "-i", "in.json" });

            Assert.Equal("prog.json", fname);
            Assert.Equal(new[] { "500" }, Args(Enum_OptionType.EndTime));
            // A value joined to the switch fills it, in any case.
            Assert.Equal(new[] { "100" }, Args(Enum_OptionType.SnapSpan));
            // An option still lacking its argument takes the next one, even one starting with "-".
            Assert.Equal(new[] { "-out.json" }, Args(Enum_OptionType.o));
            Assert.Equal(new[] { "D" }, Args(Enum_OptionType.Show));
            Assert.Equal(new[] { "in.json" }, Args(Enum_OptionType.i));
            // -Bogus names no option: no option is made for it, and it is not the program file.
            Assert.Equal(5, Program.Options.Count);
        }

        [Fact]
        public void ShowAll_TakesNoArgument_AndASecondProgramFileIsRefused()
        {
            Assert.Null(Program.ParseArgs(new[] { "-ShowAll" }));
            Assert.Empty(Args(Enum_OptionType.ShowAll));

            var e = Assert.Throws<Exception>(() => Program.ParseArgs(new[] { "a.json", "b.json" }));
            Assert.Contains("b.json", e.Message);
        }
    }
}
