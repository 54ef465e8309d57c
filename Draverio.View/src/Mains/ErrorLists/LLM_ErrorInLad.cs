/*
 * Collects ladder errors and turns them into an AI chat request to fix them. SetErrors groups
 * error items by ladder. The two FixError overloads either scan networks directly for faulty
 * values or read the grouped errors for given ladders. They then fill a fix task, build assistant
 * context from the chat core, and render each faulty unit as an IL line plus its error messages
 * through AppendIL. Finally they start an asynchronous query, show the chat tab and count the
 * request in Progress. IsDeepThinking and Progress are passed through to the query.
 */
using System.Collections.Generic;
using Draverio.Common;
using Draverio.Common.Mains.ErrorLists;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.LLM.Gens;
using System.Text;
using Draverio.Common.LLM.Gens;

namespace Draverio.View.Mains.ErrorLists
{
    public class LLM_ErrorInLad
    {
        /// <summary>
        /// Keyed by ladder; error items without a ladder are never stored.
        /// </summary>
        private readonly Dictionary<ILad, List<IErrorItem>> errors = new Dictionary<ILad, List<IErrorItem>>();
        public IDictionary<ILad, List<IErrorItem>> Errors
        {
            get { return errors; }
        }

        private bool isdeepthinking;
        public bool IsDeepThinking
        {
            get { return isdeepthinking; }
            set { isdeepthinking = value; }
        }

        private LLM_ErrorFixProgress progress;
        public LLM_ErrorFixProgress Progress
        {
            get { return progress; }
            set { progress = value; }
        }

        public void Clear()
        {
            errors.Clear();
        }

        /// <summary>
        /// Replaces any earlier contents; within each ladder, items keep the order of the input.
        /// </summary>
        public void SetErrors(IEnumerable<IErrorItem> error_enums)
        {
            errors.Clear();
            foreach (var v in error_enums)
            {
                if(v.Lad != null)
                {
                    List<IErrorItem> log;
                    if(!errors.TryGetValue(v.Lad, out log))
                    {
                        errors[v.Lad] = log = new List<IErrorItem>();
                    }
                    log.Add(v);
                }
            }
        }

        /// <summary>
        /// Works from the networks alone and ignores the grouped errors. A unit with several faulty
        /// values is listed once, but each of those values is added to vs.
        /// </summary>
        public bool FixError(IList<ILadNet> nets)
        {
            // 如果存在错误的功能块，那么逐个纠正。
            var bks = new List<ILadUnit>();
            var vs = new List<ILadVal>();
            foreach (var v in nets)
            {
                foreach (var bk in v.GetAll())
                {
                    bool haserror = false;
                    for (int i = 0; i < bk.Count; i++)
                    {
                        var val = bk[i];
                        if (val != null && val.Error != null)
                        {
                            vs.Add(val);
                            haserror = true;
                        }
                    }
                    if (haserror)
                    {
                        bks.Add(bk);
                    }
                }
            }
            // With no faulty value, nothing is sent and the caller gets false.
            if (vs.Count == 0) return false;

            var fix = new LLM_FixErrorInNetworks();
            fix.Networks.AddRange(nets);
            fix.ErrorValues.AddRange(vs);
            // ErrorUnits starts empty and is filled by AppendIL only for units whose IL could be
            // produced.
            fix.ErrorUnits.Clear();

            // Returns false before anything is sent if the chat object is not an LLM_ChatsCore.
            var chats = Draverio.Common.App.MC.GetAIChats() as LLM_ChatsCore;
            if (chats == null) return false;
            var qa = chats.CreateAssistantQA_OnlyNetworks(nets, fix);
            ILLM_ChatsQA[] qas = null;
            if (qa != null) qas = qa.ToArray();

            var str = new StringBuilder();
            str.AppendLine(Draverio.Common.Properties.Resources.LLM_ErrorInIL);
            str.AppendLine();
            foreach (var v in bks)
            {
                var inst = v.StlUnit;
                if (inst != null)
                {
                    this.AppendIL(str, inst, chats, fix);
                }
            }
            var txt = str.ToString();

            Draverio.Common.App.MC.QAAsync(chats, txt, fix, this.IsDeepThinking, qas, progress);
            Draverio.Common.App.MW.MainTab.Item_Show(chats);
            // QA_Total grows by one for each request started; a null Progress is allowed.
            if (progress != null) progress.QA_Total++;
            return true;
        }

