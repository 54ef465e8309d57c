/*
 * One argument belonging to an IGccTask, with settable text and numeric fields. Clone takes a new
 * parent, and Input and Output return an IGccArg, so calls can be chained.
 */
using Draverio.Common.Programs.Values;
using System;

namespace Draverio.Common.Compile
{
    public interface IGccArg : IDisposable
    {
        IGccTask Parent { get; set; }
        string Text { get; set; }
        int FI { get; set; }
        int FO { get; set; }
        int FN { get; set; }
        bool FA { get; set; }

        IGccArg Clone(IGccTask _parent);
        IGccArg Input(int _fi);
        IGccArg Input(int _fi, int _fn);
        IGccArg Output(int _fo);
        IGccArg Output(int _fo, int _fn);
    }
}
