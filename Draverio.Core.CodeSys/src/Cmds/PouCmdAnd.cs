/*
 * Inserts an object into a network as a logical AND at a caret position, and can undo it. The
 * caret is kept as a clone plus its symbol path. Redo rebuilds the caret from that path in the
 * current network, then calls RedoCombineLogic. Undo takes the object out again through
 * UndoRemoveLogic. The After hooks move the editing caret: to the inserted object after redo, and
 * back to the network after undo.
 */
using Draverio.Common.Programs.CodeSys;

namespace Draverio.Core.CodeSys.Cmds
{
    /// <summary>逻辑与命令</summary>
    public class PouCmdAnd : PouCmd
    {
        // 构造:
        private PouCaret caret = null;          // 指定插入的位置,复制自构造参数_caret
        /// <summary>
        /// Redo resolves the caret from this string every time, so the string is taken here while
        /// the cloned caret still matches the network.
        /// </summary>
        private string caretsymbolpath = null;  // caret的路径符号,方便重做撤消
        private PouObj obj = null;              // 插入对象
        /// <summary>
        /// Defaults to false; PouCmdNewBlock sets it to true when it inserts into a non-empty
        /// network.
        /// </summary>
        private bool placeright = false;        // 置右,如果不为true表示位置任意
        public PouCmdAnd(Pou _parent, PouCaret _caret, PouObj _obj) : base(_parent)
        {
            caret = _caret.Clone();
            caretsymbolpath = caret.ToSymbolPath();
            obj = _obj;
        }
        /// <summary>[只读]指定插入的位置</summary>
        public PouCaret Caret { get { return caret; } }
        /// <summary>[只读]caret的路径符号,方便重做撤消</summary>
        public string CaretSymbolPath { get { return caretsymbolpath; } }
        /// <summary>[只读]新插入对象</summary>
        public PouObj Obj { get { return obj; } }
        /// <summary>置右</summary>
        public bool PlaceRight { get { return placeright; } set { placeright = value; } }
        // 重做撤消:
        public override Common.Programs.CodeSys.IPouCmd Redo()
        {
            caret = PouCaret.ParseSymbolPath(caret.Net, caretsymbolpath);
            return RedoCombineLogic(caret, obj, Enum_PouObj.And);
        }
        public override Common.Programs.CodeSys.IPouCmd Undo()
        {
            return UndoRemoveLogic(obj);
        }
        public override void AfterExecuted()
        {
            base.AfterExecuted();
            AfterInsert(obj);
        }
        public override void AfterUndo()
        {
            base.AfterUndo();
            parent.MoveCaret(caret.Net);
        }
        public override void AfterRedo()
        {
            base.AfterRedo();
            parent.MoveCaret(obj);
        }
    }
}
