/*
 * Edits the list of networks in a Pou and can undo the edit: a set of networks is removed and a
 * set is added, each with its position. Redo and Undo mirror each other. Each first checks that
 * the networks it is about to take out still sit at their recorded positions. It then rebuilds
 * parent.Children by merging the kept networks with the incoming ones at their recorded positions,
 * renumbers every ID and fixes the Parent links. If an edit would leave the Pou with no networks,
 * a fresh one is created and recorded, so the opposite direction takes it out again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common;

namespace Draverio.Core.CodeSys.Cmds
{
    /// <summary>网络编辑命令</summary>
    public class PouCmdNet : PouCmd
    {
        // 构造:
        private List<PouNet> removes = null;    // 移除的网络
        private List<int> removeids = null;     // 移除的网络的位置
        private List<PouNet> adds = null;       // 添加的网络
        private List<int> addids = null;        // 添加网络的位置
        public PouCmdNet(Pou _parent) : base(_parent)
        {
            adds = new List<PouNet>();
            addids = new List<int>();
            removes = new List<PouNet>();
            removeids = new List<int>();
        }
        /// <summary>[只读]移除的网络</summary>
        public IList<PouNet> Removes { get { return removes; } }
        /// <summary>[只读]移除的网络的位置</summary>
        public IList<int> RemoveIDs { get { return removeids; } }
        /// <summary>[只读]添加的网络</summary>
        public IList<PouNet> Adds { get { return adds; } }
        /// <summary>[只读]添加网络的位置</summary>
        public IList<int> AddIDs { get { return addids; } }
        // 重做撤消:
        public override Common.Programs.CodeSys.IPouCmd Undo()
        {
            // If any added net is no longer at its recorded index, all four lists are cleared and
            // nothing is moved.
            for (int i = 0; i < adds.Count(); i++)
            {
                var obj = adds[i];
                var ind = addids[i];
                if (ind < 0 || ind >= parent.Count || parent[ind] != obj)
                {
                    removeids.Clear(); removes.Clear();
                    addids.Clear(); adds.Clear();
                    return this;
                }
            }
            // Undoing an edit that added every net and removed none would empty the Pou. A new net
            // is therefore recorded as removed at index 0, so it is restored below and a later
            // Redo takes it out again.
            if (adds.Count() == parent.Count && removes.Count() == 0)
            {
                var mapnet = parent.Origin.CreateMapNet();
                var nnet = new PouNet(mapnet, parent);
                removes.Add(nnet); removeids.Add(0);
            }
            var elseobjs = new List<PouNet>();
            // This collects the nets that stay. The addids list must be ascending, because j moves
            // on only when the next recorded index is reached. For example, 4 nets with addids
            // [1,3] keep children 0 and 2.
            for (int i = 0, j = 0; i < parent.Count; i++)
            {
                if (j < addids.Count() && addids[j] == i)
                {
                    j++;
                }
                else
                {
                    elseobjs.Add(parent.Children[i]);
                }
            }
            parent.Children.Clear();
            // A removed net is placed when its index equals the current length; otherwise the next
            // kept net is placed. For example, kept [A,C] with removes [B] at 1 gives [A,B,C].
            for (int i = 0, j = 0; i < elseobjs.Count() || j < removes.Count();)
            {
                if (j < removeids.Count() && removeids[j] == parent.Children.Count())
                {
                    parent.Children.Add(removes[j++]);
                }
                else if (i < elseobjs.Count())
                {
                    parent.Children.Add(elseobjs[i++]);
                }
                else break;
            }
            for (int i = 0; i < parent.Count; i++)
            {
                var obj = parent.Children[i];
                obj.Parent = parent; obj.ID = i;
            }
            foreach (var net in adds) net.Parent = null;
            foreach (var net in removes) net.Parent = parent;
            return this;
        }
        public override Common.Programs.CodeSys.IPouCmd Redo()
        {
            for (int i = 0; i < removes.Count(); i++)
            {
                var obj = removes[i];
                var ind = removeids[i];
                if (ind < 0 || ind >= parent.Count || parent[ind] != obj)
                {
                    removeids.Clear(); removes.Clear();
                    addids.Clear(); adds.Clear();
                    return this;
                }
            }
            // Removing every net while adding none would leave the Pou empty, so a fresh net is
            // recorded as added at index 0.
            if (removes.Count() == parent.Count && adds.Count() == 0)
            {
                var mapnet = parent.Origin.CreateMapNet();
                var nnet = new PouNet(mapnet, parent);
                adds.Add(nnet); addids.Add(0);
            }
            var elseobjs = new List<PouNet>();
            for (int i = 0, j = 0; i < parent.Count; i++)
            {
                if (j < removeids.Count() && removeids[j] == i)
                {
                    j++;
                }
                else
                {
                    elseobjs.Add(parent.Children[i]);
                }
            }
            parent.Children.Clear();
            // For example, parent [A,B,C] with removeids [1] and X at addids [0] keeps [A,C] and
            // yields [X,A,C].
            for (int i = 0, j = 0; i < elseobjs.Count() || j < addids.Count();)
            {
                if (j < addids.Count() && addids[j] == parent.Children.Count())
                {
                    parent.Children.Add(adds[j++]);
                }
                else if (i < elseobjs.Count())
                {
                    parent.Children.Add(elseobjs[i++]);
                }
                else break;
            }
            // After the merge, IDs are reassigned to match list positions.
            for (int i = 0; i < parent.Count; i++)
            {
                var obj = parent.Children[i];
                obj.Parent = parent; obj.ID = i;
            }
            foreach (var net in removes) net.Parent = null;
            foreach (var net in adds) net.Parent = parent;
            return this;
        }
        /// <summary>
        /// The caret goes to the first added net, or is freed when none was added.
        /// </summary>
        public override void AfterExecuted()
        {
            base.AfterExecuted();
            if (adds.Count() > 0)
            {
                parent.MoveCaret(adds.FirstOrDefault());
            }
            else parent.FreeCaret();
        }
        public override void AfterRedo()
        {
            base.AfterRedo();
            if (adds.Count() > 0)
            {
                parent.MoveCaret(adds.FirstOrDefault());
            }
            else parent.FreeCaret();
        }
        /// <summary>
        /// After undo, the caret goes to the first restored net instead.
        /// </summary>
        public override void AfterUndo()
        {
            base.AfterUndo();
            if (removes.Count() > 0)
            {
                parent.MoveCaret(removes.FirstOrDefault());
            }
            else parent.FreeCaret();
        }
    }
}
