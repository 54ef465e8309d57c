/*
 * Streams the lines of a code box in an answer into the active function-block editor as they
 * arrive. C_Index is the cursor. Each Exec writes the lines from the cursor to the current end,
 * each followed by "\n", so repeated calls add only new lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using static Draverio.Common.App;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.LLM.MarkDown;
using Draverio.MarkDown.Core;

namespace Draverio.LLM.Gens
{
    public class LLM_GenCProgram_RealTime_Exec : LLM_AnswerTodo_Exec
    {
        private IList<IFuncBlock> multigens;
        public IList<IFuncBlock> MultiGens { get => multigens; set => multigens = value; }

        private LLM_MD_C c_zone;
        public LLM_MD_C C_Zone { get => c_zone; set => c_zone = value; }

        private int c_index;
        public int C_Index { get => c_index; set => c_index = value; }

        private IFuncBlock c_target;
        public IFuncBlock C_Target { get => c_target; set => c_target = value; }

        public LLM_GenCProgram_RealTime_Exec(LLM_AnswerTodo _todo, MMDParagraph _md_root) : base(_todo, _md_root)
        {
        }

        private bool isenabled = true;
        public bool IsEnabled { get => isenabled; set => isenabled = value; }

        public override void Exec()
        {
            if (!IsEnabled) return;
            if (Todo == null) return;
            if (C_Zone == null) return;
            if (C_Index < 0) return;
            // A cursor at the end means no new line has arrived since the last call.
            if (C_Index >= C_Zone.CodeBox.Lines.Count) return;
            IFuncBlockView fbkview = FV.ActivedItem;
            if (fbkview == null) return;

            ((DispatcherObject)fbkview).Dispatcher.Invoke(() =>
            {
                // The line count is read again on each pass, so lines appended while this loop
                // runs are written too.
                while(C_Index < C_Zone.CodeBox.Lines.Count)
                {
                    fbkview.DisplayAIGenerated( C_Zone.CodeBox.Lines[C_Index] + "\n");
                    C_Index++;
                }
            });
        }
    }
}
