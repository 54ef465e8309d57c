/*
 * Removes an object from its network by running an insertion command backwards. On the first Redo
 * it picks how to do this. If the object is attached to a neighbour, or sits in a PouArg, it
 * builds a PouCmdAnd that would insert the object there, and undoing that command removes it.
 * Inside a sequence, or at the top level with no neighbour, it delegates to a PouCmdReplace and
 * returns that command instead of this one.
 */
using System;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys;
using Draverio.Core.CodeSys.LDs;
using Draverio.Core.CodeSys.SFCs;

namespace Draverio.Core.CodeSys.Cmds
{
    public class PouCmdRemove : PouCmd
    {
        // 构造:
        private PouObj obj = null;                      // 移除对象
        private PouCmd reverse = null;                  // 逆命令,逻辑如下:
        //                                              // Redo会根据情况构造一个逆命令
        //                                              // Undo会重做一遍逆命令,而Redo会撤消逆命令
        public PouCmdRemove(Pou _parent, PouObj _obj) : base(_parent)
        {
            obj = _obj;
            reverse = null;
        }
        // 重做撤消:
        public override Common.Programs.CodeSys.IPouCmd Redo()
        {
            // The inverse is chosen only once; later Redo calls reuse it, and Undo re-inserts the
            // object through its Redo.
            if (reverse == null)
            {
                var aleft = obj.GetAttachLeft() as PouObj;
                var aright = obj.GetAttachRight() as PouObj;
                if (aleft != null)
                {
                    // A left neighbour is preferred: the object is treated as if it had been
                    // inserted on that neighbour's right line.
                    var cc = new PouCaret(Enum_PouCaret.RightLine, aleft.Network, aleft);
                    reverse = new PouCmdAnd(parent, cc, obj);
                }
                else if (aright != null)
                {
                    var cc = new PouCaret(Enum_PouCaret.LeftLine, aright.Network, aright);
                    reverse = new PouCmdAnd(parent, cc, obj);
                }
                if (reverse == null)
                {
                    var par = obj.Parent;
                    if (par is PouSequ)
                    {
                        var seq = (PouSequ)par;
                        var ind = seq.IndexOf(obj);
                        // Inside a sequence with no attached neighbour, the single item is cut out
                        // by replacing one item with nothing.
                        return new PouCmdReplace(seq.Network, seq, ind, 1, null).Redo();
                    }
                    if (par is PouArg)
                    {
                        var arg = (PouArg)par;
                        var cc = new PouCaret(Enum_PouCaret.Arg, arg.Network, arg);
                        reverse = new PouCmdAnd(Parent, cc, obj);
                    }
                }
                // An object with no Parent is removed from net.Objs by index in the same way.
                if (reverse == null && obj.Parent == null)
                {
                    var net = obj.Network;
                    var ind = net.Objs.IndexOf(obj);
                    return new PouCmdReplace(net, null, ind, 1, null).Redo();
                }
            }
            reverse?.Undo();
            return this;
        }
        public override Common.Programs.CodeSys.IPouCmd Undo()
        {
            reverse?.Redo();
            return this;
        }
    }
}
