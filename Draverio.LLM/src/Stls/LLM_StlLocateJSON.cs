/*
 * Records where each STL unit and each ladder operand sits in one JSON file, so that error
 * messages can point at a line and column. SetPosition stores a position and GetPosition reads it
 * back. Operands are keyed by their parent unit and ID rather than by the operand object. Lookups
 * for anything never set return false with -1, -1.
 */
using System.Collections.Generic;
using Draverio.Common.LLM.Stls;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;

namespace Draverio.LLM.Stls
{
    public class LLM_StlLocateJSON : ILLM_StlLocateJSON
    {
        private string filename;

        /// <summary>
        /// Creates a separate, empty locator for another file; nothing recorded in this instance
        /// carries over to it.
        /// </summary>
        public ILLM_StlLocateJSON Create(string jsonFileName)
        {
            return new LLM_StlLocateJSON(jsonFileName);
        }
        private struct LadValSTRUCT
        {
            public ILadUnit Unit;
            public int Id;
        }
        private readonly Dictionary<IStlUnit, ulong> stldict = new Dictionary<IStlUnit, ulong>();
        private readonly Dictionary<LadValSTRUCT, ulong> valdict = new Dictionary<LadValSTRUCT, ulong>();
        public LLM_StlLocateJSON(string _filename)
        {
            this.filename = _filename;
        }
        public string JsonFileName => this.filename;
        public bool SetPosition(IStlUnit unit, int line, int column)
        {
            ulong value = (ulong)line;
            value <<= 32;
            value += (uint)column;
            stldict[unit] = value;
            return true;
        }

        public bool GetPosition(IStlUnit unit, out int line, out int column)
        {
            if (this.stldict.TryGetValue(unit, out ulong value))
            {
                line = (int)(value >> 32);
                column = (int)(value & 0xFFFFFFFF);
                return true;
            }
            line = -1;
            column = -1;
            return false;
        }

        public bool SetPosition(ILadVal ladval, int line, int column)
        {
            // Operands with the same parent and ID share one entry, because the struct key
            // compares its fields. A new operand object for the same slot therefore finds the old
            // position.
            LadValSTRUCT json;
            json.Unit = ladval.Parent;
            json.Id = ladval.ID;
            ulong value = (ulong)line;
            value <<= 32;
            value += (uint)column;
            valdict[json] = value;
            return true;
        }

        public bool GetPosition(ILadVal ladval, out int line, out int column)
        {
            LadValSTRUCT json;
            json.Unit = ladval.Parent;
            json.Id = ladval.ID;
            if (valdict.TryGetValue(json, out ulong value))
            {
                line = (int)(value >> 32);
                column = (int)(value & 0xFFFFFFFF);
                return true;
            }
            line = -1;
            column = -1;
            return false;
        }
    }
}
