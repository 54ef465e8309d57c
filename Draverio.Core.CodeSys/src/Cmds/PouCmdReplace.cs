/*
 * Replaces a range of objects in a network with replacement objects and can undo it; the
 * constructor supplies at most one replacement. The target is chosen by what the stored position
 * resolves to: a sequence (placecount items from placestart), an argument (its single Ex), or, for
 * null, the network's top-level Objs. The position is saved as a symbol path and resolved again on
 * every Redo and Undo. The objects taken out are recorded in Removes so Undo can put them back at
 * placestart. A count of 0 makes this a pure insertion, and a null replacement makes it a pure
 * removal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys;
using Draverio.Core.CodeSys.LDs;
using Draverio.Core.CodeSys.SFCs;

namespace Draverio.Core.CodeSys.Cmds
{
    public class PouCmdReplace : PouCmd
    {
        // 构造:
        private PouNet net = null;              // 网络,*
        private PouObj place = null;            // 插入的位置,为null表示直接替换net.Objs,不保留范围内节点
        private string placesymbolpath = null;  // 插入的位置的路径字符串,根据构造时的插入位置构造,方便重做撤消
        private int placestart = -1;            // 移除开始位置(处于容器内,不是处于容器内则其为Arg返回值)
        private int placecount = -1;            // 移除数量(处于容器内,若不处于容器内则最多为1)
        private List<PouObj> replaces = null;   // 替换的对象
        private List<PouObj> removes = null;    // 被移除的节点,直接替换Net.Objs并且place为null
        public PouCmdReplace(PouNet _net, PouObj _place, int _placestart, int _placecount, PouObj _replace) : base(_net.Parent)
        {
            net = _net;
            place = _place;
            placestart = _placestart;
            placecount = _placecount;
            replaces = _replace != null ? new List<PouObj>() { _replace } : new List<PouObj>();
            removes = new List<PouObj>();
            // Redo and Undo resolve place from this path, not from the stored reference.
            var cc = new PouCaret(Enum_PouCaret.Arg, net, place);
            placesymbolpath = cc.ToSymbolPath();
        }
        /// <summary>网络</summary>
        public PouNet Net { get { return net; } }
        /// <summary>插入的位置,为null表示直接替换net.Objs,不保留范围内节点</summary>
        public PouObj Place { get { return place; } }
        /// <summary>插入的位置</summary>
        public string PlaceSymbolPath { get { return placesymbolpath; } }
        /// <summary>移除开始位置(处于容器内,不是处于容器内则其为Arg返回值)</summary>
        public int PlaceStart { get { return placestart; } }
        /// <summary>移除数量(处于容器内,若不处于容器内则最多为1)</summary>
        public int PlaceCount { get { return placecount; } }
        /// <summary>[只读]替换的对象</summary>
        public IList<PouObj> Replaces { get { return replaces; } }
        /// <summary>[只读]被移除的节点,直接替换Net.Objs并且place为null</summary>
        public IList<PouObj> Removes { get { return removes; } }
        // 重做撤消:
        public override Common.Programs.CodeSys.IPouCmd Redo()
        {
            var cc = PouCaret.ParseSymbolPath(net, placesymbolpath);
            place = cc.Obj;
            // Removes is rebuilt on every Redo, so it holds only what the current run took out.
            removes = new List<PouObj>();
            if (place is IPouSequ)
            {
                var seq = (PouSequ)place;
                if (placecount > 0)
                {
                    var rag = (PouSequ)seq.GetRange(placestart, placecount);
                    removes.AddRange(rag.Items);
                    rag.Parent = null;
                }
                // Inserting from last to first at the same index keeps the original order. For
                // example, with replaces [X,Y] at index 1, Y goes to 1 and then X goes to 1,
                // giving X,Y.
                for (int i = replaces.Count() - 1; i >= 0; i--)
                {
                    seq.Insert(placestart, replaces[i]);
                }
            }
            else if (place is IPouArg)
            {
                // An argument holds one expression: its current Ex is recorded as removed, and
                // only the first replacement is attached.
                var arg = (PouArg)place;
                var ex = arg.Ex as PouObj;
                if (ex != null)
                {
                    removes.Add(ex);
                    ex.Parent = null;
                }
                if (replaces.Count() > 0)
                {
                    var re = replaces.FirstOrDefault();
                    re.Parent = arg;
                    arg.Ex = re;
                }
            }
            else if (place == null)
            {
                // The range is clamped to net.Count, and a placecount of 0 removes nothing. For
                // example, 3 objects with start 2 and count 5 remove only index 2.
                for (int i = placestart; i < Math.Min(net.Count, placestart + placecount); i++)
                {
                    removes.Add(net.Objs[i]);
                }
                // Objects are removed by reference after collecting them, so removals do not shift
                // the indices still being read.
                foreach (var re in removes)
                {
                    net.Objs.Remove(re);
                }
                for (int i = replaces.Count() - 1; i >= 0; i--)
                {
                    var re = replaces[i];
                    // Top-level objects have no Parent and point at the network directly.
                    re.Parent = null;
                    re.Network = net;
                    net.Objs.Insert(placestart, re);
                }
            }
            return this;
        }
        public override Common.Programs.CodeSys.IPouCmd Undo()
        {
            var cc = PouCaret.ParseSymbolPath(net, placesymbolpath);
            place = cc.Obj;
            if (place is IPouSequ)
            {
                var seq = (PouSequ)place;
                // Undo takes the replacements out by reference, then reinserts the removed items
                // in reverse at placestart, which restores their order.
                foreach (var re in replaces)
                {
                    seq.Remove(re);
                }
                for (int i = removes.Count() - 1; i >= 0; i--)
                {
                    seq.Insert(placestart, removes[i]);
                }
            }
            else if (place is IPouArg)
            {
                var arg = (PouArg)place;
                var ex = arg.Ex as PouObj;
                if (ex != null)
                {
                    ex.Parent = null;
                    arg.Ex = null;
                }
                // Only the first removed object can return, because an argument holds a single Ex.
                if (removes.Count() > 0)
                {
                    var re = removes.FirstOrDefault();
                    re.Parent = arg;
                    arg.Ex = re;
                }
            }
            else if (place == null)
            {
                foreach (var re in replaces)
                {
                    net.Objs.Remove(re);
                }
                for (int i = removes.Count() - 1; i >= 0; i--)
                {
                    var re = removes[i];
                    re.Parent = null;
                    re.Network = net;
                    net.Objs.Insert(placestart, re);
                }
            }
            return this;
        }
    }
}
