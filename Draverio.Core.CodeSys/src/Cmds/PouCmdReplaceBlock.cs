/*
 * Puts a block in the place of existing logic and moves that logic into the block's own argument
 * at blockindex; the change can be undone. The position is stored as a symbol path and resolved
 * again on each Redo and Undo. For a sequence, the range from placestart becomes the argument's Ex
 * and the block is inserted at placestart. For an argument, its Ex moves into the block. For a
 * null place, the network's first top-level object is wrapped. PouCmdNewBlock uses this command to
 * wrap selected logic into a new block's input.
 */
using System.Collections.Generic;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys;
using Draverio.Core.CodeSys.LDs;
using Draverio.Core.CodeSys.SFCs;

namespace Draverio.Core.CodeSys.Cmds
{
    /// <summary>替换程序单位中参数程序单位命令</summary>
    public class PouCmdReplaceBlock : PouCmd
    {
        // 构造:
        private PouNet net = null;              // 网络,*
        private PouObj place = null;            // 插入的位置,为null表示直接替换net.Objs,不保留范围内节点
        private string placesymbolpath = null;  // 插入的位置的路径字符串,根据构造时的插入位置构造,方便重做撤消
        private int placestart = -1;            // 移除开始位置(处于容器内,不是处于容器内则其为Arg返回值)
        private int placecount = -1;            // 移除数量(处于容器内,若不处于容器内则最多为1)
        private PouUnit block = null;           // 新的程序单位,*
        private int blockindex = -1;    // 新的程序单位在旧程序单位中的下标
        public PouCmdReplaceBlock(PouNet _net, PouObj _place, int _placestart, int _placecount, PouUnit _block, int _blockindex) : base(_net.Parent)
        {
            net = _net;
            place = _place;
            placestart = _placestart;
            placecount = _placecount;
            block = _block;
            blockindex = _blockindex;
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
        /// <summary>新的程序单位</summary>
        public PouUnit Block { get { return block; } }
        /// <summary>新的程序单位在旧程序单位中的下标</summary>
        public int BlockIndex { get { return blockindex; } }
        // 重做撤消:
        public override Common.Programs.CodeSys.IPouCmd Redo()
        {
            var cc = PouCaret.ParseSymbolPath(net, placesymbolpath);
            place = cc.Obj;
            var arg = block[blockindex] as PouArg;
            // If the item at blockindex is not a PouArg, Redo and Undo both leave everything as it
            // is.
            if (arg == null) return this;
            if (place is IPouSequ)
            {
                var seq = (PouSequ)place;
                // The taken range stays one sequence object under the argument rather than being
                // split into single items.
                var rag = (PouSequ)seq.GetRange(placestart, placecount);
                arg.Ex = rag;
                rag.Parent = arg;
                seq.Insert(placestart, block);
            }
            else if (place is IPouArg)
            {
                var arg2 = (PouArg)place;
                var ex = arg2.Ex as PouObj;
                arg.Ex = ex;
                if (ex != null) ex.Parent = arg;
                arg2.Ex = block;
                block.Parent = arg2;
            }
            else if (place == null)
            {
                // Index 0 is used here; placestart and placecount play no part at the top level.
                var obj = net.Objs[0];
                arg.Ex = obj;
                obj.Parent = arg;
                net.Objs[0] = block;
                block.Parent = null;
                block.Network = net;
            }
            return this;
        }
        public override Common.Programs.CodeSys.IPouCmd Undo()
        {
            var cc = PouCaret.ParseSymbolPath(net, placesymbolpath);
            place = cc.Obj;
            var arg = block[blockindex] as PouArg;
            if (arg == null) return this;
            var ex = arg.Ex as PouObj;
            // If the argument lost its expression, Undo stops, leaving the block in place; a block
            // put on an empty argument holds none.
            if (ex == null && !(place is IPouArg)) return this;
            // The argument is emptied before ex is moved back, so ex ends under one parent.
            arg.Ex = null;
            if (place is IPouSequ)
            {
                var seq = (PouSequ)place;
                seq.Remove(block);
                // A wrapped range of the same kind as seq is dissolved, and its items are
                // reinserted at placestart in reverse to restore their order. Anything else goes
                // back as one item. For example, an AND range [B,C] in an AND sequence returns as
                // B,C.
                if (ex is IPouSequ && ex.E == seq.E)
                {
                    var rag = (PouSequ)ex;
                    rag.Parent = null;
                    for (int i = rag.Count - 1; i >= 0; i--)
                    {
                        var obj = rag[i];
                        seq.Insert(placestart, obj);
                    }
                }
                else
                {
                    seq.Insert(placestart, ex);
                    ex.Parent = seq;
                }
            }
            else if (place is IPouArg)
            {
                // The argument's old Ex is restored, null included, and the block is detached.
                var arg2 = (PouArg)place;
                arg2.Ex = ex;
                if (ex != null) ex.Parent = arg2;
                block.Parent = null;
            }
            else if (place == null)
            {
                // The wrapped object takes index 0 back from the block.
                net.Objs[0] = ex;
                ex.Parent = null;
                ex.Network = net;
            }
            return this;
        }
    }
}
