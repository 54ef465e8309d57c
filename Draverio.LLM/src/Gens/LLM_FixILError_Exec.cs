/*
 * Builds a follow-up prompt listing the IL instructions in an answer that did not resolve, then
 * sends it back to the chat. GetErrorInstructions walks the markdown tree and yields the faulty
 * instructions. Exec writes each one in rule form, followed by the reasons it failed. It then
 * chooses the follow-up action and asks again, with the earlier exchange attached as history.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static Draverio.Common.App;
using Draverio.Common.Collection;
using Draverio.Common.LLM.Gens;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Properties;
using Draverio.LLM.MarkDown;
using Draverio.MarkDown.Core;

namespace Draverio.LLM.Gens
{
    public class LLM_FixILError_Exec : LLM_AnswerTodo_Exec
    {
        public LLM_FixILError_Exec(LLM_AnswerTodo _todo, MMDParagraph _md_root) : base(_todo, _md_root)
        {
        }

        public override void Exec()
        {
            StringBuilder sb = new();
            sb.AppendLine(Resources.LLM_ErrorInIL);
            sb.AppendLine();
            foreach(var inst in GetErrorInstructions(md_root))
            {
                string type_name = inst.TypeName;
                // The arguments go to ToOpenAIAssistantRule as a separate list together with the
                // name, and the loop below prints whatever that list holds after the call.
                List<string> args = inst.Arguments.ToList();
                bool isRisingEdge = inst.IsRisingEdge;
                type_name = LLM_MD_IL.StlFixer.ToOpenAIAssistantRule(type_name, args, isRisingEdge);
                sb.Append(type_name);
                foreach(var arg in args)
                {
                    sb.Append(" ");
                    sb.Append(arg);
                }
                sb.AppendLine();
                // An unknown instruction type gets one "does not exist" line, and its arguments
                // are not checked.
                if (inst.TypeObject == null)
                {
                    sb.AppendFormat(Resources.Format_InstructionNotExist_0Inst, type_name);
                    sb.AppendLine();
                }
                else if (inst.Instruction != null)
                {
                    // Each argument index is compared with the number of parsed values. For
                    // example, 3 arguments against 2 values report index 2 as an overflow and skip
                    // its lookup.
                    for(int i = 0; i < args.Count; i++)
                    {
                        string arg = args[i];
                        if(i >= (inst.Instruction).Count)
                        {
                            sb.AppendFormat(Resources.Format_ArgumentOverflow_0Arg_1Inst, arg, inst);
                            sb.AppendLine();
                            continue;
                        }
                        var value = ((IQList<ILadVal>)inst.Instruction)[i];
                        if(value.Error != null)
                        {
                            // Valid values add nothing; only values carrying an error get a line,
                            // in the form quoted argument, colon, error.
                            sb.AppendFormat("\"{0}\" : {1}", arg, value.Error);
                            sb.AppendLine();
                        }
                    }
                }
            }
            sb.AppendLine();
            sb.AppendLine(Resources.LLM_PleaseFixTheError);

            string question = sb.ToString();
            // The default follow-up asks only for a text answer.
            LLM_WhatCanIDo todo = new LLM_WhatCanIDo(Enum_LLM_WhatCanIDo.AnswerText);


            // When the original request generated or modified IL, both branches switch to
            // modifying the same network, so the fix edits the existing program instead of
            // creating a new one.
            if (this.todo?.QA?.Todo != null)
            {
                if (this.todo.QA.Todo is LLM_GenerateILProgram gencw)
                    todo = new LLM_ModifyILProgram(gencw.Network);
                if (this.todo.QA.Todo is LLM_ModifyILProgram modiw)
                    todo = new LLM_ModifyILProgram(modiw.Network);
            }

            // Without an LLM_ChatsCore chat the built prompt is discarded and nothing is sent.
            if (MC.GetAIChats() is not LLM_ChatsCore chat) return;
            // The erroneous exchange is passed as the only history entry, so the model sees the
            // answer it is asked to fix.
            if (this.todo?.QA != null)
                MC.QA(chat, question, todo, IsDeepThinking, new List<ILLM_ChatsQA> { this.todo.QA });
            else
                MC.QA(chat, question, todo, IsDeepThinking);
        }

        /// <summary>
        /// The field is static, so it is shared by every instance and defaults to deep thinking on.
        /// </summary>
        public static bool IsDeepThinking = true;

        /// <summary>
        /// This is a lazy iterator that recurses only through paragraphs; IL blocks are inspected,
        /// and any other inline kind yields nothing.
        /// </summary>
        public static IEnumerable<LLM_MD_IL_Inst> GetErrorInstructions(MMDInline md_inl)
        {
            if(md_inl is MMDParagraph p)
            {
                foreach (var inl in p.Items)
                    foreach (var et in GetErrorInstructions(inl))
                        yield return et;
            }
            else if(md_inl is LLM_MD_IL il)
            {
                foreach (var inst in il.Insts)
                {
                    bool error = false;
                    if (inst.TypeObject == null)
                        error = true;
                    else if(inst.Instruction != null)
                    {
                        // The first value with an error is enough to mark the instruction; the
                        // remaining values are not checked.
                        for (int i = 0; i < (inst.Instruction).Count; i++)
                        {
                            if (((IQList<ILadVal>)inst.Instruction)[i].Error != null)
                            {
                                error = true;
                                break;
                            }
                        }
                    }

                    if (error) yield return inst;
                }
            }
        }
    }
}
