using System.Collections.Generic;

namespace LLMSimulator
{
    /// <summary>
    /// The options of the command line, each written "-" and its name (Program.CreateOptionTypes
    /// describes them; the order is the usage listing's and the match order).
    /// </summary>
    public enum Enum_OptionType
    {
        /// <summary>the input file (*.json) that sets the X inputs</summary>
        i,
        /// <summary>the report file (*.json) of the variables' values</summary>
        o,
        /// <summary>when the simulation ends (ms)</summary>
        EndTime,
        /// <summary>the time between two snapshots (ms)</summary>
        SnapSpan,
        /// <summary>how many snapshots at most</summary>
        SnapTotal,
        /// <summary>one kind of variable (D, M, T, C ...) to report</summary>
        Show,
        /// <summary>report every variable of the program</summary>
        ShowAll,
    }

    /// <summary>
    /// One kind of option: its name, description and how many arguments follow it.
    /// </summary>
    public class OptionType
    {
        public Enum_OptionType E;
        public string Desc;
        public int ArgsCount;
        public List<string> ArgsDesc = new List<string>();
    }

    /// <summary>
    /// An option given on the command line, with the arguments it took.
    /// </summary>
    public class Option
    {
        public OptionType Type;
        public List<string> Args = new List<string>();
    }
}
