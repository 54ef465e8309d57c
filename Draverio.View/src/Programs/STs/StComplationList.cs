/*
 * Builds completion candidates for the typed text from two sources: the value system's label
 * matches and the unit types whose names start with that text. Both sources appear as one indexed
 * list, with labels first. Dispose releases both sources.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.View.Programs.STs
{
    public class StComplationList
        : IDisposable
        , IQList<object>
    {
        private string inputtext;
        private IValSystem vs;
        private IValSystem_LabelMatchList labels;
        private List<ILadUnitType> unittypelist;

        public StComplationList(IValSystem _vs, string _inputtext)
        {
            this.vs = _vs;
            this.inputtext = _inputtext;
            this.labels = this.vs.GetLabelMatchList();
            // A unit type qualifies only if it is in use, can be used in ST, and its name starts
            // with the input, ignoring case under the current culture.
            this.unittypelist = Core.Programs.Ladders.LadUnitType.List.Where(
                ut => ut.IsUsed &&
                ut.Name.StartsWith(this.inputtext, StringComparison.CurrentCultureIgnoreCase) &&
                ut.CanUseInST())
                .Cast<ILadUnitType>().ToList();
            this.labels.InputText = this.inputtext;
        }

        public void Dispose()
        {
            this.labels?.Dispose();
            this.unittypelist?.Clear();

            vs = null;
            labels = null;
            // With both references null, Count reports 0.
            unittypelist = null;
        }

        public int Count
        {
            get
            {
                int n = 0;
                if (this.labels != null) n += this.labels.Count;
                if (this.unittypelist != null) n += this.unittypelist.Count;
                return n;
            }
        }
        public object this[int id]
        {
            get
            {
                // Example: with 3 labels and 2 unit types, Count is 5. Id 4 is past the labels, so
                // it becomes 4 - 3 = 1 and returns unittypelist[1], while id 5 returns null.
                if (id < 0) return null;
                
                if (this.labels != null && id < this.labels.Count)
                    return this.labels[id];
                id -= this.labels.Count;
                
                if (this.unittypelist != null && id < this.unittypelist.Count)
                    return this.unittypelist[id];

                return null;
            }
        }
    }
}
