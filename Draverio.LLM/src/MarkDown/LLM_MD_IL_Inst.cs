/*
 * Holds one parsed IL line: its raw text, fixed type name and rising-edge flag, split arguments
 * and comment, plus the resolved type and the built unit, either of which may be null.
 */
using Draverio.Common.Programs.STLs;
using Draverio.MarkDown.Core;
using Draverio.MarkDown.View.Booster;
using System.Collections.Generic;

namespace Draverio.LLM.MarkDown
{
    public class LLM_MD_IL_Inst
    {
        public string RawText;

        public string TypeName;

        public bool IsRisingEdge;

        public IStlUnitType TypeObject;

        public IStlUnit Instruction;

        public readonly List<string> Arguments = new List<string>();

        public string Comment;

        public string Preline;

        public override string ToString()
        {
            return this.TypeName;
        }
    }
}
