/*
 * Swaps the extra data (Ex) attached to a variable object and can undo the swap. Redo hangs the
 * new data under the variable and detaches the old data. When the new data is a PouUnit or
 * PouAssign whose first item is a PouArg, that argument takes the variable's text and the old
 * data. The previous expression therefore ends up nested inside the new block. Undo detaches the
 * new data and puts the old data back under the variable.
 */
namespace Draverio.Core.CodeSys.Cmds
{
    /// <summary>变量附加数据修改命令</summary>
    public class PouCmdArgEx : PouCmd
    {
        // 构造:
        private PouArg obj = null;      // 修改对象
        private PouObj oldex = null; // 原附加数据,在构造函数中初始化为obj.Ex
        private PouObj newex = null;    // 新附加数据
        public PouCmdArgEx(Pou _parent, PouArg _obj, PouObj _newex) : base(_parent)
        {
            obj = _obj;
            // This value is captured at construction, so the command must be built before obj.Ex
            // changes; the cast requires any existing Ex to be a PouObj.
            oldex = (PouObj)obj.Ex;
            newex = _newex;
        }
        /// <summary>修改对象</summary>
        public PouArg Obj { get { return obj; } }
        /// <summary>原附加数据,在构造函数中初始化为obj.Ex</summary>
        public PouObj OldEx { get { return oldex; } }
        /// <summary>新附加数据</summary>
        public PouObj NewEx { get { return newex; } }
        public override Common.Programs.CodeSys.IPouCmd Redo()
        {
            if (newex != null) newex.Parent = obj;
            if (oldex != null) oldex.Parent = null;
            if (newex is PouUnit)
            {
                var pou = (PouUnit)newex;
                if (pou[0] is PouArg)
                {
                    var arg = (PouArg)pou[0];
                    arg.Text = obj.Text;
                    // The old data moves one level down, under the block's first argument; Undo
                    // later reparents it to obj.
                    arg.Ex = oldex;
                    if (oldex != null) oldex.Parent = arg;
                    pou.InvalidateView();
                }
            }
            if (newex is PouAssign)
            {
                var pou = (PouAssign)newex;
                if (pou[0] is PouArg)
                {
                    var arg = (PouArg)pou[0];
                    arg.Text = obj.Text;
                    arg.Ex = oldex;
                    if (oldex != null) oldex.Parent = arg;
                    pou.InvalidateView();
                }
            }
            obj.Ex = newex;
            obj.InvalidateView();
            return this;
        }
        public override Common.Programs.CodeSys.IPouCmd Undo()
        {
            if (newex != null) newex.Parent = null;
            if (oldex != null) oldex.Parent = obj;
            obj.Ex = oldex;
            obj.InvalidateView();
            return this;
        }
    }
}
