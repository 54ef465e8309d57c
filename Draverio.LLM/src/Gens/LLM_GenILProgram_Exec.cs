/*
 * Turns the IL instructions in a model's markdown answer into STL units of the network that a
 * generate or modify request targets. Exec finds and caches that network through DetermineNetwork.
 * It then collects every IL block from the answer tree and queues a program sync task on
 * App.MC.Pss. The unit edits happen later, when the task calls StartAction.Invoke. Invoke empties
 * the network and rebuilds it through CreateSTLUnit, one unit per instruction in document order.
 */
using Draverio.Common;
using Draverio.Common.Programs.STLs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STLs;
using Draverio.Core.Programs.Syncs;
using Draverio.LLM.MarkDown;
using Draverio.MarkDown.Core;
using System;
using System.Collections.Generic;

namespace Draverio.LLM.Gens
{
    public class LLM_GenILProgram_Exec : LLM_AnswerTodo_Exec
    {
        public static Draverio.Common.Programs.STLs.IStlNet DetermineNetwork(LLM_AnswerTodo todo)
        {
            var qa = todo.QA;
            if (qa == null) { return null; }
            return DetermineNetwork(qa);
        }

        public static Draverio.Common.Programs.STLs.IStlNet DetermineNetwork(LLM_ChatsQA qa)
        {
            var todo = qa.Todo;
            if (todo == null) { return null; }
            var gen = todo as LLM_GenerateILProgram;
            var mod = todo as LLM_ModifyILProgram;
            Draverio.Core.Programs.STLs.StlNet stl_net = null;
            if (gen != null)
            {
                stl_net = gen.Network?.StlNet as Draverio.Core.Programs.STLs.StlNet;
            }
            else if (mod != null)
            {
                stl_net = mod.Network?.StlNet as Draverio.Core.Programs.STLs.StlNet;
            }
            else
            {
                return null;
            }
            if (stl_net == null) { return null; }
            // Exec relies on these checks, because it dereferences stl_net.Parent.Lad and
            // lad.Parent without testing them again.
            var lad = stl_net.Parent?.Lad;
            if (lad == null) { return null; }
            if (lad.Parent == null) { return null; }
            return stl_net;
        }

        public static Draverio.Core.Programs.STLs.StlUnit CreateSTLUnit(StlNet stl_net, LLM_MD_IL_Inst il_inst)
        {
            var stl_unit_t = il_inst.TypeObject as Draverio.Core.Programs.STLs.StlUnitType;
            if (stl_unit_t == null)
            {
                // Unknown instructions become a Load_Undefined unit with one slot per argument plus one
                // for the name. For example, two arguments give three slots.
                var lad_unit_t = new Draverio.Core.Programs.Ladders.LadUnitType(Draverio.Common.Programs.Ladders.Enum_ILadUnitType.Load_Undefined).GetAnnounce(il_inst.Arguments.Count + 1) as Draverio.Core.Programs.Ladders.LadUnitType;
                lad_unit_t.V3GetReal();
                stl_unit_t = lad_unit_t.StlType as Draverio.Core.Programs.STLs.StlUnitType;
            }
            var stl_unit = Draverio.Core.Programs.STLs.StlUnit.Create(stl_net, stl_unit_t);
            int index = 0;
            // Only an instruction with no type object has its name written to the first slot, and
            // its arguments then start at slot 1 instead of slot 0.
            if (il_inst.TypeObject == null)
            {
                stl_unit[index].Text = il_inst.TypeName;
                ++index;
            }
            for (int i = 0; i < il_inst.Arguments.Count; i++)
            {
                // Copying stops once i reaches the unit's slot count, so any extra arguments are
                // dropped.
                if (i >= stl_unit.Count) { break; }
                stl_unit[index + i].Text = il_inst.Arguments[i];
            }
            // The rising edge can only be set on units that have a ladder counterpart.
            if (stl_unit.LadUnit != null && il_inst.IsRisingEdge)
            {
                stl_unit.LadUnit.IsRisingEdge = true;
            }
            // The line before the instruction and its trailing comment travel with the unit as its
            // AI head and tail comments.
            stl_unit.AI_CommentHead = il_inst.Preline;
            stl_unit.AI_CommentTail = il_inst.Comment;
            return stl_unit;
        }

