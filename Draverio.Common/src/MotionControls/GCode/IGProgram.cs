/*
 * Parsed G-code program. Load takes source text and Root holds the node tree; the lookups find
 * nodes by text offset, and the list methods gather foldings, related nodes, errors, warnings and
 * infos over a span. IvChange takes the same text, start, count and delta arguments as
 * IGObject.Change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.MotionControls.GCode
{
    public interface IGProgram : INotifyPropertyChanged,IDisposable
    {
        String Name { get; set; }
        String Filename { get; set; }

        IGObject Root { get; set; }

        void Load(String text);
        IGObject GetObject(int textoffset);
        T GetObject<T>(int textoffset) where T:IGObject;
        IList<IGObject> GetFoldings();
        IList<IGObject> GetRelateds(IGObject obj, int start, int count);
        IList<IGObject> GetErrors(int start, int count);
        IList<IGObject> GetWarnings(int start, int count);
        IList<IGObject> GetInfos(int start, int count);
        void IvChange(IList<char> text, int start, int count, int delta);
    }
}
