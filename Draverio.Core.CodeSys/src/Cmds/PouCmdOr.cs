/*
 * An undoable command that joins an object to the logic at a caret as a parallel branch. The
 * constructor keeps a copy of the caret and its symbol path. Redo hands both to RedoCombineLogic
 * with SomeParallel, and Undo takes the object out again through UndoRemoveLogic. The After hooks
 * then move the editor caret: to the network after an undo and to the object after a redo.
 */
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys.LDs;

namespace Draverio.Core.CodeSys.Cmds
{
    public class PouCmdOr : PouCmd
    {
        public PouCmdOr(Pou _parent, PouCaret _caret, PouObj _obj)
            : base(_parent)
        {
            caret = _caret.Clone();
            caretsymbolpath = caret.ToSymbolPath();
            obj = _obj;
        }

        private PouCaret caret;
        private string caretsymbolpath;
        public PouCaret Caret { get { return caret; } }
        public string CaretSymbolPath { get { return caretsymbolpath; } }

        private PouObj obj;
        public PouObj Obj { get { return obj; } }

        private bool placeup;
        public bool PlaceUp { get { return placeup; } set { placeup = value; } }

        public override IPouCmd Redo()
        {
            // Each Redo builds the caret again from the path saved at construction, looked up in
            // the caret's own network, so every replay starts from the same symbolic position.
            caret = PouCaret.ParseSymbolPath(caret.Net, caretsymbolpath);
            return RedoCombineLogic(caret, obj, Enum_PouObj.SomeParallel);
        }

        public override IPouCmd Undo()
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
