/*
 * Writes the C code from an answer into the function block named by the original request.
 * DetermineFunction resolves the target function from a generate or modify action, looking it up
 * again by name in its parent block. DetermineFunctionBlocks lists the blocks of a fix-errors
 * action. Exec pulls pending edits back from the open editors and locates the function. It then
 * replaces the function's whole text range with the lines of every code box in the answer, and
 * reloads the editors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using static Draverio.Common.App;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.MarkDown.Core;

namespace Draverio.LLM.Gens
{
    public class LLM_GenCProgram_Exec : LLM_AnswerTodo_Exec
    {
        public LLM_GenCProgram_Exec(LLM_AnswerTodo _todo, MMDParagraph _md_root) : base(_todo, _md_root)
        {
        }

        public static IFunc DetermineFunction(LLM_AnswerTodo todo)
        {
            LLM_ChatsQA qa = todo.QA; 
            if (qa == null) return null;
            return DetermineFunction(qa);
        }

        public static IFunc DetermineFunction(LLM_ChatsQA qa)
        {
            LLM_WhatCanIDo whatcan = qa.Todo;
            if (whatcan == null) return null;
            var gen = whatcan as LLM_GenerateCProgram;
            var modi = whatcan as LLM_ModifyCProgram;
            IFunc startfunc = null;
            if (gen != null) startfunc = gen.Func;
            else if (modi != null) startfunc = modi.Func;
            else return null;
            if (startfunc == null)
                return null;
            IFuncBlock fbkblk = startfunc.Parent;
            if (fbkblk == null) return null;
            // A block with no parent returns null.
            if (fbkblk.Parent == null)
                return null;
            // The lookup by name returns the function object the block currently holds, or null
            // when no name matches.
            startfunc = fbkblk.FirstOrDefault(_func => _func.Name == startfunc.Name);
            return startfunc;
        }

        public static IList<IFuncBlock> DetermineFunctionBlocks(LLM_AnswerTodo todo)
        {
            LLM_ChatsQA qa = todo.QA;
            if(qa == null) return null;
            return DetermineFunctionBlocks(qa);
        }

        public static IList<IFuncBlock> DetermineFunctionBlocks(LLM_ChatsQA qa)
        {
            LLM_WhatCanIDo whatcan = qa.Todo;
            if (whatcan == null) return null;
            var fix = whatcan as LLM_FixErrorInCPrograms;
            if (fix == null) return null;
            // No recorded errors yields null rather than an empty list.
            if (fix.Errors.Count == 0)
                return null;
            return fix.Errors.Keys.ToList();
        }

        public IFunc StartFunc { get; private set; }

        public override void Exec()
        {
            if (Todo == null) return;
            if (MD_Root == null) return;
            // The target is resolved once and cached in StartFunc for later calls.
            if (StartFunc == null)
                StartFunc = DetermineFunction(Todo);
            if (StartFunc == null)
                return;

            IFunc func = StartFunc;
            IFuncBlock fbk = func.Parent;
            // Views write their code back first, and then the function is found by name again.
            // That way the range below is measured in the block's current code.
            FV.ForEach(_fv => _fv.CodeBack());
            func = fbk.FirstOrDefault(_func => _func.Name == func.Name);
            if (func == null) return;

            List<MMDCodeBox> boxs = new();
            GatherCodeBoxs(boxs, md_root);
            if (boxs.Count == 0) return;
            // GetWholeRange gives the start x and length w. For example, with 100 characters, x of
            // 20 and w of 30, the code keeps 0 to 20, inserts the new lines, then keeps everything
            // from 50 on.
            if (!func.GetWholeRange(out int x, out int w)) return;
            StringBuilder sb = new();
            sb.Append(fbk.Code.SafeSub(0, x));
            // All code boxes are joined in document order, each line followed by a newline.
            foreach(var box in boxs)
            {
                foreach(var line in box.Lines)
                {
                    sb.AppendLine(line);
                }
            }
            sb.Append(fbk.Code.SafeSub(x + w));
            fbk.Code = sb.ToString();
            // Reload so the editors show the rewritten block.
            FV.ForEach(_fv => _fv.CodeReload());
        }

        /// <summary>
        /// Depth-first through paragraphs. A code box is taken whole and not searched inside, and
        /// other inline kinds are ignored.
        /// </summary>
        protected void GatherCodeBoxs(List<MMDCodeBox> boxs, MMDInline md_inl)
        {
            if(md_inl is MMDCodeBox mbox)
            {
                boxs.Add(mbox);
                return;
            }
            if (md_inl is MMDParagraph mpar)
            {
                foreach (var inl in mpar.Items)
                    GatherCodeBoxs(boxs, inl);
                return;
            }
        }
    }
}
