/*
 * Relinks symbols in an S file, returns a bool, and lists each failed function together with the
 * source names that define it.
 */
using System.Collections.Generic;

namespace Draverio.Common.Compile
{
    public interface ISCodeBuilder
    {
        bool RelinkSymbols(string sfile);
        IEnumerable<ISysFuncRelinkFailed> RelinkFaileds { get; }
    }

    public interface ISysFuncRelinkFailed
    {
        string FunctionName { get; }
        IEnumerable<string> DefineSourceNames { get; }
    }
}
