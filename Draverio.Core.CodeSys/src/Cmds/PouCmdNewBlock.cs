/*
 * Inserts a new program-unit block at a caret. The block is a call of another Pou, an operator, or
 * a generic block with default pins, and it gets EN when the command is a PouCmdNewBlockEN. Redo
 * builds the PouUnit and decides where and how it enters the network. It then creates the
 * insertion command that does the work (PouCmdReplace, PouCmdReplaceBlock, PouCmdAnd or a
 * PouCmdGroup), runs that command's Redo and returns the result. In a condition network without
 * EN, the block can absorb the selected logic into one of its boolean inputs.
 */
using System;
using System.Linq;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.LDs;
using Draverio.Core.CodeSys.LDs;
using Draverio.Core.CodeSys.SFCs;

namespace Draverio.Core.CodeSys.Cmds
{
    /// <summary>新建程序单位命令</summary>
    public class PouCmdNewBlock : PouCmd
    {
        // 构造:
        protected PouCaret caret = null;        // 位置,*
        protected Pou pou = null;               // 功能块
        protected CsOperatorType opertype = null; // 运算符类型
        protected CsOperator oper = null;       // 运算符
        public PouCmdNewBlock(Pou _parent, PouCaret _caret) : base(_parent)
        {
            caret = _caret;
        }
        /// <summary>替换程序单位命令参数Place,对PouCmdNewBlockEN同样有效</summary>
        public PouCaret Caret { get { return caret; } }
        /// <summary>程序单位</summary>
        public Pou Pou { get { return pou; } set { pou = value; } }
        /// <summary>运算符类型</summary>
        public CsOperatorType OperType { get { return opertype; } set { opertype = value; } }
        /// <summary>运算符</summary>
        public CsOperator Oper { get { return oper; } set { oper = value; } }
        // 重做撤消:
        public override Common.Programs.CodeSys.IPouCmd Redo()
        {
            var net = caret.Net;
            var newoper = new PouUnit();
            // An operator is created from OperType only when none was set; pou takes priority over
            // both of them.
            if (opertype != null && oper == null) oper = new CsOperator(opertype);
            newoper.LDBaseLogic.E = Enum_LDBaseLogic.Exec;
            if (caret.Obj != null) newoper.FromToLevel = caret.Obj.FromToLevel;
            // EN is decided by the runtime type, so the same Redo serves the EN subclass.
            if (this is PouCmdNewBlockEN) newoper.IsWithEN = true;
            if (pou != null)
            {
                newoper.Name = pou.Name;
                newoper.CallPou = pou;
            }
            else if (oper != null)
            {
                newoper.Name = oper.Type.Name;
                newoper.Operator = oper;
            }
            else if (newoper.IsWithEN)
            {
                newoper.FillInput(3);
                newoper.FillOutput(5);
            }
            else
            {
                newoper.FillInput(2);
                newoper.FillOutput(3);
            }
            if (net.ProgStyle == Enum_PouProgStyle.Condition && !newoper.IsWithEN)
            {
                var nullarg0 = newoper.ExtendBoolInputWithoutFirst();   // 进行布尔类型输入扩展
                IPouObj place = null;
                IPouSequ placeseq = null;
                // A null place, with start and count covering every object, means the top level of
                // the network.
                int start = 0, count = caret.Net.Count;
                if (net.Count == 0) { }
                else if ((placeseq = caret.GetCenteredBranch()) != null)
                {
                    place = placeseq;
                    start = 0;
                    count = 1;
                }
                else if (caret.Sequ != null)
                {
                    var seq = caret.Sequ;
                    // When the caret's selection reaches the end of its sequence, the whole
                    // sequence is wrapped as one item of its parent. For example, SequStart 1 and
                    // SequCount 2 in a 3-item sequence give place = seq.Parent and count 1.
                    if (caret.SequStart + caret.SequCount == seq.Count)
                    {
                        place = seq.Parent;
                        if (place is IPouSequ)
                        {
                            start = ((IPouSequ)place).IndexOf(seq);
                            count = 1;
                        }
                        else
                        {
                            start = 0;
                            count = 1;
                        }
                    }
                    else
                    {
                        place = seq;
                        start = caret.SequStart;
                        count = caret.SequCount;
                    }
                }
                else if (caret.Obj is PouArg)
                {
                    place = caret.Obj;
                    start = 0;
                    count = 1;
                }
                else if (caret.Obj != null)
                {
                    place = caret.Obj.Parent;
                    if (place is IPouSequ)
                    {
                        start = ((IPouSequ)place).IndexOf(caret.Obj);
                        count = 1;
                    }
                    else
                    {
                        start = 0;
                        count = 1;
                    }
                }
                else
                {
                    place = null;
                    start = 0;
                    count = caret.Net.Count;
                }
                // When the extension returned no pin and the block is generic, the block's first
                // input pin receives the wrapped logic.
                if (nullarg0 == null && pou == null && oper == null)    // 输入参数无名称时
                {
                    nullarg0 = (IPouArg)newoper.Items.FirstOrDefault(delegate (PouObj _item)
                    {
                        if (!(_item is IPouArg)) return false;
                        if (!((IPouArg)_item).IsInput) return false;
                        return true;
                    });
                }
                // Inside an AND, the range is widened to start at 0, so everything left of the
                // selection goes into the block too. For example, start 2 and count 1 become start
                // 0 and count 3.
                if (nullarg0 != null && place != null && place.E == Enum_PouObj.And)
                {
                    count += start;
                    start = 0;
                }
                // Without a pin to wrap into, the block is inserted right after the range, at
                // start+count, and nothing is removed.
                if (nullarg0 == null)
                {
                    if (place == null)
                    {
                        return new PouCmdReplace(caret.Net, null, start + count, 0, newoper).Redo();
                    }
                    else
                    {
                        return new PouCmdReplace(caret.Net, (PouObj)place, start + count, 0, newoper).Redo();
                    }
                }
                else
                {
                    // An empty range needs nothing wrapped, so a plain insert at start is used;
                    // otherwise PouCmdReplaceBlock moves the range into the pin at
                    // newoper.IndexOf(nullarg0).
                    if (count == 0)
                    {
                        return new PouCmdReplace(caret.Net, (PouObj)place, start, count, newoper).Redo();
                    }
                    else
                    {
                        return new PouCmdReplaceBlock(caret.Net, (PouObj)place, start, count, newoper, newoper.IndexOf(nullarg0)).Redo();
                    }
                }
            }
            else
            {
                if (net.Count == 0)
                {
                    // An EN block in an empty condition network also gets a To unit with one
                    // input, placed at an Arg caret on the new block. cmd1 must run before cmd2,
                    // because cmd2's caret refers to newoper, which cmd1 inserts.
                    if (net.ProgStyle == Enum_PouProgStyle.Condition && newoper.IsWithEN)
                    {
                        var cc = new PouCaret(Enum_PouCaret.Arg, caret.Net, newoper);
                        var to = new PouUnit();
                        to.LDBaseLogic.E = Enum_LDBaseLogic.To;
                        to.FillInput(1);
                        var cmd1 = new PouCmdAnd(parent, caret, newoper);
                        var cmd2 = new PouCmdAnd(parent, cc, to);
                        var cmds = new PouCmdGroup(parent);
                        cmds.Items.Add(cmd1); cmds.Items.Add(cmd2);
                        return cmds.Redo();
                    }
                    else return new PouCmdAnd(parent, caret, newoper).Redo();
                }
                else
                {
                    // In a non-empty network, the block is placed to the right of the caret.
                    return new PouCmdAnd(parent, caret, newoper) { PlaceRight = true }.Redo();
                }
            }
        }
    }
}