        public LLM_GenILProgram_Exec(LLM_AnswerTodo _todo, MMDParagraph _md_root) : base(_todo, _md_root)
        {

        }

        /// <summary>
        /// Set by the first Exec that finds a network and reused after that, so later calls keep
        /// targeting the same network.
        /// </summary>
        public Draverio.Common.Programs.STLs.IStlNet StartNetwork { get; private set; } = null;

        public override void Exec()
        {
            if (Todo == null) { return; }
            if (md_root == null) { return; }
            if (StartNetwork == null)
            {
                StartNetwork = DetermineNetwork(Todo);
            }
            if (StartNetwork == null) { return; }
            var stl_net = StartNetwork as Draverio.Core.Programs.STLs.StlNet;
            var lad = stl_net.Parent.Lad;
            var prj = lad.Parent;
            var il_list = new List<LLM_MD_IL>();
            // Nothing is queued if the answer holds no IL block.
            GatherILs(il_list, md_root);
            if(il_list.Count == 0) { return; }
            var pst = new Draverio.Core.Programs.Syncs.ProgramSyncTask(Draverio.Common.Programs.Syncs.Enum_IProgramSyncTask.Change_ProgramType);
            pst.Lad = lad;
            // The task's new type is the ladder's current type, while StartAction switches the
            // network itself to Stl before rebuilding it.
            pst.NewProgType = lad.ProgType;
            pst.StartAction = new StartAction(il_list, stl_net);
            // Limits the sync to a single network, the one whose ladder ID matches the target.
            pst.NetRange = new ProgramSyncTask.NetRangeLimit();
            pst.NetRange.NetStart = stl_net.LadNet.ID;
            pst.NetRange.NetCount = 1;
            // Clears both compile flags, so the edited project counts as not compiled.
            prj.IsCompileSuccessed = false;
            prj.IsCompiledFile2Hmi = false;
            App.MC.Pss.Add(pst);
        }

        protected void GatherILs(List<LLM_MD_IL> il_list, MMDInline md_inl)
        {
            // Walks the tree depth-first. It only descends into paragraphs and skips other inline
            // kinds.
            if (md_inl is LLM_MD_IL)
            {
                var il = (LLM_MD_IL)md_inl;
                il_list.Add(il);
            }
            else if(md_inl is MMDParagraph)
            {
                var md_p = (MMDParagraph)md_inl;
                foreach (var mmd_inl in md_p.Items)
                {
                    GatherILs(il_list, mmd_inl);
                }
            }
        }

        public class StartAction : Draverio.Common.Programs.Syncs.IProgramSyncAction
        {
            public StartAction(IEnumerable<LLM_MD_IL> _il_list, StlNet _net)
            {
                // Copies the blocks into the action's own list, so later changes to the caller's
                // list do not reach the action.
                il_list.AddRange(_il_list);
                net = _net;
            }

            private StlNet net;
            private readonly List<LLM_MD_IL> il_list = new List<LLM_MD_IL>();

            public void Invoke(Draverio.Common.Programs.Syncs.IProgramSyncTask task)
            {
                net.LadNet.ProgType = Common.Programs.Ladders.Enum_ProgramType.Stl;
                // The whole network is emptied first, so the answer replaces its content rather
                // than adding to it.
                net.Clear();
                
                foreach (var il in il_list)
                {
                    foreach(var il_inst in il.Insts)
                    {
                        var stl_unit = CreateSTLUnit(net, il_inst);
                        net.Add(stl_unit);
                    }
                }
            }
        }
    }
}
