/*
 * An undoable command that places an output object in ladder logic at a caret. Redo tries each
 * target in order: the caret's centered branch, the caret's sequence, an output argument under the
 * caret, the nearest enclosing sequence or the network's first sequence, and finally the bare
 * network, where it creates or wraps a sequence as needed. _RedoOutput does the attaching when the
 * target is an argument's expression. Undo removes the object with UndoRemoveLogic, and the After
 * hooks put the caret on the network or on the object.
 */
using System;
using System.Linq;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys.LDs;

namespace Draverio.Core.CodeSys.Cmds
{
    public class PouCmdOut : PouCmd
    {
        public PouCmdOut(Pou _parent, PouCaret _caret, PouObj _obj)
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

        public override IPouCmd Redo()
        {
            IPouSequ ipousequ = null;
            // The caret is rebuilt from the path string saved at construction, within its own
            // network, so each Redo resolves the same position again.
            caret = PouCaret.ParseSymbolPath(caret.Net, caretsymbolpath);
            // In a centered branch the output goes last. A branch of exactly two items whose
            // second is an empty placeholder has that placeholder replaced instead, so [X, empty]
            // becomes [X, obj] rather than [X, empty, obj].
            if ((ipousequ = caret.GetCenteredBranch()) != null)
            {
                if (ipousequ.Count == 2 && ipousequ[1] is IPouEmpty)
                {
                    ipousequ.Replace(1, obj);
                    return this;
                }
                else
                {
                    ipousequ.Insert(ipousequ.Count, obj);
                    return this;
                }
            }
            // 如果光标所在串行的off非0，则newobj插入到off位置。
            if (caret.Sequ != null && caret.Sequ.E == Enum_PouObj.Sequence && caret.SequStart > 0)
            {
                caret.Sequ.Insert(caret.SequStart, obj);
                return this;
            }
            // 如果光标所在串行的off为0，则newobj插入串行尾部。
            if (caret.Sequ != null && caret.Sequ.E == Enum_PouObj.Sequence && caret.SequStart == 0)
            {
                IPouSequ ipousequ2 = caret.Sequ;
                ipousequ2.Insert(ipousequ2.Count, obj);
                return this;
            }
            IPouArg ipouarg;
            // Only an output argument that is not ENO takes the object as its expression. ENO and
            // input arguments fall through to the sequence search below.
            if (caret.Obj is IPouArg && ((IPouArg)Caret.Obj).IsOutput && !((IPouArg)Caret.Obj).IsENO)
            {
                ipouarg = (IPouArg)caret.Obj;
                return _RedoOutput(ipouarg);
            }
            IPouObj ipouobj = caret.Obj;
            IPouObj childInSequ = null;
            IPouSequ outerSequ = null;
            // Walks up from the caret object until a Sequence is reached; childInSequ ends as the
            // direct child of that sequence, so the output lands right after it.
            while (ipouobj != null && ipouobj.E != Enum_PouObj.Sequence)
            {
                childInSequ = ipouobj;
                ipouobj = ipouobj.Parent;
            }
            // If the walk passes the top without meeting a sequence, the network's first object is
            // used, but only when it is a sequence.
            if (ipouobj is IPouSequ)
            {
                outerSequ = (IPouSequ)ipouobj;
            }
            else if (caret.Net.Count > 0 && caret.Net[0] is IPouSequ)
            {
                outerSequ = (IPouSequ)caret.Net[0];
            }
            if (outerSequ != null)
            {
                // The output goes right after the caret's branch: a child at index 2 gives
                // position 3. When childInSequ is null, because the caret object is itself a
                // sequence or is null, the 0 becomes the end position.
                int insertAt = (childInSequ != null) ? (outerSequ.IndexOf(childInSequ) + 1) : 0;
                if (insertAt == 0)
                {
                    insertAt = outerSequ.Count;
                }
                outerSequ.Insert(insertAt, obj);
                return this;
            }
            else
            {
                // An empty network gets a new sequence holding an empty placeholder followed by
                // the output, and that sequence becomes the network's only object.
                if (caret.Net.Count == 0)
                {
                    PouSequ pousequ = new PouSequ(Enum_PouObj.Sequence);
                    pousequ.Network = caret.Net;
                    pousequ.Insert(0, new PouEmpty());
                    pousequ.Insert(1, obj);
                    caret.Net.Objs.Add(pousequ);
                    return this;
                }
                // When the first object is a function unit without EN, the output goes under its
                // first output argument. If the unit has no output argument, nothing is inserted
                // and the command is still returned.
                if (caret.Net[0] is IPouUnit && ((IPouUnit)caret.Net[0]).LDBaseLogic.E == Enum_LDBaseLogic.LD_Function && !((IPouUnit)caret.Net[0]).IsWithEN)
                {
                    IPouUnit ipounit = (IPouUnit)caret.Net[0];
                    for (int i = 0; i < ipounit.Count; i++)
                    {
                        if (ipounit[i] is IPouArg)
                        {
                            ipouarg = (IPouArg)ipounit[i];
                            if (ipouarg.IsOutput)
                            {
                                return _RedoOutput(ipouarg);
                            }
                        }
                    }
                    return this;
                }
                // Otherwise the single existing network object is wrapped into a new sequence
                // together with the output. The object is read from index 0 and the sequence
                // takes its place.
                PouSequ pousequ2 = new PouSequ(Enum_PouObj.Sequence);
                PouObj pouobj = caret.Net.Objs[0];
                pousequ2.Network = caret.Net;
                pousequ2.Insert(0, pouobj);
                pousequ2.Insert(1, obj);
                caret.Net.Objs[0] = pousequ2;
                return this;
            }
        }

        public override IPouCmd Undo()
        {
            return UndoRemoveLogic(obj);
        }

        /// <summary>
        /// Attaches obj to an output argument in one of three ways. With no expression, obj becomes
        /// the expression. If the expression is already a sequence, obj is appended to it.
        /// Otherwise obj is wrapped with the old expression as [empty, old expression, obj]. The
        /// argument must be a PouArg at runtime, because the parent assignments cast it.
        /// </summary>
        protected virtual IPouCmd _RedoOutput(IPouArg arg)
        {
            if (arg.Ex == null)
            {
                arg.Ex = obj;
                obj.Parent = (PouArg)arg;
                return this;
            }
            if (arg.Ex is IPouSequ && arg.Ex.E == Enum_PouObj.Sequence)
            {
                IPouSequ ipousequ = (IPouSequ)arg.Ex;
                ipousequ.Insert(ipousequ.Count, obj);
                return this;
            }
            else
            {
                PouSequ pousequ = new PouSequ(Enum_PouObj.Sequence);
                pousequ.Parent = (PouArg)arg;
                pousequ.Insert(0, new PouEmpty());
                pousequ.Insert(1, arg.Ex);
                pousequ.Insert(2, obj);
                arg.Ex = pousequ;
                return this;
            }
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