        /// <summary>
        /// Relies on SetErrors having run; a ladder with no stored errors contributes nothing. The
        /// set is rebuilt for each ladder, so a unit is taken once per ladder, and only the LadVal
        /// of its first error item is kept. For example, two errors on one unit with values A and B
        /// add the unit once and only A.
        /// </summary>
        public bool FixError(IList<ILad> lads)
        {
            // 如果存在错误的功能块，那么逐个纠正。
            var bks = new List<ILadUnit>();
            var vs = new List<ILadVal>();
            foreach (var v in lads)
            {
                List<IErrorItem> log;
                HashSet<ILadUnit> set = new HashSet<ILadUnit>();
                if (errors.TryGetValue(v, out log) && log != null)
                {
                    foreach(var e in log)
                    {
                        if(e.LadUnit != null)
                        {
                            if (!set.Contains(e.LadUnit))
                            {
                                set.Add(e.LadUnit);
                                bks.Add(e.LadUnit); // 有异常的梯形图
                                if(e.LadVal != null)
                                {
                                    vs.Add(e.LadVal);
                                }
                            }
                        }
                    }
                }
            }
            // vs only gains entries when bks does, so in effect this returns false when no faulty
            // unit was found.
            if (bks.Count == 0 && vs.Count == 0) return false;

            var fix = new LLM_FixErrorInLadders();
            fix.Ladders.AddRange(lads);
            fix.ErrorValues.AddRange(vs);
            fix.ErrorUnits.Clear();

            var chats = Draverio.Common.App.MC.GetAIChats() as LLM_ChatsCore;
            if (chats == null) return false;
            var qa = chats.CreateAssistantQA_OnlyLadders(lads, fix);
            ILLM_ChatsQA[] qas = null;
            if (qa != null) qas = qa.ToArray();

            var str = new StringBuilder();
            str.AppendLine(Draverio.Common.Properties.Resources.LLM_ErrorInIL);
            str.AppendLine();
            foreach (var v in bks)
            {
                var inst = v.StlUnit;
                if (inst != null)
                {
                    this.AppendIL(str, inst, chats, fix);
                }
            }
            var txt = str.ToString();

            Draverio.Common.App.MC.QAAsync(chats, txt, fix, this.IsDeepThinking, qas, progress);
            Draverio.Common.App.MW.MainTab.Item_Show(chats);
            if (progress != null) progress.QA_Total++;
            return true;
        }

        /// <summary>
        /// Writes one unit as "name arg1 arg2", with an optional (* comment *) tail, followed by
        /// its error lines. For example, IL name LD with argument X0 gives "LD X0". Units without
        /// IL or without a ladder unit are skipped silently and not added to ErrorUnits.
        /// </summary>
        protected void AppendIL(StringBuilder sb, IStlUnit stlunit, LLM_ChatsCore chats, LLM_FixErrorInProgram todo)
        {
            LLM_ChatsCore.ILInstruction il;
            if (!chats.TryGetIL(stlunit, out il)) return;
            var lad = stlunit.LadUnit;
            if (lad == null) return;

            todo.ErrorUnits.Add(lad);
            sb.Append(il.IL_Name);
            foreach (var v in il.IL_Args)
            {
                sb.Append(" ");
                sb.Append(v);
            }
            if (!string.IsNullOrWhiteSpace(stlunit.AI_CommentTail))
            {
                sb.Append("(* ");
                sb.Append(stlunit.AI_CommentTail);
                sb.Append("*) ");
            }
            sb.AppendLine();

            // For an undefined instruction with more than one element, only the "instruction does
            // not exist" line, built from the first element's text, is written. With one element
            // or none, nothing more is added.
            if (lad.Type.E == Enum_ILadUnitType.UNDEFINE)
            {
                if(lad.Count > 1)
                {
                    sb.AppendFormat(Draverio.Common.Properties.Resources.Format_InstructionNotExist_0Inst, lad[0].Text);
                    sb.AppendLine();
                    return;
                }
            }
            else
            {
                if (lad.Error != null)
                {
                    sb.AppendLine(lad.Error.ToString());
                }
                for (int i = 0; i < lad.Count; i++)
                {
                    var val = lad[i];
                    if (val != null && val.Error != null)
                    {
                        var ss = val.Text;
                        // The IL argument at the same index is preferred over the value's own
                        // text, giving lines like "X0" : error.
                        if (i < il.IL_Args.Count)
                        {
                            ss = il.IL_Args[i];
                        }
                        sb.AppendFormat("\"{0}\" : {1}", ss, val.Error);
                        sb.AppendLine();
                    }
                }
            }
        }
    }
}
