/*
 * Turns a structured-text syntax tree into a list of Thumb and VFP instructions. Each DAStBlock
 * wraps one node and, when constructed, builds child blocks for that node's operands, conditions
 * and statements in a fixed layout that the generators later read by index. Statements are
 * compiled through BuildThumb, which lowers IF, REPEAT, WHILE, FOR and CASE into labels and
 * branches, while expressions go through the register load, save and calculate methods. Values
 * travel in the registers named by a DALadExeTask: an r-register by RID or an s-register by FID,
 * with FID_Ok telling which one is live. Blocks record the type of what they produced in
 * StDataType for the next step to read. Labels are numbered from exectx.UsedLabels, scratch
 * registers come from AllocRegister and go back through DeallocRegister, and the static helpers
 * handle integer and float conversion, arithmetic and comparisons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Values;
using Draverio.Core.DirectlyAsse.Assemblies;
using Draverio.Core.DirectlyAsse.Ladders;
using Draverio.Core.DirectlyAsse.Protects;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Collection;
using Draverio.Common.Programs;

namespace Draverio.Core.DirectlyAsse.STs
{
    /// <summary>
    /// Wraps one structured-text syntax node (IStObject) together with child blocks for its
    /// sub-nodes, and emits Thumb instructions for that node into a shared DAThumb list. StDataType
    /// is filled in as code is generated, so it only reads correctly after a RegisterLoad,
    /// RegisterSave, RegisterLoadAddress or Calculate call on this block.
    /// </summary>
    public class DAStBlock
    {
        /// <summary>
        /// The syntax node this block stands for, set once by the constructor. It may be null, for
        /// example for the condition slot of a final ELSE or a FOR with no BY clause. Build then
        /// adds no children, and the generators match no node kind, so nothing is emitted unless
        /// OtherASM handles it.
        /// </summary>
        private IStObject core = null;
        /// <summary>
        /// Child blocks in the order Build creates them. The generators index straight into this
        /// list, so the positions here must match the layout Build produced for the same kind of
        /// node.
        /// </summary>
        private List<DAStBlock> children = null;
        /// <summary>
        /// Structured-text type name of the value this block last loaded, calculated or stored,
        /// such as "INT" or "REAL". Parents pass it to Calculate, Convert and the compare helpers
        /// to choose between float and integer instructions and between signed and unsigned ones.
        /// </summary>
        private string stdatatype = null;
        /// <summary>
        /// Position in exectx's running instruction count where this block's BuildThumb output
        /// began, or -1 when none is recorded. Within this class only BuildThumb sets it, so blocks
        /// compiled only through RegisterLoad, BranchIf and similar calls keep -1.
        /// </summary>
        private int thumbindex = -1;
        /// <summary>
        /// Number of instructions counted while this block's BuildThumb ran. It is reset to 0
        /// together with thumbindex when the range is cleared.
        /// </summary>
        private int thumbcount = 0;

        /// <summary>
        /// Maps a ladder value data type to the structured-text type name used for type priority
        /// and conversion. The signed word and double word become INT and DINT, the unsigned word
        /// and ENUM become WORD. Time and date kinds become LWORD. Any other known type uses its
        /// enum name. A null type gives WORD.
        /// </summary>
        public static string DataTypeLad2St(IValDataType lad_datatype)
        {
            // The null-conditional makes the switch value a nullable enum, so a null type matches
            // no case and reaches default.
            switch (lad_datatype?.E)
            {
                // FLOAT becomes REAL, the one name Convert treats as float, so ladder floats end
                // up in s-registers when converted.
                case Enum_IValDataType.FLOAT: return "REAL";
                // The ladder's signed and unsigned words and double words by their ST names.
                case Enum_IValDataType.WORD: return "INT";
                case Enum_IValDataType.DWORD: return "DINT";
                case Enum_IValDataType.UDWORD: return "UDINT";
                case Enum_IValDataType.ENUM:
                case Enum_IValDataType.UWORD: return "WORD";
                // All four time and date kinds share LWORD, which StDataTypePriority ranks 6 and
                // StDataTypeIsUnsigned counts as unsigned, so comparisons on them use unsigned
                // branch conditions.
                case Enum_IValDataType.TIME:
                case Enum_IValDataType.CALENDAR:
                case Enum_IValDataType.CLOCKTIME:
                case Enum_IValDataType.REALTIME: return "LWORD";
                // A non-null type not listed above returns its own enum name. For example, BOOL
                // gives "BOOL", which StDataTypePriority ranks lowest.
                default: return lad_datatype?.E.ToString() ?? "WORD";
            }
        }

        /// <summary>
        /// Building is eager and recursive. Constructing the root block creates blocks for the
        /// whole subtree before any code is generated, and every generator assumes that tree
        /// already exists.
        /// </summary>
        public DAStBlock(IStObject _core)
        {
            core = _core;
            children = new List<DAStBlock>();
            Build();
        }

        public IStObject Core { get { return core; } }

        public IList<DAStBlock> Children { get { return children; } }

        public string StDataType { get { return stdatatype; } }

        /// <summary>
        /// The public setter lets outside code seed or reset the recorded start. BuildThumb treats
        /// any child value below 0 as not compiled through BuildThumb.
        /// </summary>
        public int ThumbIndex { get { return thumbindex; } set { thumbindex = value; } }

        public int ThumbCount { get { return thumbcount; } set { thumbcount = value; } }

        /// <summary>
        /// Builds the child blocks in a fixed order, and _BuildThumb reads children by position
        /// according to that order. IF: for each branch, the condition followed by its statements.
        /// REPEAT and WHILE: the condition, then the body. FOR: iterator, start, step, end, then
        /// the body at index 4 and beyond. CASE: the selector, then for each selector arm its
        /// conditions followed by its statements. Changing this order breaks the index arithmetic
        /// there.
        /// </summary>
        protected void Build()
        {
            // Expression operands become children in operand order. For a call, child 0 is the
            // callee and the arguments start at 1. For an indexed access, child 0 is the base and
            // child 1 the index. For a Range, the two children are the bounds.
            if (this.core is IStExpr)
            {
                IStExpr expr = this.core as IStExpr;
                for (int i = 0; i < expr.Count; i++)
                {
                    DAStBlock child = new DAStBlock(expr[i]);
                    this.children.Add(child);
                }
            }else
            if (this.core is IStIf)
            {
                IStIf _if = this.core as IStIf;
                // Layout example: IF a THEN x; ELSIF b THEN y; ELSE z gives the children a, x, b,
                // y, then a block wrapping the null ELSE condition, then z.
                for (int i = 0; i < _if.Count; i++)
                {
                    IStIfCase ifcase = _if[i];

                    // A condition is added even for a final ELSE branch, where it may be null.
                    // This keeps exactly one condition slot per branch.
                    DAStBlock child = new DAStBlock(ifcase.Condition);
                    this.children.Add(child);

                    for (int j = 0; j < ifcase.Count; j++)
                    {
                        DAStBlock child1 = new DAStBlock(ifcase[j]);
                        this.children.Add(child1);
                    }
                }
            }else
            if (this.core is IStRepeat)
            {
                IStRepeat repeat = this.core as IStRepeat;

                // The REPEAT condition is stored first even though it runs after the body, so
                // _BuildThumb takes the body from index 1 onward.
                DAStBlock child = new DAStBlock(repeat.Condition);
                this.children.Add(child);

                for (int i = 0; i < repeat.Count; i++)
                {
                    DAStBlock child1 = new DAStBlock(repeat[i]);
                    this.children.Add(child1);
                }
            }else
            if (this.core is IStWhile)
            {
                IStWhile _while = this.core as IStWhile;

                // WHILE uses the same layout as REPEAT: the condition at 0, then the body from 1.
                DAStBlock child = new DAStBlock(_while.Condition);
                this.children.Add(child);

                for (int i = 0; i < _while.Count; i++)
                {
                    DAStBlock child1 = new DAStBlock(_while[i]);
                    this.children.Add(child1);
                }
            }else
            if (this.core is IStFor)
            {
                IStFor _for = this.core as IStFor;

                // The iterator sits at index 0. The FOR lowering both stores into it and reloads
                // it on every pass.
                DAStBlock child = new DAStBlock(_for.Iterator);
                this.children.Add(child);

                DAStBlock child1 = new DAStBlock(_for.Start);
                this.children.Add(child1);

                // Step is created before End, so the step sits at index 2 and the end at index 3,
                // which is the reverse of the parameter order.
                DAStBlock child2 = new DAStBlock(_for.Step);
                this.children.Add(child2);

                DAStBlock child3 = new DAStBlock(_for.End);
                this.children.Add(child3);

                // The body always begins at index 4, even with no BY clause, because a block is
                // still created for the missing step.
                for (int i = 0; i < _for.Count; i++)
                {
                    DAStBlock child4 = new DAStBlock(_for[i]);
                    this.children.Add(child4);
                }
            }else
            if (this.core is IStCase)
            {
                IStCase _case = this.core as IStCase;

                // The selector is child 0, so the children of the first arm begin at index 1.
                DAStBlock child = new DAStBlock(_case.EnterValue);
                this.children.Add(child);

                for (int i = 0; i < _case.Count; i++)
                {
                    IStCaseOf caseof = _case[i];

                    // An arm may have no conditions, as an ELSE arm can. The loop then adds
                    // nothing and the arm's statements follow directly. _BuildThumb mirrors this
                    // by advancing Conditions.Count and then Count entries per arm.
                    for (int j = 0; j < caseof.Conditions.Count(); j++)
                    {
                        // A Range condition becomes a single child block whose own children are
                        // the two bounds, built through the IStExpr branch of its constructor.
                        DAStBlock child1 = new DAStBlock(caseof.Conditions[j]);
                        this.children.Add(child1);
                    }

                    for (int j = 0; j < caseof.Count; j++)
                    {
                        DAStBlock child1 = new DAStBlock(caseof[j]);
                        this.children.Add(child1);
                    }
                }
            }

        }



        /// <summary>
        /// Generates code for this node and records which range of instruction indexes it produced.
        /// </summary>
        public void BuildThumb(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask exetask)
        {
            // exectx.ThumbIndex is read before and after generation, and the difference is the
            // count for this block. For example, 10 before and 14 after records a range starting
            // at 10 with a count of 4.
            this.thumbindex = exectx.ThumbIndex;
            this._BuildThumb(list, exectx, exetask);
            this.thumbcount = exectx.ThumbIndex - this.thumbindex;

            // Once every child has a recorded index (ThumbIndex >= 0), the range is cleared. Only
            // blocks with at least one child not yet compiled through BuildThumb keep their own
            // range.
            if(this.Children.Count > 0)
            if(!this.Children.Any((_sub)=>_sub.ThumbIndex < 0))
            {
                //当前 IStObject 的所有子对象立即数都编译完成

                this.thumbindex = -1;
                this.thumbcount = 0;
            }
        }

        /// <summary>
        /// 单纯生成汇编代码, 子选项的汇编代码假设不会产生立即数寻址问题
        /// </summary>
        protected void _BuildThumb(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask exetask)
        {
            // OtherASM, when present, can take over generation for any node. Every public
            // generator in this class first offers the node to OtherASM and skips its own code if
            // that returns true.
            if (exectx.OtherASM?.ST_BuildThumb(list, this, exectx, exetask) ?? false) goto FINISH;

            // Control nodes end a loop pass early. True jumps to exetask.TrueLabel and False to
            // exetask.FalseLabel, which the loop lowerings below set on a cloned task. When the
            // label is empty, nothing is emitted.
            if(this.core is IStControl)
            {
                switch ((this.core as IStControl).E)
                {
                    case Enum_StControl.End:
                        break;
                    case Enum_StControl.True:
                        {
                            if (!string.IsNullOrEmpty(exetask.TrueLabel))
                            {
                                DAThumb thumb = new DAThumb(Enum_DAThumb.B, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                thumb.Operands.Add(exetask.TrueLabel);
                                exectx.Add(list, thumb);
                            }
                        }
                        break;
                    case Enum_StControl.False:
                        {
                            if (!string.IsNullOrEmpty(exetask.FalseLabel))
                            {
                                DAThumb thumb = new DAThumb(Enum_DAThumb.B, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                thumb.Operands.Add(exetask.FalseLabel);
                                exectx.Add(list, thumb);
                            }
                        }
                        break;
                }
            }else
            if (this.core is IStExpr)
            {
                // An expression used as a statement, such as an assignment chain or a
                // function-block call, is evaluated into exetask's register for its side effects.
                // The value left there is not read afterward by this method.
                this.RegisterLoad(list, exectx, exetask);
            }else
            if (this.core is IStIf)
            {
                // IF lowering works like this. Each conditional branch jumps to its own false
                // label when its condition fails. Every branch except the last jumps to the shared
                // exit label after its body.
                IStIf _if = this.core as IStIf;
                // A single counter walks the children because the number of statements varies per
                // branch, which rules out fixed offsets. See Build for the layout.
                int childindex = 0;
                // The exit label is numbered before any false label. Trace for IF a THEN x ELSIF b
                // THEN y ELSE z with UsedLabels at 5: exit is .L5; test a and go to .L6 if false;
                // x; B .L5; .L6:; test b and go to .L7 if false; y; B .L5; .L7:; z; .L5:.
                string exitlabel = string.Format(".L{0}", exectx.UsedLabels++);
                for (int i = 0; i < _if.Count; i++)
                {
                    // The child counter advances in the same order Build used: one condition slot,
                    // then the statements for each branch.
                    if (childindex >= this.children.Count)
                        break;
                    IStIfCase ifcase = _if[i];
                    // The condition slot is consumed even for ELSE, where the block wraps a null
                    // node, so the counter stays aligned with Build.
                    DAStBlock childcondition = this.children[childindex++];
                    string falselabel = string.Empty;
                    // A branch with no condition is the ELSE. Its body falls through without a
                    // test, and it gets no false label.
                    if(ifcase.Condition != null)
                    {
                        falselabel = string.Format(".L{0}", exectx.UsedLabels++);
                        // With boolvalue false, BranchIf jumps when the condition evaluates false,
                        // so a failed test skips this branch's body.
                        childcondition.BranchIf(list, exectx, exetask, falselabel, false);
                    }

                    for(int j = 0; j < ifcase.Count; j++)
                    {
                        if (childindex >= this.children.Count)
                            break;
                        IStObject childobject = ifcase[j];
                        DAStBlock childbody = this.children[childindex++];
                        // Branch bodies reuse the caller's exetask, so a True or False control
                        // inside an IF still targets the labels of whatever loop task was passed
                        // in.
                        childbody.BuildThumb(list, exectx, exetask);
                    }

                    // The last branch needs no jump to the exit, because the exit label follows it
                    // directly.
                    if (i + 1 < _if.Count)
                    {
                        DAThumb thumb = new DAThumb(Enum_DAThumb.B, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                        thumb.Operands.Add(exitlabel);
                        exectx.Add(list, thumb);
                    }

                    // The false label is placed after the exit jump. A failed test therefore lands
                    // on the next branch's test, or right before the exit label when this was the
                    // last branch.
                    if (!string.IsNullOrEmpty(falselabel))
                    {
                        DAThumb thumb = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                        thumb.Operands.Add(falselabel);
                        exectx.Add(list, thumb);
                    }
                }

                // exitlabel was formatted just above, so this label is always emitted, even for an
                // IF with no branches.
                if (!string.IsNullOrEmpty(exitlabel))
                {
                    DAThumb thumb = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    thumb.Operands.Add(exitlabel);
                    exectx.Add(list, thumb);
                }
            }else
            if (this.core is IStRepeat)
            {
                // REPEAT lowering: the body starts at branchlabel, then the UNTIL condition is
                // tested at conditionlabel, leaving to exitlabel when it is true and otherwise
                // jumping back. The body is compiled with TrueLabel set to conditionlabel and
                // FalseLabel set to exitlabel, so a Control True or False node inside the body
                // jumps to the test or to the exit.
                IStRepeat repeat = this.core as IStRepeat;
                // Labels are numbered in the order branch, exit, condition. With UsedLabels at 8,
                // the body starts at .L8, the exit is .L9 and the test is .L10.
                string branchlabel = string.Format(".L{0}", exectx.UsedLabels++);
                string exitlabel = string.Format(".L{0}", exectx.UsedLabels++);
                string conditionlabel = string.Format(".L{0}", exectx.UsedLabels++);
                DAStBlock conditionchild = this.children[0];
                // The clone carries the loop labels without changing the caller's task, so code
                // after the loop still sees the outer labels.
                DALadExeTask exetask_child = exetask.Clone();
                {
                    exetask_child.TrueLabel = conditionlabel;
                    exetask_child.FalseLabel = exitlabel;
                }
                {
                    DAThumb lable = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    lable.Operands.Add(branchlabel);
                    exectx.Add(list, lable);
                }
                for(int i = 0; i < repeat.Count; i++)
                {
                    // The body starts at child 1, after the condition. The guard stops early if
                    // fewer blocks exist than statements.
                    if (i + 1 >= this.children.Count)
                        break;
                    IStObject childobject = repeat[i];
                    DAStBlock childbody = this.children[i + 1];
                    childbody.BuildThumb(list, exectx, exetask_child);
                }
                {
                    DAThumb lable = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    lable.Operands.Add(conditionlabel);
                    exectx.Add(list, lable);
                }
                // The condition uses the outer task rather than exetask_child. Only the body sees
                // the loop's true and false labels.
                conditionchild.BranchIf(list, exectx, exetask, exitlabel, true);
                {
                    DAThumb lable = new DAThumb(Enum_DAThumb.B, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    lable.Operands.Add(branchlabel);
                    exectx.Add(list, lable);
                }
                {
                    DAThumb lable = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    lable.Operands.Add(exitlabel);
                    exectx.Add(list, lable);
                }
            }else
            if (this.core is IStWhile)
            {
                // WHILE lowering: test at branchlabel and leave when the condition is false, then
                // run the body and jump back. Inside the body a Control True node jumps back to
                // the test, and a Control False node leaves the loop.
                IStWhile _while = this.core as IStWhile;
                // Only two labels are needed. The test label doubles as the loop head, so a True
                // control inside the body re-runs the test.
                string branchlabel = string.Format(".L{0}", exectx.UsedLabels++);
                string exitlabel = string.Format(".L{0}", exectx.UsedLabels++);
                DAStBlock conditionchild = this.children[0];
                DALadExeTask exetask_child = exetask.Clone();
                {
                    exetask_child.TrueLabel = branchlabel;
                    exetask_child.FalseLabel = exitlabel;
                }
                {
                    DAThumb lable = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    lable.Operands.Add(branchlabel);
                    exectx.Add(list, lable);
                }
                // The test uses the outer task, as REPEAT does, and jumps to the exit when the
                // condition is false. On the first pass a false condition skips the body entirely.
                conditionchild.BranchIf(list, exectx, exetask, exitlabel, false);
                for (int i = 0; i < _while.Count; i++)
                {
                    if (i + 1 >= this.children.Count)
                        break;
                    IStObject childobject = _while[i];
                    DAStBlock childbody = this.children[i + 1];
                    childbody.BuildThumb(list, exectx, exetask_child);
                }
                {
                    // Unconditional jump back to the test at the loop head.
                    DAThumb lable = new DAThumb(Enum_DAThumb.B, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    lable.Operands.Add(branchlabel);
                    exectx.Add(list, lable);
                }
                {
                    DAThumb lable = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    lable.Operands.Add(exitlabel);
                    exectx.Add(list, lable);
                }
            }else
            if (this.core is IStFor)
            {
                // FOR lowering: load the start value once, then at sublabel store the current
                // value into the iterator. Compare the iterator against the end value, reloaded
                // every time round, and exit when it is past the end: GT when counting up, LT for
                // DownTo. Then run the body, reload the iterator, add or subtract the step, and
                // jump back to sublabel so the new value gets stored. The loop value is held in
                // exetask's register between the increment and the store.
                IStFor _for = this.core as IStFor;
                // Three labels are allocated. sublabel is the store-and-test point, exitlabel
                // follows the loop, and bodylabel is handed to the body as its TrueLabel.
                string sublabel = string.Format(".L{0}", exectx.UsedLabels++);
                string exitlabel = string.Format(".L{0}", exectx.UsedLabels++);
                string bodylabel = string.Format(".L{0}", exectx.UsedLabels++);
                // Children are read at Build's positions: iterator 0, start 1, step 2, end 3. Note
                // that end is index 3 although it is written before the step in source.
                DAStBlock itchild = this.children[0];
                DAStBlock startchild = this.children[1];
                DAStBlock endchild = this.children[3];
                DAStBlock stepchild = this.children[2];
                DALadExeTask exetask_child = exetask.Clone();
                {
                    exetask_child.TrueLabel = bodylabel;
                    exetask_child.FalseLabel = exitlabel;
                }
                // Only the initial value is loaded here. Later passes enter at sublabel with the
                // incremented value already in the register.
                startchild.RegisterLoad(list, exectx, exetask);
                {
                    DAThumb lable = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    lable.Operands.Add(sublabel);
                    exectx.Add(list, lable);
                }
                // The store converts from the start expression's type. The step result stays in
                // the same register, so it is stored with that type as well.
                itchild.RegisterSave(list, exectx, exetask, (_for.Start as IStExpr)?.Type?.DataType?.Text);
                // The end value gets its own scratch register so the loop value in exetask
                // survives the load. The end is re-evaluated on every pass, so the next test sees
                // the new value if the body changes the end expression. With the GT exit test, FOR
                // i := 1 TO 10 leaves once the stored value is 11.
                DALadExeTask exetask_end = exetask.AllocRegister(list, exectx, OtherASM_RegisterFunction.STInt);
                endchild.RegisterLoad(list, exectx, exetask_end);

                // The comparison reads exetask's register, which still holds the value just stored
                // into the iterator.
                CompareAndBranch(
                    list, exectx,
                    "r" + exetask.RID.ToString(), "r" + exetask_end.RID.ToString(),
                    itchild.StDataType, endchild.StDataType,
                    exitlabel,
                    _for.IsDownTo ? Enum_DAThumb_Condition.LT : Enum_DAThumb_Condition.GT
                );
                // The end register is released through exetask_child. The register it allocated
                // belongs to the same allocation chain, since the clone comes from exetask.
                exetask_child.DeallocRegister(list, exectx, exetask_end);
                for (int i = 0; i < _for.Count; i++)
                {
                    // The body starts at child index 4, after iterator, start, step and end.
                    if (i + 4 >= this.children.Count)
                        break;
                    IStObject childobject = _for[i];
                    DAStBlock childbody = this.children[i + 4];
                    // Body statements get the cloned task, so True and False controls inside
                    // target this FOR's labels.
                    childbody.BuildThumb(list, exectx, exetask_child);
                }
                itchild.RegisterLoad(list, exectx, exetask_child);
                // With no BY clause the step defaults to 1, using the three-operand immediate
                // form. With an explicit step, the two-operand form adds the step register into
                // the loop register.
                if (_for.Step != null)
                {
                    // The step is evaluated fresh on every pass into its own scratch register.
                    // That register is released right after the add or subtract.
                    DALadExeTask exetask_step = exetask.AllocRegister(list, exectx, OtherASM_RegisterFunction.STInt);
                    stepchild.RegisterLoad(list, exectx, exetask_step);
                    // Two-operand form: r(loop) op= r(step). Trace for FOR i := 1 TO 10 BY 2: load
                    // 1, store i, compare with 10, run the body, reload i, add 2, jump back, store
                    // 3, and so on until 11 fails the test.
                    DAThumb lable = new DAThumb(_for.IsDownTo ? Enum_DAThumb.SUB : Enum_DAThumb.ADD, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    lable.Operands.Add("r" + exetask.RID.ToString());
                    lable.Operands.Add("r" + exetask_step.RID.ToString());
                    exectx.Add(list, lable);
                    exetask.DeallocRegister(list, exectx, exetask_step);
                }
                else
                {
                    // Three-operand immediate form: the loop register plus or minus 1, written
                    // back to itself.
                    DAThumb lable = new DAThumb(_for.IsDownTo ? Enum_DAThumb.SUB : Enum_DAThumb.ADD, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    lable.Operands.Add("r" + exetask.RID.ToString());
                    lable.Operands.Add("r" + exetask.RID.ToString());
                    lable.Operands.Add("#1");
                    exectx.Add(list, lable);
                }
                {
                    // Back to sublabel, where the new value is stored into the iterator before the
                    // next test.
                    DAThumb lable = new DAThumb(Enum_DAThumb.B, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    lable.Operands.Add(sublabel);
                    exectx.Add(list, lable);
                }
                {
                    DAThumb lable = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    lable.Operands.Add(exitlabel);
                    exectx.Add(list, lable);
                }
            }else
            if (this.core is IStCase)
            {
                // CASE lowering has three steps. First, compare the selector (in exetask) against
                // every arm's conditions, using a second register for each label value. Equality
                // jumps to that arm's body label. A Range condition jumps to the body only when
                // the selector is neither below the low bound nor above the high bound. Second,
                // after all tests, jump to the ELSE body, or to the exit if there is no ELSE.
                // Third, emit each body label followed by its statements and a jump to the exit.
                IStCase _case = this.core as IStCase;
                // One body label per arm, in arm order. Index j here matches arm j in both later
                // passes.
                List<string> bodylabels = new List<string>();
                string elselabel = string.Empty;
                string exitlabel = string.Format(".L{0}", exectx.UsedLabels++);
                int childindex = 0;
                // Child 0 is the selector. It stays in exetask's register for the whole chain of
                // comparisons.
                DAStBlock enterval = this.children[childindex++];
                enterval.RegisterLoad(list, exectx, exetask);
                // The selector's type is kept so every comparison uses it to choose signed,
                // unsigned or float compares.
                string enterval_datatype = enterval.StDataType;
                // A free register is reserved for the whole comparison chain. Its number is parsed
                // to check that a register name such as "r4" came back.
                DALadExeTask exetask_enterval = exetask.AllocRegister(list, exectx, OtherASM_RegisterFunction.STInt);
                string exetask_enterval_usingreg = exectx.UsingRegisterBegin_FreeFirst(list);
                int _ = int.Parse(exetask_enterval_usingreg.SafeSub(1));
                // Receives the release instructions captured below, so they can be replayed at
                // each arm.
                List<DAThumb> thumblist = new List<DAThumb>();
                // All body labels are allocated before any comparison is emitted, so a test can
                // jump forward to any arm, and the ELSE arm's label is known beforehand.
                for (int j = 0; j < _case.Count; j++)
                {
                    IStCaseOf caseof = _case[j];
                    string bodylabel = string.Format(".L{0}", exectx.UsedLabels++);
                    bodylabels.Add(bodylabel);
                    // An ELSE arm gets a body label like any other arm. Only its label is
                    // remembered here, as the target of the no-match jump.
                    if (caseof.IsElse)
                    {
                        elselabel = bodylabel;
                    }
                }
                for(int j = 0; j < _case.Count; j++)
                {
                    IStCaseOf caseof = _case[j];
                    string bodylabel = bodylabels[j];

                    // The ELSE arm emits no test. Its children are skipped so that childindex
                    // stays in line with later arms.
                    if (caseof.IsElse)
                    {
                        childindex += caseof.Conditions.Count;
                        childindex += caseof.Count;
                        continue;
                    }

                    for (int i = 0; i < caseof.Conditions.Count; i++)
                    {
                        // Guards against a shorter child list. Otherwise the counter advances
                        // exactly one per condition.
                        if (childindex >= this.children.Count)
                            break;
                        IStObject exprcase = caseof.Conditions[i];
                        DAStBlock childexprcase = this.children[childindex++];
                        // A condition counts as a range when its expression operator is Range.
                        // Anything else is compared for equality.
                        if (exprcase is IStExpr && (exprcase as IStExpr).Oper?.E == Enum_StOper.Range)
                        {
                            // The first child of a Range expression is used as the lower bound and
                            // the second as the upper bound. Below the lower bound (LT) or above
                            // the upper bound (GT), control goes to the label that starts the next
                            // test.
                            DAStBlock childright = childexprcase.Children[0];
                            DAStBlock childleft = childexprcase.Children[1];
                            // Each range condition gets its own fall-through label, so a failed
                            // range moves on to the next condition or to the next arm's tests.
                            string outrangelabel = string.Format(".L{0}", exectx.UsedLabels++);
                            // Both bounds are loaded into the same second register, one after the
                            // other. The lower bound has been overwritten by the upper one before
                            // the second compare.
                            childright.RegisterLoad(list, exectx, exetask_enterval);
                            CompareAndBranch(list, exectx,
                                "r" + exetask.RID.ToString(), "r" + exetask_enterval.RID.ToString(),
                                enterval_datatype, childright.StDataType,
                                outrangelabel, Enum_DAThumb_Condition.LT
                            );
                            childleft.RegisterLoad(list, exectx, exetask_enterval);
                            CompareAndBranch(list, exectx,
                                "r" + exetask.RID.ToString(), "r" + exetask_enterval.RID.ToString(),
                                enterval_datatype, childleft.StDataType,
                                outrangelabel, Enum_DAThumb_Condition.GT
                            );
                            {
                                // Reached only when both checks passed, that is, low <= selector
                                // <= high. For 5..9, a selector of 7 jumps to the body, while 4 or
                                // 10 continues at outrangelabel.
                                DAThumb thumb = new DAThumb(Enum_DAThumb.B, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                thumb.Operands.Add(bodylabel);
                                exectx.Add(list, thumb);
                                thumb = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                thumb.Operands.Add(outrangelabel);
                                exectx.Add(list, thumb);
                            }
                        }
                        else
                        {
                            // Trace for CASE x OF 1,2: A; 5..9: B; ELSE C. Compare x with 1 and
                            // then 2, jumping on EQ to A's label. Check 5..9 and jump to B's label
                            // when inside. Then jump to C's label. Each body label replays the
                            // release code, runs its statements and jumps to the exit.
                            childexprcase.RegisterLoad(list, exectx, exetask_enterval);
                            CompareAndBranch(list, exectx,
                                "r" + exetask.RID.ToString(), "r" + exetask_enterval.RID.ToString(),
                                enterval_datatype, childexprcase.StDataType,
                                bodylabel, Enum_DAThumb_Condition.EQ
                            );
                        }
                    }
                    // Skips the arm's statement children so the counter reaches the next arm's
                    // first condition.
                    childindex += caseof.Count;
                }
                {
                    string defaultlabel = elselabel;
                    // This captures the instructions that release the reserved register and the
                    // selector register (from index t1), so they can be replayed at the start of
                    // every arm body. In each arm those registers must be released the same way,
                    // because only one arm ever runs.
                    int t1 = list.Count;
                    int t2 = exectx.ThumbIndex;
                    // Releases run in reverse order of reservation: the register reserved last is
                    // ended first, then exetask_enterval is deallocated. Both instruction runs are
                    // captured.
                    exectx.UsingRegisterEnd(list, exetask_enterval_usingreg);
                    exetask.DeallocRegister(list, exectx, exetask_enterval);
                    // This copies the release instructions rather than moving them. The same
                    // DAThumb objects are added again at the start of each arm.
                    for (int i = t1; i < list.Count(); i++)
                    {
                        thumblist.Add(list[i]);
                    }
                    // Without ELSE, the release code stays in place before the jump to exit, so
                    // the no-match path also releases the registers. With ELSE, it is removed
                    // here, because the ELSE body label replays it. ThumbIndex is rewound so that
                    // instruction numbering stays consistent.
                    if (string.IsNullOrEmpty(defaultlabel))
                    {
                        // Without ELSE, an unmatched selector goes straight to the exit, having
                        // already run the release code left in place above.
                        defaultlabel = exitlabel;
                    }else
                    {
                        for (int i = list.Count() - 1; i >= t1; i--)
                        {
                            list.RemoveAt(i);
                        }
                        // ThumbIndex is set back to t1, the list length taken just before the
                        // release code was emitted.
                        exectx.ThumbIndex = t1;
                    }
                    
                    {
                        // The jump to the ELSE body or to the exit follows the last test, so a
                        // selector matching nothing lands there.
                        DAThumb thumb = new DAThumb(Enum_DAThumb.B, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                        thumb.Operands.Add(defaultlabel);
                        exectx.Add(list, thumb);
                    }
                }
                // Index 1 skips the selector. Each arm then skips its conditions to reach its
                // statement children.
                childindex = 1;
                for(int j = 0; j < _case.Count; j++)
                {
                    IStCaseOf caseof = _case[j];
                    string bodylabel = bodylabels[j];
                    {
                        DAThumb thumb = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                        thumb.Operands.Add(bodylabel);
                        exectx.Add(list, thumb);
                    }
                    // Every arm, ELSE included, starts by releasing the two comparison registers.
                    // This matches what the no-ELSE path does before its exit jump.
                    foreach (DAThumb thumb in thumblist)
                    {
                        exectx.Add(list, thumb);
                    }
                    childindex += caseof.Conditions.Count;
                    for (int i = 0; i < caseof.Count; i++)
                    {
                        if (childindex >= this.children.Count)
                            break;
                        DAStBlock childbody = this.children[childindex++];
                        // Arm bodies use the caller's exetask, so control statements inside them
                        // target whatever labels that task carries.
                        childbody.BuildThumb(list, exectx, exetask);
                    }
                    {
                        // Each arm, including the last, ends with a jump to the shared exit label.
                        DAThumb thumb = new DAThumb(Enum_DAThumb.B, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                        thumb.Operands.Add(exitlabel);
                        exectx.Add(list, thumb);
                    }
                }
                {
                    DAThumb thumb = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    thumb.Operands.Add(exitlabel);
                    exectx.Add(list, thumb);
                }
            }
            FINISH: ;
        }


        /// <summary>
        /// Loads this node's value into exetask: the r-register for integers, or the s-register for
        /// REAL, with FID_Ok showing which one. Sets StDataType to the type of the value loaded.
        /// </summary>
        public unsafe void RegisterLoad(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask exetask)
        {
            if (exectx.OtherASM?.ST_RegisterLoad(list, this, exectx, exetask) ?? false) goto FINISH;

            if(this.core is IStConst)
            {
                IStConst i = this.core as IStConst;
                // A constant whose type is REAL goes into the s-register as its bit pattern. Every
                // other constant, BOOL included, is an integer MOV into the r-register.
                if(i.Type?.DataType?.IsReal() == true)
                {
                    DAThumb thumb = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    float data = i.GetFloat();
                    // The REAL constant's IEEE-754 single bit pattern is used as the immediate.
                    // For example, 1.0f becomes #1065353216.
                    uint v = *(uint*)&data;
                    exetask.FID_Ok = true;
                    thumb.Operands.Add("s" + exetask.FID.ToString());
                    thumb.Operands.Add("#" + v.ToString());
                    exectx.Add(list, thumb);
                }
                else
                {
                    DAThumb thumb = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    // The integer is written as-is, so -5 gives the operand "#-5".
                    int data = i.GetInt();
                    exetask.FID_Ok = false;
                    thumb.Operands.Add("r" + exetask.RID.ToString());
                    thumb.Operands.Add("#" + data.ToString());
                    exectx.Add(list, thumb);
                }
                // StDataType comes from the constant's declared type, not from its value. For
                // example, 3 typed as DINT reports "DINT".
                this.stdatatype = i.Type.DataType.Text;
            }else
            if(this.core is IStName)
            {
                IStName i = this.core as IStName;
                // Ladder variables load through DALadBlock. A FLOAT ladder type goes into the
                // s-register, with the r-register number also passed to the helper. Every other
                // type goes into the r-register.
                if (i.DataContext is ILadVal)
                {
                    ILadVal j = i.DataContext as ILadVal;
                    if (j.Type?.Dat?.E == Enum_IValDataType.FLOAT)
                    {
                        exetask.FID_Ok = true;
                        DALadBlock.BuildThumbLoadSi(list, exectx, j, exetask.RID, exetask.FID);
                    }
                    else
                    {
                        exetask.FID_Ok = false;
                        DALadBlock.BuildThumbLoad(list, exectx, j, exetask.RID);
                    }
                }
                else
                if (i.DataContext is IStBlockVariable)
                {
                    // Block-local variables are addressed by the stack offset found in
                    // ST_LocalOffsets and emitted as a DALoadLocalST relative to exectx.Spi.
                    IStBlockVariable j = i.DataContext as IStBlockVariable;
                    string reg = null;
                    int offset = 0;
                    // Local block variables with no offset assigned in ST_LocalOffsets emit no
                    // load, but StDataType is still set.
                    if (j.Core != null && exectx.ST_LocalOffsets.TryGetValue(j.Core, out offset))
                    {
                        if (j.Core.DataType?.IsReal() == true)
                        {
                            exetask.FID_Ok = true;
                            reg = "s" + exetask.FID.ToString();
                        }
                        else
                        {
                            exetask.FID_Ok = false;
                            reg = "r" + exetask.RID.ToString();
                        }
                        DALoadLocalST thumb = new DALoadLocalST(reg, j, offset, exectx.Spi);
                        exectx.Add(list, thumb);
                    }
                }
                // The name's declared type is recorded even when no load was emitted.
                this.stdatatype = i.Type.DataType.Text;
            }else
            if (this.core is IStExpr)
            {
                IStExpr expr = this.core as IStExpr;
                // Control nodes are statements, not values, so they load nothing and StDataType is
                // left unchanged.
                if (expr is IStControl) goto FINISH;

                switch (expr.Oper.E)
                {
                    // QuotationMark is an assignment chain. The rightmost child is evaluated
                    // first, then each target to its left stores it, right to left, each converted
                    // from the type of the child to its right. The result type is the leftmost
                    // target's type.
                    case Enum_StOper.None:
                        {
                            // Trace for a := b := 5 with children [a, b, 5]: load 5 into exetask;
                            // save into b, converting from 5's type; save into a, converting from
                            // b's type. StDataType becomes a's type, and the value stays in the
                            // register.
                            for (int i = expr.Count - 1; i >= 0; i--)
                            {
                                if (i == expr.Count - 1)
                                {
                                    this.children[i].RegisterLoad(list, exectx, exetask);
                                }
                                else
                                {
                                    this.children[i].RegisterSave(list, exectx, exetask, this.children[i + 1].StDataType);
                                }
                            }
                            this.stdatatype = this.children[0].StDataType;
                        }
                        break;
                    case Enum_StOper.Jump:
                        {
                            // A type conversion call only evaluates its argument at child 1. The
                            // Source and Target types are read here but not applied. The actual
                            // conversion is left to whichever later store or calculation sees the
                            // new StDataType.
                            if(expr.DataContext is IStDataTypeConvert)
                            {
                                IStDataTypeConvert convert = expr.DataContext as IStDataTypeConvert;
                                string datatype1 = convert.Source?.Text;
                                string datatype2 = convert.Target?.Text;
                                // In a call expression, child 0 is the callee and the arguments
                                // start at index 1.
                                DAStBlock innerregister = this.children[1];
                                innerregister.RegisterLoad(list, exectx, exetask);
                            }
                            else
                            if(expr.DataContext is IStInlineMethod)
                            {
                                // Inline methods are expanded in place. Each case reads its
                                // arguments starting at child 1.
                                IStInlineMethod method = expr.DataContext as IStInlineMethod;
                                switch (method.E)
                                {
                                    case Enum_StInlineMethod.abs:
                                        {
                                            // abs picks a ladder unit by type: ABSF for REAL on
                                            // the s-register, ABSD for types wider than 2 bytes,
                                            // and ABS otherwise. So a 4-byte DINT uses ABSD and a
                                            // 2-byte INT uses ABS.
                                            if (expr.Type.DataType.IsReal())
                                            {
                                                exetask.FID_Ok = true;
                                                DAStBlock innerregister = this.children[1];
                                                innerregister.RegisterLoad(list, exectx, exetask);
                                                LadUnitType type = LadUnitType.Get(Enum_ILadUnitType.ABSF);
                                                // The ladder unit only serves as the template for
                                                // DAStVirtualLadUnit, and it is disposed once its
                                                // instructions are built.
                                                using (var unit = LadUnit.Create(null, type))
                                                {
                                                    DAStVirtualLadUnit virtualunit = new DAStVirtualLadUnit(unit);
                                                    // Both unit parameters name the same register, so
                                                    // the unit reads its input and writes its result in
                                                    // place.
                                                    virtualunit.Items.Add(new DAStVirtualLadVal(virtualunit, 0, exetask.FID, type[0]));
                                                    virtualunit.Items.Add(new DAStVirtualLadVal(virtualunit, 0, exetask.FID, type[1]));
                                                    DALadBlock.BuildThumb(list, exectx, exetask, virtualunit, Enum_ILadUnitType.ABSF);
                                                }
                                            }
                                            else
                                            if(expr.Type.DataType.MemoryOccupied > 2)
                                            {
                                                exetask.FID_Ok = false;
                                                DAStBlock innerregister = this.children[1];
                                                innerregister.RegisterLoad(list, exectx, exetask);
                                                LadUnitType type = LadUnitType.Get(Enum_ILadUnitType.ABSD);
                                                using (var unit = LadUnit.Create(null, type))
                                                {
                                                    DAStVirtualLadUnit virtualunit = new DAStVirtualLadUnit(unit);
                                                    virtualunit.Items.Add(new DAStVirtualLadVal(virtualunit, 0, exetask.RID, type[0]));
                                                    virtualunit.Items.Add(new DAStVirtualLadVal(virtualunit, 0, exetask.RID, type[1]));
                                                    DALadBlock.BuildThumb(list, exectx, exetask, virtualunit, Enum_ILadUnitType.ABSD);
                                                }
                                            }
                                            else
                                            {
                                                exetask.FID_Ok = false;
                                                DAStBlock innerregister = this.children[1];
                                                innerregister.RegisterLoad(list, exectx, exetask);
                                                LadUnitType type = LadUnitType.Get(Enum_ILadUnitType.ABS);
                                                using (var unit = LadUnit.Create(null, type))
                                                {
                                                    DAStVirtualLadUnit virtualunit = new DAStVirtualLadUnit(unit);
                                                    virtualunit.Items.Add(new DAStVirtualLadVal(virtualunit, 0, exetask.RID, type[0]));
                                                    virtualunit.Items.Add(new DAStVirtualLadVal(virtualunit, 0, exetask.RID, type[1]));
                                                    DALadBlock.BuildThumb(list, exectx, exetask, virtualunit, Enum_ILadUnitType.ABS);
                                                }
                                            }
                                        }
                                        break;
                                    case Enum_StInlineMethod.LIMIT:
                                        {
                                            // LIMIT passes the value in exetask and the second
                                            // argument in a scratch register. The result is
                                            // written back to exetask's register as the third unit
                                            // operand.
                                            DAStBlock innerregister = this.children[1];
                                            innerregister.RegisterLoad(list, exectx, exetask);
                                            DALadExeTask exetask_child = exetask.AllocRegister(list, exectx, OtherASM_RegisterFunction.STInt);
                                            DAStBlock innerregister1 = this.children[2];
                                            innerregister1.RegisterLoad(list, exectx, exetask_child);
                                            LadUnitType type = LadUnitType.Get(Enum_ILadUnitType.LIMIT);
                                            using (var unit = LadUnit.Create(null, type))
                                            {
                                                DAStVirtualLadUnit virtualunit = new DAStVirtualLadUnit(unit);
                                                virtualunit.Items.Add(new DAStVirtualLadVal(virtualunit, 0, exetask.RID, type[0]));
                                                virtualunit.Items.Add(new DAStVirtualLadVal(virtualunit, 0, exetask_child.RID, type[1]));
                                                virtualunit.Items.Add(new DAStVirtualLadVal(virtualunit, 0, exetask.RID, type[2]));
                                                DALadBlock.BuildThumb(list, exectx, exetask, virtualunit, Enum_ILadUnitType.LIMIT);
                                            }
                                            // The second argument's scratch register is released
                                            // as soon as the unit code is built.
                                            exetask.DeallocRegister(list, exectx, exetask_child);
                                        }
                                        break;
                                    case Enum_StInlineMethod.get_date_time:
                                        {
                                            var other = Common.App.MC.Pro.Para.Other;
                                            // r0 is reserved because the call passes the RTC-BCD
                                            // flag in r0 (1 or 0) and returns its result there.
                                            // The result is copied into the task register before
                                            // r0 is released.
                                            exectx.UsingRegisterBegin(list, "r0");
                                            DAThumb thumb = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.S, Enum_DAThumb_Condition.None);
                                            thumb.Operands.Add("r0");
                                            thumb.Operands.Add("#" + (other.IsRTCBCD ? 1 : 0).ToString());
                                            exectx.Add(list, thumb);
                                            thumb = new DAThumb(Enum_DAThumb.BL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                            thumb.Operands.Add("_get_date_time");
                                            exectx.Add(list, thumb);
                                            thumb = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                            thumb.Operands.Add("r" + exetask.RID.ToString());
                                            thumb.Operands.Add("r0");
                                            exectx.Add(list, thumb);
                                            exectx.UsingRegisterEnd(list, "r0");
                                        }
                                        break;
                                }
                            }else
                            if (expr.DataContext is ILadUnit)
                            {
                                // A function-block call reuses the ladder code generator. A
                                // DAStVirtualLadUnit wraps the unit, and its EN and parameters are
                                // bound to the child blocks through DAStExprVal wrappers that
                                // share exetask.
                                ILadUnit unit = expr.DataContext as ILadUnit;
                                ILadUnitType type = unit.Type;
                                DAStVirtualLadUnit virtualunit = new DAStVirtualLadUnit(unit);
                                // Function-block call: child 1 drives EN, and children 2 and
                                // beyond map to unit parameters 0 and up.
                                DAStExprVal virtualen = new DAStExprVal(virtualunit, -1, exetask, this.children[1], new LadValType(Enum_ILadValType.En, "EN") { Dat = ValDataType.Bool });
                                // hascondition starts as the unit type's own flag. It decides
                                // whether an EN test with CBZ wraps the unit code.
                                bool hascondition = type.CTypeFinal.HasCondition;
                                {
                                    string exitlabel = string.Empty;
                                    {
                                        // A unit whose final C parameter types include a
                                        // conditional branch, conditional method call or control
                                        // coil handles EN=false itself. For these, the outer CBZ
                                        // skip is disabled.
                                        foreach (var c in type.CTypeFinal)
                                        {
                                            //以下指令可允许EN=false, 且跳过当前运算指令的执行
                                            if ((c.E & Enum_ILadUnitCPara.EnableCondition) != 0)
                                            {
                                                hascondition = false;
                                            }
                                            // The loop stops as soon as hascondition is false, so
                                            // a unit that starts with false is not scanned at all.
                                            if (!hascondition)
                                                break;
                                        }
                                    }
                                    virtualunit.EN = virtualen;
                                    // Child i maps to parameter i-2. So child 2 binds parameter 0
                                    // and child 4 binds parameter 2, while child 0 is the callee
                                    // and child 1 is EN.
                                    for (int i = 2; i < this.children.Count(); i++)
                                    {
                                        DAStExprVal virtualval = new DAStExprVal(virtualunit, i - 2, exetask, this.children[i], type[i - 2]);
                                        virtualunit.Items.Add(virtualval);
                                    }
                                    if(hascondition)
                                    {
                                        exitlabel = string.Format(".L{0}", exectx.UsedLabels++);
                                        // EN is loaded into exetask's register (through its own
                                        // ExeTask) and tested there. If it is zero, the whole unit
                                        // body is skipped.
                                        virtualen.StBlock.RegisterLoad(list, exectx, virtualen.ExeTask);
                                        DAThumb beqlabel = new DAThumb(Enum_DAThumb.CBZ, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                        beqlabel.Operands.Add("r" + exetask.RID.ToString());
                                        beqlabel.Operands.Add(exitlabel);
                                        exectx.Add(list, beqlabel);
                                    }
                                    // The unit code is built with the parameters bound above. When
                                    // CBZ skips, none of it runs.
                                    DALadBlock.BuildThumb(list, exectx, exetask, virtualunit, type.E);
                                    if (hascondition)
                                    {
                                        // The skip target sits directly after the unit code.
                                        DAThumb l = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                        l.Operands.Add(exitlabel);
                                        exectx.Add(list, l);
                                    }
                                }
                            }
                        }
                        break;
                    // Indexed access base[index]. For ladder memory, the element step in bytes
                    // comes from the store. It is Arg*4 for Vz access, and the data size when
                    // neither of these holds: the base is Z with index >= 200, or the base
                    // defaults to BIT. Any other case keeps 4. A constant index on global memory
                    // is resolved at compile time to the element's store name and loaded directly.
                    case Enum_StOper.Address:
                        {
                            // Ladder memory base: the element is located either at compile time
                            // from a constant index, or at run time from the base address, the
                            // index and the step.
                            if ((this.children[0]?.Core as IStExpr)?.DataContext is ILadVal)
                            {
                                ILadVal val = (this.children[0].Core as IStExpr).DataContext as ILadVal;
                                DAThumb thumb = null;
                                // Without a store, nothing is emitted and StDataType keeps its
                                // previous value.
                                if (val.Store == null) goto FINISH;

                                int step = 4;
                                if(val.Store != null && val.Store.Bas != null && val.Store.Dat != null && val.Store.Acc?.E != Enum_IValAccessType.Normal)
                                {
                                    if (val.Store.Acc?.E == Enum_IValAccessType.Vz)
                                    {
                                        // Vz access uses Arg elements of 4 bytes each, so Arg 2
                                        // gives a step of 8.
                                        step = val.Store.Arg * 4;
                                    }
                                    else
                                    if ((val.Store.Bas.E != Enum_IValBaseType.Z || val.Store.Idx < 200) && val.Store.Bas.DefaultDataType.E != Enum_IValDataType.BOOL)
                                    {
                                        step = val.Store.Dat.SizeOf;
                                    }
                                }
                                if(this.children[1].Core is IStConst)
                                {
                                    // Only stores whose parent is neither an ILadArgVal nor an
                                    // ILadLocalVal are folded. Arguments and locals take the
                                    // run-time path even with a constant index.
                                    if((val.Store?.Parent as ILadArgVal) == null && (val.Store?.Parent as ILadLocalVal) == null)
                                    {
                                        IStConst indexconst = this.children[1].Core as IStConst;
                                        // The element's store is looked up at Idx + index*step.
                                        // For example, base index 100 with constant index 3 and
                                        // step 2 addresses 106.
                                        IValStore store = Common.App.VS.GetInfo(val.Store.Bas, val.Store.Idx + indexconst.GetInt() * step, val.Store.Acc, val.Store.Arg, false).GetStore(val.Store.Vzb, val.Store.Vzi, val.Store.Dat, val.Store.Acc, val.Store.Arg, false);
                                        {
                                            // val.Text is swapped temporarily so that the load
                                            // helpers address the computed element. It is always
                                            // restored in finally, even if the load throws.
                                            string text = val.Text;
                                            // Any exception from the load helpers is caught and
                                            // dropped. The finally block still restores val.Text,
                                            // and StDataType is still set below.
                                            try
                                            {
                                                val.Text = store.ShowName;
                                                if (val.Type?.Dat?.E == Enum_IValDataType.FLOAT)
                                                {
                                                    exetask.FID_Ok = true;
                                                    DALadBlock.BuildThumbLoadSi(list, exectx, val, exetask.RID, exetask.FID);
                                                }
                                                else
                                                {
                                                    exetask.FID_Ok = false;
                                                    DALadBlock.BuildThumbLoad(list, exectx, val, exetask.RID);
                                                }
                                            }
                                            catch (Exception)
                                            {

                                            }
                                            finally
                                            {
                                                val.Text = text;
                                            }
                                            this.stdatatype = ((this.children[0].Core as IStName)?.Type?.DataType?.Text) ?? this.children[0].StDataType;
                                            goto FINISH;
                                        }
                                    }
                                }

                                // Load width by element type: BOOL is a byte only on RT1061
                                // devices, WORD a sign-extending halfword, UWORD and ENUM a
                                // zero-extending halfword, and anything else a full word.
                                Enum_DAThumb_Size size = Enum_DAThumb_Size.Default;
                                switch (val.Store.Dat.E)
                                {
                                    case Enum_IValDataType.BOOL: 
                                        if(Common.App.MC.Pro.Device.IsRT1061)
                                        {
                                            size = Enum_DAThumb_Size.B;
                                        }
                                        break;
                                    case Enum_IValDataType.WORD:
                                        size = Enum_DAThumb_Size.SH;
                                        break;
                                    case Enum_IValDataType.UWORD:
                                    case Enum_IValDataType.ENUM:
                                        size = Enum_DAThumb_Size.H;
                                        break;
                                }

                                // Otherwise the element address is computed at run time: the base
                                // address goes into exetask, plus index*step.
                                this.children[0].RegisterLoadAddress(list, exectx, exetask, "DINT");
                                // The base address is an integer in the r-register, whatever the
                                // element type.
                                exetask.FID_Ok = false;
                                bool indexdirectionlessoffset = false;
                                int indexoffset = 0;
                                // A constant offset folds into the load's immediate when it fits
                                // the addressing range: 0..4095 by default, or -2048..2047 when
                                // OtherASM is present. For example, index 3 with step 4 gives #12.
                                if (this.children[1].Core is IStConst)
                                {
                                    // Index 2000 with step 4 gives 8000, outside both ranges, so
                                    // the index is added at run time instead. A negative offset
                                    // folds only when OtherASM is present.
                                    indexoffset = (this.children[1].Core as IStConst).GetInt() * step;
                                    if(exectx.OtherASM == null)
                                    {
                                        if (indexoffset >= 0 && indexoffset <= 4095)
                                            indexdirectionlessoffset = true;
                                    }
                                    else
                                    {
                                        if (indexoffset >= -2048 && indexoffset <= 2047)
                                            indexdirectionlessoffset = true;
                                    }
                                }

                                if (indexdirectionlessoffset)
                                {
                                    if (val.Type?.Dat?.E == Enum_IValDataType.FLOAT)
                                    {
                                        // REAL elements go into the s-register, addressed through
                                        // the r-register that holds the base.
                                        thumb = new DAThumb(Enum_DAThumb.VLDR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                        thumb.Operands.Add("s" + exetask.FID.ToString());
                                        thumb.Operands.Add(string.Format("[r{0}, #{1}]", exetask.RID, indexoffset));
                                        thumb.Comment = string.Format("Load {0}", this.core.ToString());
                                        exectx.Add(list, thumb);
                                        exetask.FID_Ok = true;
                                    }
                                    else
                                    {
                                        thumb = new DAThumb(Enum_DAThumb.LDR, size, Enum_DAThumb_Condition.None);
                                        thumb.Operands.Add("r" + exetask.RID.ToString());
                                        thumb.Operands.Add(string.Format("[r{0}, #{1}]", exetask.RID, indexoffset));
                                        thumb.Comment = string.Format("Load {0}", this.core.ToString());
                                        exectx.Add(list, thumb);
                                        exetask.FID_Ok = false;
                                    }
                                }
                                else
                                {
                                    // Step 1 adds the index directly. Other steps shift the index
                                    // left by 2 for step 4, by 1 for step 2, and by 3 for any
                                    // other value, then add it.
                                    if(step == 1)
                                    {
                                        // Step 1 needs no scaling. The index is combined into the
                                        // address with Calculate's Add, which can itself use the
                                        // immediate form for a small constant.
                                        this.children[1].Calculate(list, exectx, exetask, Enum_StOper.Add, "DINT");
                                    }
                                    else
                                    {
                                        // Larger steps load the index into a scratch register,
                                        // scale it with LSL and add it to the base. For example,
                                        // with step 4 and the index in r5: LSL r5, r5, #2, then
                                        // ADD r(base), r5.
                                        DALadExeTask task = exetask.AllocRegister(list, exectx, OtherASM_RegisterFunction.STInt);
                                        this.children[1].RegisterLoad(list, exectx, task);
                                        thumb = new DAThumb(Enum_DAThumb.LSL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                        thumb.Operands.Add("r" + task.RID.ToString());
                                        thumb.Operands.Add("r" + task.RID.ToString());
                                        thumb.Operands.Add("#" + ((step == 4) ? 2 : ((step == 2) ? 1 : 3)));
                                        exectx.Add(list, thumb);
                                        thumb = new DAThumb(Enum_DAThumb.ADD, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                        thumb.Operands.Add("r" + exetask.RID.ToString());
                                        thumb.Operands.Add("r" + task.RID.ToString());
                                        exectx.Add(list, thumb);
                                        exetask.DeallocRegister(list, exectx, task);
                                    }

                                    string branchlabel = null;
                                    // Global memory addresses pass through a range-check routine,
                                    // one per distinct MemoryProtectTask. It is expected to clear
                                    // the address register when the address is out of range, and
                                    // CBZ then skips the load.
                                    if (!val.Store.IsArgument && !val.Store.IsLocal)
                                    {
                                        MemoryProtectTask mptask;
                                        string usingreg = exectx.UsingRegisterBegin_FreeOnly(list);
                                        {
                                            mptask = new MemoryProtectTask();
                                            branchlabel = string.Format(".L{0}", exectx.UsedLabels++);
                                            mptask.Range = val.Store.Bas.E;
                                            mptask.RiAddress = exetask.RID;
                                            // A spare register, if any, is passed to the check
                                            // routine as scratch. -1 means none was free.
                                            mptask.RiTempory = string.IsNullOrEmpty(usingreg) ? -1 : int.Parse(usingreg.SafeSub(1));
                                            mptask.IsCANModuleOutput = false;
                                            mptask.IsNotAssertAddress = false;
                                        }
                                        // Each check task is recorded in exectx.MpTasks at most
                                        // once, as judged by Contains.
                                        if (!exectx.MpTasks.Contains(mptask))
                                        {
                                            exectx.MpTasks.Add(mptask);
                                        }
                                        thumb = new DAThumb(Enum_DAThumb.BL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                        thumb.Operands.Add(mptask.ToString());
                                        exectx.Add(list, thumb);
                                        if (!string.IsNullOrEmpty(usingreg))
                                        {
                                            // The scratch register is released right after the
                                            // call and before CBZ, which only reads the address
                                            // register.
                                            exectx.UsingRegisterEnd(list, usingreg);
                                        }
                                        thumb = new DAThumb(Enum_DAThumb.CBZ, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                        thumb.Operands.Add("r" + exetask.RID.ToString());
                                        thumb.Operands.Add(branchlabel);
                                        exectx.Add(list, thumb);
                                    }
                                    if (val.Type?.Dat?.E == Enum_IValDataType.FLOAT)
                                    {
                                        thumb = new DAThumb(Enum_DAThumb.VLDR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                        thumb.Operands.Add("s" + exetask.FID.ToString());
                                        thumb.Operands.Add(string.Format("[r{0}]", exetask.RID));
                                        thumb.Comment = string.Format("Load {0}", this.core.ToString());
                                        exectx.Add(list, thumb);
                                        exetask.FID_Ok = true;
                                    }
                                    else
                                    {
                                        thumb = new DAThumb(Enum_DAThumb.LDR, size, Enum_DAThumb_Condition.None);
                                        thumb.Operands.Add("r" + exetask.RID.ToString());
                                        thumb.Operands.Add(string.Format("[r{0}]", exetask.RID));
                                        thumb.Comment = string.Format("Load {0}", this.core.ToString());
                                        exectx.Add(list, thumb);
                                        exetask.FID_Ok = false;
                                    }
                                    // CBZ lands here, after the load. On that path the address
                                    // register is zero, so an integer element reads as 0.
                                    if (!string.IsNullOrEmpty(branchlabel))
                                    {
                                        thumb = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                        thumb.Operands.Add(branchlabel);
                                        exectx.Add(list, thumb);
                                    }
                                }
                                this.stdatatype = ((this.children[0].Core as IStName)?.Type?.DataType?.Text) ?? this.children[0].StDataType;
                            }else
                            if ((this.children[0]?.Core as IStExpr)?.DataContext is IStBlockVariable)
                            {
                                // Local array base: the address comes from the local's stack
                                // offset, and the element width comes from the array's element
                                // type.
                                IStBlockVariable val = (this.children[0].Core as IStExpr).DataContext as IStBlockVariable;
                                int offset = 0;
                                // An unmapped local emits nothing and leaves StDataType unchanged.
                                if (val.Core == null || !exectx.ST_LocalOffsets.TryGetValue(val.Core, out offset))
                                {
                                    goto FINISH;
                                }

                                DAThumb thumb = null;
                                IStDataType datatype = val.Core.DataType;
                                // For local arrays the element type decides the step and the load
                                // width. Unsigned types of 1 and 2 bytes zero-extend, and signed
                                // ones sign-extend.
                                if (datatype is IStDataTypeArray)
                                    datatype = (datatype as IStDataTypeArray).Of;
                                // The step defaults to 4 when the element type is unknown. A
                                // 2-byte signed element gives step 2 and a sign-extending halfword
                                // load, and a 1-byte unsigned one gives step 1 and a
                                // zero-extending byte load.
                                int step = 4;
                                bool unsigned = false;
                                if(datatype != null)
                                {
                                    step = datatype.MemoryOccupied;
                                    unsigned = datatype.IsUnsigned();
                                }
                                Enum_DAThumb_Size size = Enum_DAThumb_Size.Default;
                                switch (step)
                                {
                                    case 1: 
                                        if (unsigned) size = Enum_DAThumb_Size.B;
                                        else size = Enum_DAThumb_Size.SB;
                                        break;
                                    case 2:
                                        if (unsigned) size = Enum_DAThumb_Size.H;
                                        else size = Enum_DAThumb_Size.SH;
                                        break;
                                }
                                {
                                    // The local's base address is computed into exetask's
                                    // r-register relative to exectx.Spi.
                                    DALoadLocalSTAddress l = new DALoadLocalSTAddress("r" + exetask.RID.ToString(), val, offset, exectx.Spi);
                                    exectx.Add(list, l);
                                }
                                bool indexdirectionlessoffset = false;
                                int indexoffset = 0;
                                if (this.children[1].Core is IStConst)
                                {
                                    indexoffset = (this.children[1].Core as IStConst).GetInt() * step;
                                    if (exectx.OtherASM == null)
                                    {
                                        if (indexoffset >= 0 && indexoffset <= 4095)
                                            indexdirectionlessoffset = true;
                                    }
                                    else
                                    {
                                        if (indexoffset >= -2048 && indexoffset <= 2047)
                                            indexdirectionlessoffset = true;
                                    }
                                }

                                if (indexdirectionlessoffset)
                                {
                                    if (datatype != null && datatype.IsReal())
                                    {
                                        thumb = new DAThumb(Enum_DAThumb.VLDR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                        thumb.Operands.Add("s" + exetask.FID.ToString());
                                        thumb.Operands.Add(string.Format("[r{0}, #{1}]", exetask.RID, indexoffset));
                                        thumb.Comment = string.Format("Load {0}", this.core.ToString());
                                        exectx.Add(list, thumb);
                                        exetask.FID_Ok = true;
                                    }
                                    else
                                    {
                                        thumb = new DAThumb(Enum_DAThumb.LDR, size, Enum_DAThumb_Condition.None);
                                        thumb.Operands.Add("r" + exetask.RID.ToString());
                                        thumb.Operands.Add(string.Format("[r{0}, #{1}]", exetask.RID, indexoffset));
                                        thumb.Comment = string.Format("Load {0}", this.core.ToString());
                                        exectx.Add(list, thumb);
                                        exetask.FID_Ok = false;
                                    }
                                }
                                else
                                {
                                    // Unlike ladder memory, local arrays get no range-check call
                                    // before the load.
                                    if (step == 1)
                                    {
                                        this.children[1].Calculate(list, exectx, exetask, Enum_StOper.Add, "DINT");
                                    }
                                    else
                                    {
                                        DALadExeTask task = exetask.AllocRegister(list, exectx, OtherASM_RegisterFunction.STInt);
                                        this.children[1].RegisterLoad(list, exectx, task);
                                        thumb = new DAThumb(Enum_DAThumb.LSL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                        thumb.Operands.Add("r" + task.RID.ToString());
                                        thumb.Operands.Add("r" + task.RID.ToString());
                                        thumb.Operands.Add("#" + ((step == 4) ? 2 : ((step == 2) ? 1 : 3)));
                                        exectx.Add(list, thumb);
                                        thumb = new DAThumb(Enum_DAThumb.ADD, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                        thumb.Operands.Add("r" + exetask.RID.ToString());
                                        thumb.Operands.Add("r" + task.RID.ToString());
                                        exectx.Add(list, thumb);
                                        exetask.DeallocRegister(list, exectx, task);
                                    }
                                    
                                    if (datatype != null && datatype.IsReal())
                                    {
                                        thumb = new DAThumb(Enum_DAThumb.VLDR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                        thumb.Operands.Add("s" + exetask.FID.ToString());
                                        thumb.Operands.Add(string.Format("[r{0}]", exetask.RID));
                                        thumb.Comment = string.Format("Load {0}", this.core.ToString());
                                        exectx.Add(list, thumb);
                                        exetask.FID_Ok = true;
                                    }
                                    else
                                    {
                                        thumb = new DAThumb(Enum_DAThumb.LDR, size, Enum_DAThumb_Condition.None);
                                        thumb.Operands.Add("r" + exetask.RID.ToString());
                                        thumb.Operands.Add(string.Format("[r{0}]", exetask.RID));
                                        thumb.Comment = string.Format("Load {0}", this.core.ToString());
                                        exectx.Add(list, thumb);
                                        exetask.FID_Ok = false;
                                    }
                                }
                            }
                        }
                        break;
                    case Enum_StOper.Neg:
                    // Neg on a float subtracts the value from zero. On an integer, MVN gives the
                    // bitwise complement, which is -x-1, not -x. Not uses the BG14 ladder unit on
                    // the loaded value.
                    case Enum_StOper.Not:
                        {
                            this.children[0].RegisterLoad(list, exectx, exetask);
                            switch (expr.Oper.E)
                            {
                                case Enum_StOper.Neg:
                                    // FID_Ok, as left by the operand load, decides between float
                                    // and integer negation.
                                    if(exetask.FID_Ok)
                                    {
                                        // OtherASM may supply its own float negation. The built-in
                                        // form subtracts the value from #0 in place.
                                        if(exectx.OtherASM == null || !exectx.OtherASM.INV_float(list, exectx, "s" + exetask.FID.ToString(), "s" + exetask.FID.ToString()))
                                        {
                                            DAThumb thumb = new DAThumb(Enum_DAThumb.VSUB_F32, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                            thumb.Operands.Add("s" + exetask.FID.ToString());
                                            thumb.Operands.Add("#0");
                                            thumb.Operands.Add("s" + exetask.FID.ToString());
                                            exectx.Add(list, thumb);
                                        }
                                    }
                                    else
                                    {
                                        // OtherASM may supply its own integer negation. MVN is
                                        // emitted only when it declines.
                                        if (exectx.OtherASM == null || !exectx.OtherASM.INV_int(list, exectx, "r" + exetask.RID.ToString(), "r" + exetask.RID.ToString()))
                                        {
                                            DAThumb thumb = new DAThumb(Enum_DAThumb.MVN, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                            thumb.Operands.Add("r" + exetask.RID.ToString());
                                            thumb.Operands.Add("r" + exetask.RID.ToString());
                                            exectx.Add(list, thumb);
                                        }
                                    }
                                    break;
                                case Enum_StOper.Not:
                                    {
                                        DALadBlock.BuildThumb(list, exectx, exetask, new LadUnit(null, LadUnitType.Get(Enum_ILadUnitType.INV)), Enum_ILadUnitType.INV);
                                    }
                                    break;
                            }
                            // Neg and Not keep the operand's type.
                            this.stdatatype = this.children[0].StDataType;
                        }
                        break;
                    // Binary and n-ary operators are evaluated left to right. The first operand is
                    // loaded, and each later operand is combined into exetask using the type of
                    // the operand before it. The final type is that of the last child.
                    default:
                        // Trace for a + b + c with three children: load a; add b with a's type as
                        // the left type; add c with b's type as the left type. The second add
                        // therefore uses the combined type that Calculate stored on b.
                        for(int i = 0; i < expr.Count; i++)
                        {
                            if(i == 0)
                            {
                                this.children[i].RegisterLoad(list, exectx, exetask);
                            }
                            else
                            {
                                // Calculate overwrites the operand's StDataType with the combined
                                // result type. That is why the type read from the previous child
                                // is the running type, not that child's own declared type.
                                this.children[i].Calculate(list, exectx, exetask, expr.Oper.E, this.children[i - 1].StDataType);
                            }
                        }
                        this.stdatatype = this.children.LastOrDefault().StDataType;
                        break;
                }
            }
            FINISH: ;
        }

        /// <summary>
        /// 如果只有一个IStConst, 则判定为立即数寻址
        /// </summary>
        public unsafe void RegisterLoadAddress(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask exetask, string datatype)
        {
            if (exectx.OtherASM?.ST_RegisterLoadAddress(list, this, exectx, exetask) ?? false) goto FINISH;

            // Addresses are always integers, so the s-register is marked unused up front.
            exetask.FID_Ok = false;
            if (this.core is IStName)
            {
                IStName i = this.core as IStName;
                if (i.DataContext is ILadVal)
                {
                    ILadVal j = i.DataContext as ILadVal;
                    // For a ladder name, the register receives the variable's address rather than
                    // its value.
                    DALadBlock.BuildThumbAddress(list, exectx, j, exetask.RID);
                }else
                if(i.DataContext is IStBlockVariable)
                {
                    IStBlockVariable j = i.DataContext as IStBlockVariable;
                    string reg = "r" + exetask.RID.ToString();
                    int offset = 0;
                    // An unmapped local emits nothing, yet StDataType is still set to UDINT below.
                    if (j.Core != null && exectx.ST_LocalOffsets.TryGetValue(j.Core, out offset))
                    {
                        DALoadLocalSTAddress thumb = new DALoadLocalSTAddress(reg, j, offset, exectx.Spi);
                        exectx.Add(list, thumb);
                    }
                }
                // Any name reports UDINT, because the register now holds an address.
                this.stdatatype = "UDINT";
            }else
            if(this.core is IStConst)
            {
                IStConst i = this.core as IStConst;
                if(i.Type?.DataType?.IsReal() == true)
                {
                    // Constants are moved with MOV_CONST_ADDRESS into the r-register. When the
                    // caller wants REAL, the float's bit pattern is written as an unsigned number,
                    // so 1.5f gives #1069547520.
                    if(datatype == "REAL")
                    {
                        DAThumb thumb = new DAThumb(Enum_DAThumb.MOV_CONST_ADDRESS, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                        float data = i.GetFloat();
                        uint v = *(uint*)&data;
                        thumb.Operands.Add("r" + exetask.RID.ToString());
                        thumb.Operands.Add(string.Format("#{0}", v));
                        exectx.Add(list, thumb);
                        exetask.FID_Ok = false;
                    }
                    else
                    {
                        DAThumb thumb = new DAThumb(Enum_DAThumb.MOV_CONST_ADDRESS, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                        // A REAL constant used where a non-REAL is wanted is truncated toward
                        // zero. For example, 2.7 becomes #2.
                        int v = (int)i.GetFloat();
                        thumb.Operands.Add("r" + exetask.RID.ToString());
                        thumb.Operands.Add(string.Format("#{0}", v));
                        exectx.Add(list, thumb);
                        exetask.FID_Ok = false;
                    }
                }else
                {
                    if (datatype == "REAL")
                    {
                        DAThumb thumb = new DAThumb(Enum_DAThumb.MOV_CONST_ADDRESS, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                        // An integer constant wanted as REAL is first converted to float, so 3 is
                        // emitted as the bits of 3.0f, #1077936128.
                        float data = i.GetInt();
                        uint v = *(uint*)&data;
                        thumb.Operands.Add("r" + exetask.RID.ToString());
                        thumb.Operands.Add(string.Format("#{0}", v));
                        exectx.Add(list, thumb);
                        exetask.FID_Ok = false;
                    }
                    else
                    {
                        DAThumb thumb = new DAThumb(Enum_DAThumb.MOV_CONST_ADDRESS, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                        // Otherwise the integer is reinterpreted as unsigned, so -1 appears as
                        // #4294967295.
                        uint v = (uint)i.GetInt();
                        thumb.Operands.Add("r" + exetask.RID.ToString());
                        thumb.Operands.Add(string.Format("#{0}", v));
                        exectx.Add(list, thumb);
                        exetask.FID_Ok = false;
                    }
                }
                // StDataType is the constant's own type, not the datatype the caller requested.
                this.stdatatype = i.Type.DataType.Text;
            }else
            {
                // Any other node falls back to loading its value, so the caller gets a value
                // rather than an address.
                this.RegisterLoad(list, exectx, exetask);
            }
            FINISH: ;
        }

        /// <summary>
        /// Loads a ladder name's index value with the given delta through BuildThumbIndex. Any
        /// other expression is evaluated and then has delta added.
        /// </summary>
        public void RegisterLoadIndex(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask exetask, int delta)
        {
            if (exectx.OtherASM?.ST_RegisterLoadIndex(list, this, exectx, exetask, delta) ?? false) goto FINISH;

            exetask.FID_Ok = false;
            if (this.core is IStName)
            {
                IStName i = this.core as IStName;
                if (i.DataContext is ILadVal)
                {
                    ILadVal j = i.DataContext as ILadVal;
                    // BuildThumbIndex receives delta directly, so no separate add is emitted for
                    // names.
                    DALadBlock.BuildThumbIndex(list, exectx, j, exetask.RID, delta);
                }
                // Names report UDINT whatever their DataContext. A name that is not a ladder value
                // emits nothing here.
                this.stdatatype = "UDINT";
            }else
            {
                this.RegisterLoad(list, exectx, exetask);
                // A zero delta needs no instruction. Any other value is added as an immediate, so
                // delta 4 adds #4.
                if(delta != 0)
                {
                    DAThumb thumb = new DAThumb(Enum_DAThumb.ADD, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    thumb.Operands.Add("r" + exetask.RID.ToString());
                    thumb.Operands.Add("#" + delta.ToString());
                    thumb.Operands.Add("r" + exetask.RID.ToString());
                    exectx.Add(list, thumb);
                }
            }
            FINISH: ;
        }

        /// <summary>
        /// Stores exetask's value into this node, first converting from datatype to the target's
        /// type. The value stays in exetask afterward, which chained assignments rely on.
        /// </summary>
        public void RegisterSave(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask exetask, string datatype)
        {
            if (exectx.OtherASM?.ST_RegisterSave(list, this, exectx, exetask, datatype) ?? false) goto FINISH;

            if (this.core is IStName)
            {
                IStName i = this.core as IStName;
                if (i.DataContext is ILadVal)
                {
                    ILadVal j = (i.DataContext as ILadVal);
                    // The target's declared type becomes StDataType first. Convert then moves the
                    // value into the register kind that type needs. For example, saving an INT
                    // value into a REAL variable emits a conversion into the s-register.
                    this.stdatatype = i.Type.DataType.Text;
                    DAStBlock.Convert(list, exectx, exetask, datatype, this.stdatatype);
                    // The save helpers need a free register to use as scratch. It is reserved
                    // around the store and released afterward.
                    string usingreg = exectx.UsingRegisterBegin_FreeFirst(list);
                    // Convert has just aligned FID_Ok with the target type, so this picks the
                    // float or the integer store helper to match.
                    if (exetask.FID_Ok)
                    {
                        DALadBlock.BuildThumbSaveSi(list, exectx, j, int.Parse(usingreg.SafeSub(1)), exetask.FID);
                    }
                    else
                    {
                        DALadBlock.BuildThumbSave(list, exectx, j, int.Parse(usingreg.SafeSub(1)), exetask.RID, true);
                    }
                    exectx.UsingRegisterEnd(list, usingreg);
                }else
                if (i.DataContext is IStBlockVariable)
                {
                    IStBlockVariable j = (i.DataContext as IStBlockVariable);
                    string reg = null;
                    int offset = 0;
                    // An unmapped local emits nothing and leaves StDataType unchanged.
                    if (j.Core != null && exectx.ST_LocalOffsets.TryGetValue(j.Core, out offset))
                    {
                        this.stdatatype = i.Type.DataType.Text;
                        DAStBlock.Convert(list, exectx, exetask, datatype, this.stdatatype);
                        if (exetask.FID_Ok)
                        {
                            reg = "s" + exetask.FID.ToString();
                        }
                        else
                        {
                            reg = "r" + exetask.RID.ToString();
                        }
                        // The store goes through a DASaveLocalST at the local's offset from
                        // exectx.Spi, reading whichever register Convert left live.
                        DASaveLocalST thumb = new DASaveLocalST(reg, j, offset, exectx.Spi);
                        exectx.Add(list, thumb);
                    }
                }
            }else
            if (this.core is IStExpr)
            {
                IStExpr expr = this.core as IStExpr;
                if (expr is IStControl) goto FINISH;

                IDevice device = Common.App.MC.Pro.Device;
                // Indexed stores mirror the indexed load path. The address goes into a separate
                // task register so that the value register stays intact.
                if(expr.Oper?.E == Enum_StOper.Address)
                {
                    // Ladder memory element: this mirrors the indexed load, with the same step
                    // rules and the same compile-time folding for constant indexes into global
                    // stores.
                    if ((this.children[0]?.Core as IStExpr)?.DataContext is ILadVal)
                    {
                        ILadVal val = (this.children[0].Core as IStExpr).DataContext as ILadVal;
                        DAThumb thumb = null;

                        if (val.Store != null)
                        {
                            int step = 4;
                            if (val.Store != null && val.Store.Bas != null && val.Store.Dat != null && val.Store.Acc?.E != Enum_IValAccessType.Normal)
                            {
                                if (val.Store.Acc?.E == Enum_IValAccessType.Vz)
                                {
                                    step = val.Store.Arg * 4;
                                }
                                else
                                if ((val.Store.Bas.E != Enum_IValBaseType.Z || val.Store.Idx < 200) && val.Store.Bas.DefaultDataType.E != Enum_IValDataType.BOOL)
                                {
                                    step = val.Store.Dat.SizeOf;
                                }
                            }
                            if (this.children[1].Core is IStConst)
                            {
                                // Folding applies to global stores only, matching the load path.
                                if ((val.Store?.Parent as ILadArgVal) == null && (val.Store?.Parent as ILadLocalVal) == null)
                                {
                                    IStConst indexconst = this.children[1].Core as IStConst;
                                    // Same element lookup as the load. For example, Idx 40 with
                                    // constant index 5 and step 4 gives 60.
                                    IValStore store = Common.App.VS.GetInfo(val.Store.Bas, val.Store.Idx + indexconst.GetInt() * step, val.Store.Acc, val.Store.Arg, false).GetStore(val.Store.Vzb, val.Store.Vzi, val.Store.Dat, val.Store.Acc, val.Store.Arg, false);
                                    {
                                        string text = val.Text;
                                        // A scratch register for the save helper is reserved
                                        // before the try. It is released in finally, together with
                                        // restoring val.Text.
                                        string usingreg = exectx.UsingRegisterBegin_FreeFirst(list);
                                        int _ = int.Parse(usingreg.Substring(1));
                                        try
                                        {
                                            val.Text = store.ShowName;
                                            if (val.Type?.Dat?.E == Enum_IValDataType.FLOAT)
                                            {
                                                // Float elements are stored from the s-register, so
                                                // the value is converted to REAL first. Any other
                                                // element takes DINT, which only moves a float value
                                                // back to the r-register.
                                                DAStBlock.Convert(list, exectx, exetask, datatype, "REAL");
                                                DALadBlock.BuildThumbSaveSi(list, exectx, val, _, exetask.FID);
                                            }
                                            else
                                            {
                                                DAStBlock.Convert(list, exectx, exetask, datatype, "DINT");
                                                DALadBlock.BuildThumbSave(list, exectx, val, _, exetask.RID, true);
                                            }
                                        }
                                        catch (Exception)
                                        {

                                        }
                                        finally
                                        {
                                            exectx.UsingRegisterEnd(list, usingreg);
                                            val.Text = text;
                                        }
                                        this.stdatatype = this.children[0].StDataType;
                                        goto FINISH;
                                    }
                                }
                            }

                            // The value is converted before the address is built, so the stores
                            // below read a value that is already in the right register kind.
                            if (val.Type?.Dat?.E == Enum_IValDataType.FLOAT)
                            {
                                DAStBlock.Convert(list, exectx, exetask, datatype, "REAL");
                            }
                            else
                            {
                                DAStBlock.Convert(list, exectx, exetask, datatype, "DINT");
                            }
                            Enum_DAThumb_Size size = Enum_DAThumb_Size.Default;
                            // The store width follows the element type: halfword for INT, BIN,
                            // WORD and ENUM, and byte for BIT on RT1061 devices only.
                            switch (val.Store?.Dat?.E)
                            {
                                case Enum_IValDataType.BOOL:
                                    if (!device.IsRT1061)
                                        break;
                                    size = Enum_DAThumb_Size.B;
                                    break;
                                case Enum_IValDataType.WORD:
                                case Enum_IValDataType.UWORD:
                                case Enum_IValDataType.ENUM:
                                    size = Enum_DAThumb_Size.H;
                                    break;
                            }
                            DALadExeTask task = exetask.AllocRegister(list, exectx, OtherASM_RegisterFunction.STInt);
                            // The base address goes into the scratch register, which leaves the
                            // value in exetask untouched.
                            this.children[0].RegisterLoadAddress(list, exectx, task, "DINT");
                            bool indexdirectionlessoffset = false;
                            int indexoffset = 0;
                            if (this.children[1].Core is IStConst)
                            {
                                indexoffset = (this.children[1].Core as IStConst).GetInt() * step;
                                if (exectx.OtherASM == null)
                                {
                                    if (indexoffset >= 0 && indexoffset <= 4095)
                                        indexdirectionlessoffset = true;
                                }
                                else
                                {
                                    if (indexoffset >= -2048 && indexoffset <= 2047)
                                        indexdirectionlessoffset = true;
                                }
                            }
                            if (indexdirectionlessoffset)
                            {
                                // FID_Ok, as set by the conversion above, picks STR from the
                                // r-register or VSTR from the s-register.
                                if (!exetask.FID_Ok)
                                {
                                    thumb = new DAThumb(Enum_DAThumb.STR, size, Enum_DAThumb_Condition.None);
                                    thumb.Operands.Add("r" + exetask.RID.ToString());
                                    thumb.Operands.Add(string.Format("[r{0}, #{1}]", task.RID, indexoffset));
                                    thumb.Comment = string.Format("Save {0}", this.core.ToString());
                                    exectx.Add(list, thumb);
                                }
                                else
                                {
                                    thumb = new DAThumb(Enum_DAThumb.VSTR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                    thumb.Operands.Add("s" + exetask.FID.ToString());
                                    thumb.Operands.Add(string.Format("[r{0}, #{1}]", task.RID, indexoffset));
                                    thumb.Comment = string.Format("Save {0}", this.core.ToString());
                                    exectx.Add(list, thumb);
                                }
                            }
                            else
                            {
                                if (step == 1)
                                {
                                    // With step 1, the index is added into the address register
                                    // through Calculate.
                                    this.children[1].Calculate(list, exectx, task, Enum_StOper.Add, "DINT");
                                }
                                else
                                {
                                    // Scaling uses a second scratch register taken from the
                                    // address task. It is released before the range check.
                                    DALadExeTask temp = task.AllocRegister(list, exectx, OtherASM_RegisterFunction.STInt);
                                    this.children[1].RegisterLoad(list, exectx, temp);
                                    thumb = new DAThumb(Enum_DAThumb.LSL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                    thumb.Operands.Add("r" + temp.RID.ToString());
                                    thumb.Operands.Add("r" + temp.RID.ToString());
                                    thumb.Operands.Add("#" + ((step == 4) ? 2 : ((step == 2) ? 1 : 3)));
                                    exectx.Add(list, thumb);
                                    thumb = new DAThumb(Enum_DAThumb.ADD, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                    thumb.Operands.Add("r" + task.RID.ToString());
                                    thumb.Operands.Add("r" + temp.RID.ToString());
                                    exectx.Add(list, thumb);
                                    task.DeallocRegister(list, exectx, temp);
                                }



                                string branchlabel = null;
                                // Only global memory goes through the range check. Argument and
                                // local stores are written without it.
                                if (!val.Store.IsArgument && !val.Store.IsLocal)
                                {
                                    MemoryProtectTask mptask = new MemoryProtectTask();
                                    string usingreg = exectx.UsingRegisterBegin_FreeOnly(list);
                                    {
                                        branchlabel = string.Format(".L{0}", exectx.UsedLabels++);
                                        mptask.Range = val.Store.Bas.E;
                                        mptask.RiAddress = task.RID;
                                        mptask.RiTempory = string.IsNullOrEmpty(usingreg) ? -1 : int.Parse(usingreg.SafeSub(1));
                                        // The range check is told when the target is a CAN module
                                        // output (Y base). Plain addresses, which are neither Vz
                                        // nor array-index, skip the address assertion.
                                        mptask.IsCANModuleOutput = (device != null && device.CANModule && val.Store.Bas.E == Enum_IValBaseType.Y);
                                        mptask.IsNotAssertAddress = (!val.Store.IsVz && !val.Store.IsArrayIndex);
                                    }
                                    if (!exectx.MpTasks.Contains(mptask))
                                    {
                                        exectx.MpTasks.Add(mptask);
                                    }

                                    thumb = new DAThumb(Enum_DAThumb.BL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                    thumb.Operands.Add(mptask.ToString());
                                    exectx.Add(list, thumb);
                                    if (!string.IsNullOrEmpty(usingreg))
                                    {
                                        exectx.UsingRegisterEnd(list, usingreg);
                                    }

                                    // If the check leaves the address register at zero, CBZ skips
                                    // the store and nothing is written.
                                    thumb = new DAThumb(Enum_DAThumb.CBZ, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                    thumb.Operands.Add("r" + task.RID.ToString());
                                    thumb.Operands.Add(branchlabel);
                                    exectx.Add(list, thumb);
                                }
                                if (!exetask.FID_Ok)
                                {
                                    thumb = new DAThumb(Enum_DAThumb.STR, size, Enum_DAThumb_Condition.None);
                                    thumb.Operands.Add("r" + exetask.RID.ToString());
                                    thumb.Operands.Add(string.Format("[r{0}]", task.RID));
                                    thumb.Comment = string.Format("Save {0}", this.core.ToString());
                                    exectx.Add(list, thumb);
                                }
                                else
                                {
                                    thumb = new DAThumb(Enum_DAThumb.VSTR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                    thumb.Operands.Add("s" + exetask.FID.ToString());
                                    thumb.Operands.Add(string.Format("[r{0}]", task.RID));
                                    thumb.Comment = string.Format("Save {0}", this.core.ToString());
                                    exectx.Add(list, thumb);
                                }
                                if (!string.IsNullOrEmpty(branchlabel))
                                {
                                    thumb = new DAThumb(Enum_DAThumb.LABEL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                    thumb.Operands.Add(branchlabel);
                                    exectx.Add(list, thumb);
                                }
                            }
                            // The address register is released on both paths, folded or not.
                            exetask.DeallocRegister(list, exectx, task);
                            this.stdatatype = this.children[0].StDataType;
                        }
                    }else
                    if((this.children[0]?.Core as IStExpr)?.DataContext is IStBlockVariable)
                    {
                        // Local array element store: the same step and width rules as the local
                        // load, with the address in a scratch register so the value stays in
                        // exetask.
                        IStBlockVariable val = (this.children[0].Core as IStExpr).DataContext as IStBlockVariable;
                        int offset = 0;
                        if (val.Core == null || !exectx.ST_LocalOffsets.TryGetValue(val.Core, out offset))
                        {
                            goto FINISH;
                        }

                        DAThumb thumb = null;
                        IStDataType datatype_ = val.Core.DataType;
                        if (datatype_ is IStDataTypeArray)
                            datatype_ = (datatype_ as IStDataTypeArray).Of;
                        int step = 4;
                        bool unsigned = false;
                        if (datatype_ != null)
                        {
                            step = datatype_.MemoryOccupied;
                            unsigned = datatype_.IsUnsigned();
                        }
                        Enum_DAThumb_Size size = Enum_DAThumb_Size.Default;
                        switch (step)
                        {
                            case 1:
                                if (unsigned) size = Enum_DAThumb_Size.B;
                                else size = Enum_DAThumb_Size.SB;
                                break;
                            case 2:
                                if (unsigned) size = Enum_DAThumb_Size.H;
                                else size = Enum_DAThumb_Size.SH;
                                break;
                        }
                        if (datatype_ != null && datatype_.IsReal())
                        {
                            DAStBlock.Convert(list, exectx, exetask, datatype, "REAL");
                        }
                        else
                        {
                            DAStBlock.Convert(list, exectx, exetask, datatype, "DINT");
                        }
                        DALadExeTask task = exetask.AllocRegister(list, exectx, OtherASM_RegisterFunction.STInt);
                        // The address task is marked as integer before it receives the address.
                        task.FID_Ok = false;
                        {
                            DALoadLocalSTAddress l = new DALoadLocalSTAddress("r" + task.RID.ToString(), val, offset, exectx.Spi);
                            exectx.Add(list, l);
                        }
                        bool indexdirectionlessoffset = false;
                        int indexoffset = 0;
                        if (this.children[1].Core is IStConst)
                        {
                            indexoffset = (this.children[1].Core as IStConst).GetInt() * step;
                            if (exectx.OtherASM == null)
                            {
                                if (indexoffset >= 0 && indexoffset <= 4095)
                                    indexdirectionlessoffset = true;
                            }
                            else
                            {
                                if (indexoffset >= -2048 && indexoffset <= 2047)
                                    indexdirectionlessoffset = true;
                            }
                        }

                        if (indexdirectionlessoffset)
                        {
                            if (!exetask.FID_Ok)
                            {
                                thumb = new DAThumb(Enum_DAThumb.STR, size, Enum_DAThumb_Condition.None);
                                thumb.Operands.Add("r" + exetask.RID.ToString());
                                thumb.Operands.Add(string.Format("[r{0}, #{1}]", task.RID, indexoffset));
                                thumb.Comment = string.Format("Save {0}", this.core.ToString());
                                exectx.Add(list, thumb);
                            }
                            else
                            {
                                thumb = new DAThumb(Enum_DAThumb.VSTR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                thumb.Operands.Add("s" + exetask.FID.ToString());
                                thumb.Operands.Add(string.Format("[r{0}, #{1}]", task.RID, indexoffset));
                                thumb.Comment = string.Format("Save {0}", this.core.ToString());
                                exectx.Add(list, thumb);
                            }
                        }
                        else
                        {
                            if (step == 1)
                            {
                                this.children[1].Calculate(list, exectx, task, Enum_StOper.Add, "DINT");
                            }
                            else
                            {
                                DALadExeTask temp = task.AllocRegister(list, exectx, OtherASM_RegisterFunction.STInt);
                                this.children[1].RegisterLoad(list, exectx, temp);
                                thumb = new DAThumb(Enum_DAThumb.LSL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                thumb.Operands.Add("r" + temp.RID.ToString());
                                thumb.Operands.Add("r" + temp.RID.ToString());
                                thumb.Operands.Add("#" + ((step == 4) ? 2 : ((step == 2) ? 1 : 3)));
                                exectx.Add(list, thumb);
                                thumb = new DAThumb(Enum_DAThumb.ADD, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                thumb.Operands.Add("r" + task.RID.ToString());
                                thumb.Operands.Add("r" + temp.RID.ToString());
                                exectx.Add(list, thumb);
                                task.DeallocRegister(list, exectx, temp);
                            }

                            if (!exetask.FID_Ok)
                            {
                                thumb = new DAThumb(Enum_DAThumb.STR, size, Enum_DAThumb_Condition.None);
                                thumb.Operands.Add("r" + exetask.RID.ToString());
                                thumb.Operands.Add(string.Format("[r{0}]", task.RID));
                                thumb.Comment = string.Format("Save {0}", this.core.ToString());
                                exectx.Add(list, thumb);
                            }
                            else
                            {
                                thumb = new DAThumb(Enum_DAThumb.VSTR, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                thumb.Operands.Add("s" + exetask.FID.ToString());
                                thumb.Operands.Add(string.Format("[r{0}]", task.RID));
                                thumb.Comment = string.Format("Save {0}", this.core.ToString());
                                exectx.Add(list, thumb);
                            }
                        }
                        // The address register is released once the store has been emitted on
                        // either path.
                        exetask.DeallocRegister(list, exectx, task);
                    }
                }
            }
            FINISH: ;
        }


        /// <summary>
        /// Combines this operand into exetask's value with oper, taking datatype as the type of the
        /// left side. Integer ADD and SUB with a constant in 0..4095 (only when OtherASM is absent)
        /// use an immediate form. Integer MUL by a power of two above 1 becomes a shift, for
        /// example *8 becomes LSL #3. Everything else loads this operand into a scratch register.
        /// </summary>
        public void Calculate(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask exetask, Enum_StOper oper, string datatype)
        {
            if (exectx.OtherASM?.ST_Calculate(list, this, exectx, exetask, oper, datatype) ?? false) goto FINISH;

            bool optimizable = false;
            bool optimized = false;
            bool unsigned = false;
            // Only these operators can take a shortcut. Anything else, including Div, Mod and the
            // comparisons, jumps straight past the type check with optimizable false.
            switch (oper)
            {
                case Enum_StOper.Add:
                case Enum_StOper.Sub:
                case Enum_StOper.Mul:
                case Enum_StOper.And:
                case Enum_StOper.Or:
                case Enum_StOper.Xor:
                case Enum_StOper.Shl:
                case Enum_StOper.Shr:
                    break;
                default:
                    goto FINISH1;
            }
            // Only signed and unsigned INT, DINT and LINT names qualify for the immediate
            // shortcuts. WORD, DWORD, BOOL and REAL always take the general path.
            switch (datatype)
            {
                case "INT":
                case "DINT":
                case "LINT":
                    optimizable = true;
                    unsigned = false;
                    goto FINISH1;
                case "UDINT":
                case "UINT":
                case "ULINT":
                    optimizable = true;
                    unsigned = true;
                    goto FINISH1;
            }
            FINISH1: ;
            // Only Add, Sub and Mul have shortcuts below. And, Or, Xor, Shl and Shr pass the
            // checks above but find no case here, so they continue to the general path.
            if(optimizable)
            {
                switch (oper)
                {
                    case Enum_StOper.Add:
                    case Enum_StOper.Sub:
                        {
                            if(exectx.OtherASM == null)
                            {
                                if (this.core is IStConst)
                                {
                                    IStConst i = this.core as IStConst;
                                    // A constant of non-integer type, such as 2.5, never takes the
                                    // immediate form.
                                    if (!(i.Type?.DataType?.IsInteger() == true))
                                        goto FINISH2;
                                    // Immediate window is 0 to 4095. So x + 100 becomes ADD r, r,
                                    // #100, while x - 5000 and x + -1 take the general path.
                                    if (i.GetInt() < 0)
                                        goto FINISH2;
                                    if (i.GetInt() >= 4096)
                                        goto FINISH2;
                                    optimized = true;
                                    DAThumb thumb = new DAThumb(oper == Enum_StOper.Sub ? Enum_DAThumb.SUB : Enum_DAThumb.ADD, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                    thumb.Operands.Add("r" + exetask.RID.ToString());
                                    thumb.Operands.Add("r" + exetask.RID.ToString());
                                    thumb.Operands.Add("#" + i.GetInt().ToString());
                                    exectx.Add(list, thumb);
                                    goto FINISH2;
                                }
                            }
                        }
                        goto FINISH2;
                    case Enum_StOper.Mul:
                        {
                            // Unlike Add and Sub, the shift shortcut is used whether or not
                            // OtherASM is present.
                            if (this.core is IStConst)
                            {
                                IStConst i = this.core as IStConst;
                                if (!(i.Type?.DataType?.IsInteger() == true))
                                    goto FINISH2;
                                int v = i.GetInt();
                                if (v <= 1)
                                    goto FINISH2;
                                // Power-of-two test: v & (v - 1) is zero only for powers of two.
                                // So 8 & 7 = 0 passes, while 12 & 11 = 8 fails.
                                if((v & (v - 1)) != 0)
                                    goto FINISH2;
                                optimized = true;
                                // Log base 2, rounded to absorb floating-point error, so 8 gives 3
                                // and 1024 gives 10.
                                int iv = (int)Math.Round(Math.Log(v) / Math.Log(2));
                                DAThumb thumb = new DAThumb(Enum_DAThumb.LSL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                                thumb.Operands.Add("r" + exetask.RID.ToString());
                                thumb.Operands.Add("r" + exetask.RID.ToString());
                                thumb.Operands.Add("#" + iv.ToString());
                                exectx.Add(list, thumb);
                                goto FINISH2;
                            }
                        }
                        goto FINISH2;
                }
            }
            FINISH2: ;
            if(optimized)
            {
                // A shortcut records the left type as this operand's result type, without
                // comparing priorities.
                this.stdatatype = datatype;
                goto FINISH;
            }

            // General path: this operand is loaded into a scratch register, so exetask keeps the
            // left value.
            DALadExeTask task = exetask.AllocRegister(list, exectx, OtherASM_RegisterFunction.STInt);
            this.RegisterLoad(list, exectx, task);
            string datatype1 = datatype;
            string datatype2 = this.stdatatype;
            string datatype3 = datatype;
            // The result type is the one with the higher priority. On a tie of equal rank, a
            // signed left type wins. This decides both the float/integer choice and signed versus
            // unsigned division.
            int cmp = DAStBlock.StDataTypeCompare(datatype1, datatype2);
            // Examples: INT against UDINT ranks 1 vs 4, so the result is UDINT and unsigned. INT
            // against INT ties and stays signed INT. UINT against WORD ties at 2 with an unsigned
            // left, so WORD is chosen and unsigned.
            if (cmp > 0)
            {
                datatype3 = datatype1;
                unsigned = DAStBlock.StDataTypeIsUnsigned(datatype1);
            }else
            if(cmp < 0)
            {
                datatype3 = datatype2;
                unsigned = DAStBlock.StDataTypeIsUnsigned(datatype2);
            }else
            if(!DAStBlock.StDataTypeIsUnsigned(datatype1))
            {
                datatype3 = datatype1;
                unsigned = false;
            }
            else
            {
                datatype3 = datatype2;
                unsigned = DAStBlock.StDataTypeIsUnsigned(datatype2);
            }
            switch (oper)
            {
                case Enum_StOper.Add:
                    // The REAL test here only picks the starting opcode. The static Calculate
                    // chooses again between VFP and integer from the two tasks' FID_Ok flags.
                    if (!string.IsNullOrEmpty(datatype3) && (datatype3.Equals("REAL") || datatype3.Equals("LREAL")))
                    {
                        DAStBlock.Calculate(list, exectx, exetask, task, Enum_DAThumb.VADD_F32);
                    }else
                    {
                        DAStBlock.Calculate(list, exectx, exetask, task, Enum_DAThumb.ADD);
                    }
                    break;
                case Enum_StOper.Sub:
                    if (!string.IsNullOrEmpty(datatype3) && (datatype3.Equals("REAL") || datatype3.Equals("LREAL")))
                    {
                        DAStBlock.Calculate(list, exectx, exetask, task, Enum_DAThumb.VSUB_F32);
                    }else
                    {
                        DAStBlock.Calculate(list, exectx, exetask, task, Enum_DAThumb.SUB);
                    }
                    break;
                case Enum_StOper.Mul:
                    if (!string.IsNullOrEmpty(datatype3) && (datatype3.Equals("REAL") || datatype3.Equals("LREAL")))
                    {
                        DAStBlock.Calculate(list, exectx, exetask, task, Enum_DAThumb.VMUL_F32);
                    }else
                    {
                        DAStBlock.Calculate(list, exectx, exetask, task, Enum_DAThumb.MUL);
                    }
                    break;
                case Enum_StOper.Div:
                    if (!string.IsNullOrEmpty(datatype3) && (datatype3.Equals("REAL") || datatype3.Equals("LREAL")))
                    {
                        DAStBlock.Calculate(list, exectx, exetask, task, Enum_DAThumb.VDIV_F32);
                    }else
                    {
                        // Integer division is unsigned only when the chosen result type is
                        // unsigned. For example, DINT / UDINT ranks UDINT higher, so UDIV is used.
                        if (unsigned)
                        {
                            DAStBlock.Calculate(list, exectx, exetask, task, Enum_DAThumb.UDIV);
                        }
                        else
                        {
                            DAStBlock.Calculate(list, exectx, exetask, task, Enum_DAThumb.SDIV);
                        }
                    }
                    break;
                // MOD, AND, OR and XOR on REAL or LREAL emit nothing, so the left value is left
                // unchanged.
                case Enum_StOper.Mod:
                    if(string.IsNullOrEmpty(datatype3) || !(datatype3.Equals("REAL") || datatype3.Equals("LREAL")))
                    {
                        // MOD always goes through the ladder MOD unit, by way of the unit-type
                        // overload of Calculate.
                        DAStBlock.Calculate(list, exectx, exetask, task, Enum_ILadUnitType.MOD);
                    }
                    break;
                case Enum_StOper.And:
                    if (string.IsNullOrEmpty(datatype3) || !(datatype3.Equals("REAL") || datatype3.Equals("LREAL")))
                    {
                        DAStBlock.Calculate(list, exectx, exetask, task, Enum_DAThumb.AND);
                    }
                    break;
                case Enum_StOper.Or:
                    if (string.IsNullOrEmpty(datatype3) || !(datatype3.Equals("REAL") || datatype3.Equals("LREAL")))
                    {
                        DAStBlock.Calculate(list, exectx, exetask, task, Enum_DAThumb.ORR);
                    }
                    break;
                case Enum_StOper.Xor:
                    if (string.IsNullOrEmpty(datatype3) || !(datatype3.Equals("REAL") || datatype3.Equals("LREAL")))
                    {
                        DAStBlock.Calculate(list, exectx, exetask, task, Enum_DAThumb.EOR);
                    }
                    break;
                case Enum_StOper.Eq:
                case Enum_StOper.Ne:
                case Enum_StOper.Le:
                case Enum_StOper.Ge:
                case Enum_StOper.Lt:
                case Enum_StOper.Gt:
                    {
                        Enum_DAThumb_Condition condition = Enum_DAThumb_Condition.EQ;
                        string regstation = "r" + exetask.RID.ToString();
                        string regtask = "r" + task.RID.ToString();
                        // The 0 or 1 result always goes to exetask's r-register, even when the
                        // left side was read from its s-register.
                        string regresult = regstation;
                        // An operand already in its s-register is named by that register, so the
                        // compare helpers can spot float operands by the "s" prefix.
                        if (exetask.FID_Ok)
                        {
                            regstation = "s" + exetask.FID.ToString();
                        }
                        if (task.FID_Ok)
                        {
                            regtask = "s" + task.FID.ToString();
                        }
                        switch (oper)
                        {
                            case Enum_StOper.Eq: condition = Enum_DAThumb_Condition.EQ; break;
                            case Enum_StOper.Ne: condition = Enum_DAThumb_Condition.NE; break;
                            case Enum_StOper.Le: condition = Enum_DAThumb_Condition.LE; break;
                            case Enum_StOper.Ge: condition = Enum_DAThumb_Condition.GE; break;
                            case Enum_StOper.Lt: condition = Enum_DAThumb_Condition.LT; break;
                            case Enum_StOper.Gt: condition = Enum_DAThumb_Condition.GT; break;
                        }
                        // Comparisons write 0 or 1 into exetask's r-register. This result is an
                        // integer even when the operands were float.
                        DAStBlock.CompareAndSetResult(list, exectx, regstation, regtask, datatype1, datatype2, regresult, condition);
                        exetask.FID_Ok = false;
                    }
                    break;
            }

            // The scratch register is released after every general-path operator.
            exetask.DeallocRegister(list, exectx, task);
            // This operand's StDataType becomes the combined result type. The next operand in an
            // n-ary expression uses it as its left type.
            this.stdatatype = datatype3;
            FINISH: ;
        }

        /// <summary>
        /// Applies a binary instruction as left = left op right. If either side is in an
        /// s-register, the operation is promoted to its VFP form, and an integer side is converted
        /// to float first. If neither is, VFP operations are demoted to integer ones, with division
        /// becoming SDIV. The result lives in lefttask, with FID_Ok set for float results.
        /// </summary>
        public static void Calculate(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask lefttask, DALadExeTask righttask, Enum_DAThumb enumthumb)
        {
            bool floatcast = false;
            if (exectx.OtherASM?.ST_Calculate(list, exectx, lefttask, righttask, enumthumb) ?? false) goto FINISH;

            // Float wins if either side is already in an s-register. The opcode is mapped up or
            // down, so callers may pass either form.
            if (floatcast || lefttask.FID_Ok || righttask.FID_Ok)
            {
                switch (enumthumb)
                {
                    case Enum_DAThumb.ADD: enumthumb = Enum_DAThumb.VADD_F32; break;
                    case Enum_DAThumb.SUB: enumthumb = Enum_DAThumb.VSUB_F32; break;
                    case Enum_DAThumb.MUL: enumthumb = Enum_DAThumb.VMUL_F32; break;
                    // Both integer divisions become VDIV_F32, so signedness no longer matters once
                    // a side is float.
                    case Enum_DAThumb.SDIV:
                    case Enum_DAThumb.UDIV: enumthumb = Enum_DAThumb.VDIV_F32; break;
                }
            }else
            {
                switch (enumthumb)
                {
                    case Enum_DAThumb.VADD_F32: enumthumb = Enum_DAThumb.ADD; break;
                    case Enum_DAThumb.VSUB_F32: enumthumb = Enum_DAThumb.SUB; break;
                    case Enum_DAThumb.VMUL_F32: enumthumb = Enum_DAThumb.MUL; break;
                    // A float division reaching the integer path becomes SDIV, which is signed.
                    case Enum_DAThumb.VDIV_F32: enumthumb = Enum_DAThumb.SDIV; break;
                }
            }
            if (enumthumb == Enum_DAThumb.VADD_F32 || enumthumb == Enum_DAThumb.VSUB_F32 || enumthumb == Enum_DAThumb.VMUL_F32 || enumthumb == Enum_DAThumb.VDIV_F32)
            {
                DAThumb thumb = null;
                // task_hold keeps the caller's left task while lefttask may point at a scratch
                // task.
                DALadExeTask task_hold = lefttask;

                DALadExeTask temp = null;
                // When only the left side is float, the right side is converted in place.
                if (!righttask.FID_Ok)
                {
                    // If the right side is integer, Convert moves its r-value into its own
                    // s-register and marks it as float, leaving the left side untouched.
                    DAStBlock.Convert(list, exectx, righttask, "DINT", "REAL");
                }else
                if(!lefttask.FID_Ok)
                {
                    // If the left side is integer, a float scratch task is taken from the right
                    // task and given the left's RID. Convert then reads the left's integer and
                    // writes the float into the scratch s-register.
                    temp = righttask.AllocRegister(list, exectx, OtherASM_RegisterFunction.STFloat);
                    lefttask = temp;
                    lefttask.RID = task_hold.RID;
                    lefttask.FID_Ok = false;
                    DAStBlock.Convert(list, exectx, lefttask, "DINT", "REAL");
                }
                // With a scratch task, the instruction computes s(right) = s(scratch) op s(right),
                // and then the scratch task is released.
                if(temp != null)
                {
                    thumb = new DAThumb(enumthumb, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    thumb.Operands.Add("s" + righttask.FID.ToString());
                    thumb.Operands.Add("s" + lefttask.FID.ToString());
                    thumb.Operands.Add("s" + righttask.FID.ToString());
                    exectx.Add(list, thumb);
                    righttask.DeallocRegister(list, exectx, temp);
                    temp = null;
                }else
                {
                    // With both sides float, this computes s(left) = s(left) op s(right) in place.
                    thumb = new DAThumb(enumthumb, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    thumb.Operands.Add("s" + lefttask.FID.ToString());
                    thumb.Operands.Add("s" + lefttask.FID.ToString());
                    thumb.Operands.Add("s" + righttask.FID.ToString());
                    exectx.Add(list, thumb);
                }
                lefttask = task_hold;
                // The left task is marked as float at the end of every VFP path.
                lefttask.FID_Ok = true;
            }else
            {
                // Integer form: r(left) = r(left) op r(right), with three operands.
                DAThumb thumb = new DAThumb(enumthumb, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                thumb.Operands.Add("r" + lefttask.RID.ToString());
                thumb.Operands.Add("r" + lefttask.RID.ToString());
                thumb.Operands.Add("r" + righttask.RID.ToString());
                exectx.Add(list, thumb);
            }
            FINISH: ;
        }

        /// <summary>
        /// Runs a ladder arithmetic unit on two registers, with the result in the left register.
        /// The float variants use VFP instructions directly when the CPU property UseVFPRegister is
        /// true.
        /// </summary>
        public static void Calculate(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask lefttask, DALadExeTask righttask, Enum_ILadUnitType seemastype)
        {
            if (exectx.OtherASM?.ST_Calculate(list, exectx, lefttask, righttask, seemastype) ?? false) goto FINISH;

            Enum_DAThumb? outer_floatthumb = null;
            // Only the four float units have a direct VFP instruction. Every other unit, such as
            // MOD, is always built from its ladder unit.
            switch (seemastype)
            {
                case Enum_ILadUnitType.ADDF: outer_floatthumb = Enum_DAThumb.VADD_F32; break;
                case Enum_ILadUnitType.SUBF: outer_floatthumb = Enum_DAThumb.VSUB_F32; break;
                case Enum_ILadUnitType.MULF: outer_floatthumb = Enum_DAThumb.VMUL_F32; break;
                case Enum_ILadUnitType.DIVF: outer_floatthumb = Enum_DAThumb.VDIV_F32; break;
            }
            if(outer_floatthumb != null)
            {
                IDeviceCpu cpu = Common.App.MC.Pro.Device.Cpu;
                // The CPU property must exist and be true. If the property is missing, the ladder
                // unit is used.
                if(cpu.Properties.TryGet<bool>("UseVFPRegister", out bool usevfpregister) && usevfpregister)
                {
                    // The VFP opcode is passed on, and the instruction overload still demotes it
                    // to integer if neither side is in an s-register.
                    DAStBlock.Calculate(list, exectx, lefttask, righttask, outer_floatthumb.Value);
                    goto FINISH;
                }

            }
            {
                LadUnitType inner_unittype = LadUnitType.Get(seemastype);
                using (var inner_unit = LadUnit.Create(null, inner_unittype))
                {
                    DAStVirtualLadUnit inner_virtualunit = new DAStVirtualLadUnit(inner_unit);
                    // Parameters are bound as left, right, left, so the unit writes its result
                    // back into the left register.
                    inner_virtualunit.Items.Add(new DAStVirtualLadVal(inner_virtualunit, 0, lefttask.RID, inner_unittype[0]));
                    inner_virtualunit.Items.Add(new DAStVirtualLadVal(inner_virtualunit, 0, righttask.RID, inner_unittype[1]));
                    inner_virtualunit.Items.Add(new DAStVirtualLadVal(inner_virtualunit, 0, lefttask.RID, inner_unittype[2]));
                    DALadBlock.BuildThumb(list, exectx, lefttask, inner_virtualunit, seemastype);
                }
            }
            FINISH: ;
        }

        /// <summary>
        /// Moves exetask's value between its r- and s-registers to match the new type. Only "REAL"
        /// counts as float here, and LREAL is handled as integer. When the value is already in the
        /// right register, nothing is emitted.
        /// </summary>
        public static void Convert(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask exetask, string olddatatype, string newdatatype)
        {
            if (exectx.OtherASM?.ST_Convert(list, exectx, exetask, olddatatype, newdatatype) ?? false) goto FINISH;

            // Example: converting an INT held in the r-register to REAL emits MOV s, r and then
            // VCVT, after which the value is read from the s-register. A second call to REAL emits
            // nothing.
            if (newdatatype == "REAL")
            {
                if (!exetask.FID_Ok)
                {
                    DAStBlock.ConvertFloatSi(list, exectx, "r" + exetask.RID.ToString(), "s" + exetask.FID.ToString());
                    exetask.FID_Ok = true;
                }
            }
            else
            {
                // Any non-REAL name, such as DINT or LREAL, moves a float value back to the
                // r-register as a signed integer.
                if (exetask.FID_Ok)
                {
                    DAStBlock.ConvertIntRi(list, exectx, "r" + exetask.RID.ToString(), "s" + exetask.FID.ToString());
                    exetask.FID_Ok = false;
                }
            }
            FINISH: ;
        }

        /// <summary>
        /// Copies ri into si, then converts the signed 32-bit integer to float in place.
        /// </summary>
        public static void ConvertFloatSi(IList<DAThumb> list, DALadExeContext exectx, string ri, string si)
        {
            if (exectx.OtherASM?.ST_ConvertFloatSi(list, exectx, ri, si) ?? false) goto FINISH;

            DAThumb thumb = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
            thumb.Operands.Add(si);
            thumb.Operands.Add(ri);
            exectx.Add(list, thumb);
            thumb = new DAThumb(Enum_DAThumb.VCVT_F32_S32, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
            thumb.Operands.Add(si);
            thumb.Operands.Add(si);
            exectx.Add(list, thumb);
            FINISH: ;
        }

        /// <summary>
        /// Converts the float in si to a signed 32-bit integer, then copies it to ri.
        /// </summary>
        public static void ConvertIntRi(IList<DAThumb> list, DALadExeContext exectx, string ri, string si)
        {
            if (exectx.OtherASM?.ST_ConvertIntRi(list, exectx, ri, si) ?? false) goto FINISH;

            // VCVT_S32_F32 rounds toward zero, so 2.7 becomes 2 and -2.7 becomes -2.
            DAThumb thumb = new DAThumb(Enum_DAThumb.VCVT_S32_F32, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
            thumb.Operands.Add(si);
            thumb.Operands.Add(si);
            exectx.Add(list, thumb);
            thumb = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
            thumb.Operands.Add(ri);
            thumb.Operands.Add(si);
            exectx.Add(list, thumb);
            FINISH: ;
        }



        /// <summary>
        /// Sets r2 to 1 if "r0 cond r1" holds and to 0 otherwise. Integer types use CMP plus an ITE
        /// pair. Float types use VCMP/VMRS when the CPU property UseVFPRegister is true. Otherwise
        /// they use an __aeabi_fcmp* helper with its operands in the first two input-argument
        /// registers.
        /// </summary>
        public static void CompareAndSetResult(IList<DAThumb> list, DALadExeContext exectx, string r0, string r1, string datatype0, string datatype1, string r2, Enum_DAThumb_Condition enumcond)
        {
            if (exectx.OtherASM?.ST_CompareAndSetResult(list, exectx, r0, r1, datatype0, datatype1, r2, enumcond) ?? false) goto FINISH;

            // A non-null condition means both types rank as integers. For example, DINT against
            // UDINT ranks at most 4, so a signed GT passes through unchanged.
            var enumcond_val = DAStBlock.GetThumbCondition(datatype0, datatype1, enumcond);
            if(enumcond_val.HasValue)
            {
                DAThumb thumb = new DAThumb(Enum_DAThumb.CMP, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                thumb.Operands.Add(r0);
                thumb.Operands.Add(r1);
                exectx.Add(list, thumb);
                // ITE pairs the two MOVs. The then slot writes 1 under the condition and the else
                // slot writes 0 under its inverse, so r2 is written in both cases.
                DAITE ite = new DAITE();
                ite.Operands.Add(enumcond_val.Value.ToString());
                thumb = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, enumcond_val.Value);
                thumb.Operands.Add(r2);
                thumb.Operands.Add("#1");
                ite.ThumbThen = thumb;
                thumb = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, DAStBlock.GetThumbInvertCondition(enumcond_val.Value));
                thumb.Operands.Add(r2);
                thumb.Operands.Add("#0");
                ite.ThumbElse = thumb;
                exectx.Add(list, ite);
            }else
            {
                IDeviceCpu cpu = Common.App.MC.Pro.Device.Cpu;
                if (cpu.Properties.TryGet<bool>("UseVFPRegister", out bool usevfpregister) && usevfpregister)
                {
                    // s0 and s1 are used as scratch registers for integer operands that must be
                    // converted. Any value the caller still needs in s0 or s1 is overwritten here.
                    string r0_fid = "s0";
                    string r1_fid = "s1";
                    // An operand named with an "s" prefix is used as it is. Any other operand is
                    // treated as a signed integer and converted first.
                    if (r0.StartsWith("s"))
                    {
                        r0_fid = r0;
                    }
                    else
                    {
                        DAStBlock.ConvertFloatSi(list, exectx, r0, r0_fid);
                    }
                    if (r1.StartsWith("s"))
                    {
                        r1_fid = r1;
                    }
                    else
                    {
                        DAStBlock.ConvertFloatSi(list, exectx, r1, r1_fid);
                    }
                    // VCMP sets the floating-point flags, and VMRS copies them into the APSR so
                    // the IT-block conditions can test them.
                    DAThumb thumb = new DAThumb(Enum_DAThumb.VCMP_F32, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    thumb.Operands.Add(r0_fid);
                    thumb.Operands.Add(r1_fid);
                    exectx.Add(list, thumb);
                    thumb = new DAThumb(Enum_DAThumb.VMRS, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    thumb.Operands.Add("APSR_nzcv");
                    thumb.Operands.Add("FPSCR");
                    exectx.Add(list, thumb);
                    DAITE ite = new DAITE();
                    // The float path uses enumcond directly, without the unsigned mapping that
                    // GetThumbCondition applies.
                    ite.Operands.Add(enumcond.ToString());
                    thumb = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, enumcond);
                    thumb.Operands.Add(r2);
                    thumb.Operands.Add("#1");
                    ite.ThumbThen = thumb;
                    thumb = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, DAStBlock.GetThumbInvertCondition(enumcond));
                    thumb.Operands.Add(r2);
                    thumb.Operands.Add("#0");
                    ite.ThumbElse = thumb;
                    exectx.Add(list, ite);
                }else
                {
                    // The helper takes its two operands in the registers given by InputArgs.RI(0)
                    // and RI(1). Each one is reserved only when a move is actually needed, and
                    // released under the same condition after the call.
                    int i = exectx.InputArgs.RI(0);
                    int i2 = exectx.InputArgs.RI(1);
                    string I = "r" + i.ToString();
                    string I2 = "r" + i2.ToString();
                    // A move is emitted, and the register reserved, only when the operand is not
                    // already in the argument register.
                    if (r0 != I)
                    {
                        DAThumb thumb = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                        thumb.Operands.Add(I);
                        thumb.Operands.Add(r0);
                        exectx.UsingRegisterBegin(list, I);
                        exectx.Add(list, thumb);
                    }
                    if (r1 != I2)
                    {
                        DAThumb thumb = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                        thumb.Operands.Add(I2);
                        thumb.Operands.Add(r1);
                        exectx.UsingRegisterBegin(list, I2);
                        exectx.Add(list, thumb);
                    }
                    // No NE helper is chosen, so NE falls back to fcmpeq, and its result is
                    // inverted through INV_bool below.
                    string functionname = "__aeabi_fcmpeq";
                    switch (enumcond)
                    {
                        case Enum_DAThumb_Condition.GE: functionname = "__aeabi_fcmpge"; break;
                        case Enum_DAThumb_Condition.LE: functionname = "__aeabi_fcmple"; break;
                        case Enum_DAThumb_Condition.GT: functionname = "__aeabi_fcmpgt"; break;
                        case Enum_DAThumb_Condition.LT: functionname = "__aeabi_fcmplt"; break;
                    }
                    {
                        DAThumb thumb = new DAThumb(Enum_DAThumb.BL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                        thumb.Operands.Add(functionname);
                        exectx.Add(list, thumb);
                        // The second argument register is released right after the call. The first
                        // one holds the helper result and stays reserved until that result is
                        // copied to r2.
                        if (!r1.Equals(I2))
                        {
                            exectx.UsingRegisterEnd(list, I2);
                        }
                        // For NE, the fcmpeq result in the first argument register is inverted
                        // into r2. Other conditions copy the result as it is.
                        if (enumcond == Enum_DAThumb_Condition.NE)
                        {
                            exectx.INV_bool(list, r2, I, true);
                        }else
                        {
                            thumb = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                            thumb.Operands.Add(r2);
                            thumb.Operands.Add(I);
                            exectx.Add(list, thumb);
                        }
                        if(!r0.Equals(I))
                        {
                            exectx.UsingRegisterEnd(list, I);
                        }
                    }
                }
            }
            FINISH: ;
        }

        /// <summary>
        /// Emits a branch to label when "r0 cond r1" holds. It uses the same three strategies as
        /// CompareAndSetResult. In the helper path the operands are always placed in r0 and r1,
        /// whatever InputArgs says.
        /// </summary>
        public static void CompareAndBranch(IList<DAThumb> list, DALadExeContext exectx, string r0, string r1, string datatype0, string datatype1, string label, Enum_DAThumb_Condition enumcond)
        {
            if (exectx.OtherASM?.ST_CompareAndBranch(list, exectx, r0, r1, datatype0, datatype1, label, enumcond) ?? false) goto FINISH;

            // Integer-ranked operands use CMP plus a conditional B, with unsigned conditions when
            // ULINT or LWORD is involved.
            var enumcond_val = DAStBlock.GetThumbCondition(datatype0, datatype1, enumcond);
            if (enumcond_val.HasValue)
            {
                DAThumb thumb = new DAThumb(Enum_DAThumb.CMP, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                thumb.Operands.Add(r0);
                thumb.Operands.Add(r1);
                exectx.Add(list, thumb);
                thumb = new DAThumb(Enum_DAThumb.B, Enum_DAThumb_Size.Default, enumcond_val.Value);
                thumb.Operands.Add(label);
                exectx.Add(list, thumb);
            }
            else
            {
                IDeviceCpu cpu = Common.App.MC.Pro.Device.Cpu;
                // Float compare in VFP registers. An r-register operand is first converted into s0
                // or s1, overwriting that register.
                if (cpu.Properties.TryGet<bool>("UseVFPRegister", out bool usevfpregister) && usevfpregister)
                {
                    string r0_fid = "s0";
                    string r1_fid = "s1";
                    if (r0.StartsWith("s"))
                    {
                        r0_fid = r0;
                    }
                    else
                    {
                        DAStBlock.ConvertFloatSi(list, exectx, r0, r0_fid);
                    }
                    if (r1.StartsWith("s"))
                    {
                        r1_fid = r1;
                    }
                    else
                    {
                        DAStBlock.ConvertFloatSi(list, exectx, r1, r1_fid);
                    }
                    DAThumb thumb = new DAThumb(Enum_DAThumb.VCMP_F32, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    thumb.Operands.Add(r0_fid);
                    thumb.Operands.Add(r1_fid);
                    exectx.Add(list, thumb);
                    thumb = new DAThumb(Enum_DAThumb.VMRS, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                    thumb.Operands.Add("APSR_nzcv");
                    thumb.Operands.Add("FPSCR");
                    exectx.Add(list, thumb);
                    thumb = new DAThumb(Enum_DAThumb.B, Enum_DAThumb_Size.Default, enumcond);
                    thumb.Operands.Add(label);
                    exectx.Add(list, thumb);
                }else
                {
                    // Helper path: the operands go into r0 and r1 for the call. Each register is
                    // reserved only when a move into it is emitted.
                    if (!r0.Equals("r0"))
                    {
                        DAThumb thumb = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                        thumb.Operands.Add("r0");
                        thumb.Operands.Add(r0);
                        exectx.UsingRegisterBegin(list, "r0");
                        exectx.Add(list, thumb);
                    }
                    if (!r1.Equals("r1"))
                    {
                        DAThumb thumb = new DAThumb(Enum_DAThumb.MOV, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                        thumb.Operands.Add("r1");
                        thumb.Operands.Add(r1);
                        exectx.UsingRegisterBegin(list, "r1");
                        exectx.Add(list, thumb);
                    }
                    // Same helper choice as in CompareAndSetResult. NE runs fcmpeq and is reversed
                    // by the final branch condition.
                    string functionname = "__aeabi_fcmpeq";
                    switch (enumcond)
                    {
                        case Enum_DAThumb_Condition.GE: functionname = "__aeabi_fcmpge"; break;
                        case Enum_DAThumb_Condition.LE: functionname = "__aeabi_fcmple"; break;
                        case Enum_DAThumb_Condition.GT: functionname = "__aeabi_fcmpgt"; break;
                        case Enum_DAThumb_Condition.LT: functionname = "__aeabi_fcmplt"; break;
                    }
                    {
                        DAThumb thumb = new DAThumb(Enum_DAThumb.BL, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                        thumb.Operands.Add(functionname);
                        exectx.Add(list, thumb);
                    }
                    // r1 is no longer needed once the helper returns.
                    if (!r1.Equals("r1"))
                    {
                        exectx.UsingRegisterEnd(list, "r1");
                    }
                    {
                        // A helper result of zero means the predicate was false. So the branch is
                        // taken on NE for every condition except NE, which ran fcmpeq and branches
                        // when that returns zero.
                        DAThumb thumb = new DAThumb(Enum_DAThumb.CMP, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
                        thumb.Operands.Add("r0");
                        thumb.Operands.Add("#0");
                        exectx.Add(list, thumb);
                    }
                    // r0 is released only after the CMP, because the CMP reads the helper result
                    // from r0.
                    if (!r0.Equals("r0"))
                    {
                        exectx.UsingRegisterEnd(list, "r0");
                    }
                    DAThumb thumb_2;
                    if (enumcond == Enum_DAThumb_Condition.NE)
                    {
                        thumb_2 = new DAThumb(Enum_DAThumb.B, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.EQ);
                        thumb_2.Operands.Add(label);
                        exectx.Add(list, thumb_2);
                    }else
                    {
                        thumb_2 = new DAThumb(Enum_DAThumb.B, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.NE);
                        thumb_2.Operands.Add(label);
                        exectx.Add(list, thumb_2);
                    }
                }
            }
            FINISH: ;
        }

        /// <summary>
        /// Branches to label when this node's boolean value equals boolvalue. Comparison nodes
        /// compile directly into CMP and a conditional branch. Any other node is loaded and tested
        /// with CBZ or CBNZ.
        /// </summary>
        public void BranchIf(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask exetask, string label, bool boolvalue)
        {
            if (exectx.OtherASM?.ST_BranchIf(list, this, exectx, exetask, label, boolvalue) ?? false) goto FINISH;

            if (this.core is IStExpr)
            {
                // A missing operator is treated as QuotationMark, which maps to no condition and
                // takes the CBZ/CBNZ path.
                Enum_StOper oper = (this.core as IStExpr).Oper?.E ?? Enum_StOper.None;
                Enum_DAThumb_Condition enumcond = Enum_DAThumb_Condition.None;
                // "Branch if false" on a comparison is rewritten as "branch if true" on the
                // opposite relation. That way CompareAndBranch only ever sees a positive
                // condition. Non-comparison operators keep boolvalue false and reach the CBZ
                // fallback.
                if (!boolvalue)
                {
                    switch (oper)
                    {
                        // Example: IF a < b with boolvalue false becomes Ge with boolvalue true,
                        // so the code branches on GE to the false label.
                        case Enum_StOper.Eq: oper = Enum_StOper.Ne; boolvalue = true; goto INVERT;
                        case Enum_StOper.Ne: oper = Enum_StOper.Eq; boolvalue = true; goto INVERT;
                        case Enum_StOper.Le: oper = Enum_StOper.Gt; boolvalue = true; goto INVERT;
                        case Enum_StOper.Ge: oper = Enum_StOper.Lt; boolvalue = true; goto INVERT;
                        case Enum_StOper.Lt: oper = Enum_StOper.Ge; boolvalue = true; goto INVERT;
                        case Enum_StOper.Gt: oper = Enum_StOper.Le; boolvalue = true; goto INVERT;
                    }
                }
                INVERT: ;
                switch (oper)
                {
                    case Enum_StOper.Eq: enumcond = Enum_DAThumb_Condition.EQ; break;
                    case Enum_StOper.Ne: enumcond = Enum_DAThumb_Condition.NE; break;
                    case Enum_StOper.Le: enumcond = Enum_DAThumb_Condition.LE; break;
                    case Enum_StOper.Ge: enumcond = Enum_DAThumb_Condition.GE; break;
                    case Enum_StOper.Lt: enumcond = Enum_DAThumb_Condition.LT; break;
                    case Enum_StOper.Gt: enumcond = Enum_DAThumb_Condition.GT; break;
                }
                // Comparison node: both operands are loaded and compared directly, and no 0 or 1
                // result is ever produced.
                if(enumcond != Enum_DAThumb_Condition.None)
                {
                    // The left operand must be loaded into exetask before the scratch register is
                    // allocated. Otherwise the allocation could spill or reuse registers that the
                    // left value depends on.
                    this.children[0].RegisterLoad(list, exectx, exetask);
                    DALadExeTask task = exetask.AllocRegister(list, exectx, OtherASM_RegisterFunction.STInt);
                    this.children[1].RegisterLoad(list, exectx, task);
                    string r0 = "r" + exetask.RID.ToString();
                    string r1 = "r" + task.RID.ToString();
                    // The VFP register name is used whenever a side ended up as REAL, so the float
                    // compare paths are given s-registers.
                    if (exetask.FID_Ok)
                    {
                        r0 = "s" + exetask.FID.ToString();
                    }
                    if (task.FID_Ok)
                    {
                        r1 = "s" + task.FID.ToString();
                    }
                    // The operand types from the two loads choose between the integer, unsigned
                    // and float compare paths.
                    DAStBlock.CompareAndBranch(list, exectx, r0, r1, this.children[0].StDataType, this.children[1].StDataType, label, enumcond);
                    exetask.DeallocRegister(list, exectx, task);
                    goto FINISH;
                }
            }
            // Any other node, including an AND or OR of comparisons, is loaded as a value and
            // tested for zero: CBNZ when branching on true, CBZ when branching on false.
            this.RegisterLoad(list, exectx, exetask);
            // CBZ and CBNZ can only branch forward over a short range. The label must lie after
            // this instruction and close to it.
            DAThumb thumb = new DAThumb(boolvalue ? Enum_DAThumb.CBNZ : Enum_DAThumb.CBZ, Enum_DAThumb_Size.Default, Enum_DAThumb_Condition.None);
            thumb.Operands.Add("r" + exetask.RID.ToString());
            thumb.Operands.Add(label);
            exectx.Add(list, thumb);
            FINISH: ;
        }

        /// <summary>
        /// WORD, DWORD and LWORD count as unsigned, like UINT, UDINT and ULINT.
        /// </summary>
        public static bool StDataTypeIsUnsigned(string datatype)
        {
            // Names not listed, such as "BOOL" or "INT", count as signed.
            if(datatype == "UINT" || datatype == "WORD" || datatype == "UDINT" || datatype == "DWORD" || datatype == "ULINT" || datatype == "LWORD")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Priority orders types by width, and places each unsigned type above its signed
        /// counterpart. It is used to pick the result type and the compare kind. Any name not
        /// listed gets 9, higher than every listed type.
        /// </summary>
        public static int StDataTypePriority(string datatype)
        {
            // Unknown names and a null name fall through to 9.
            switch (datatype)
            {
                case "BOOL": return 0;
                case "INT": return 1;
                case "UINT":
                case "WORD": return 2;
                case "DINT": return 3;
                case "UDINT":
                case "DWORD": return 4;
                case "LINT": return 5;
                case "ULINT":
                case "LWORD": return 6;
                case "REAL": return 7;
                case "LREAL": return 8;
            }
            return 9;
        }

        /// <summary>
        /// Returns the sign of the difference in StDataTypePriority between the two names. Unknown
        /// names rank above LREAL, so they always count as the wider type.
        /// </summary>
        public static int StDataTypeCompare(string datatype0, string datatype1)
        {
            int debug_1 = StDataTypePriority(datatype0);
            int debug_2 = StDataTypePriority(datatype1);
            // For example, INT against REAL compares 1 with 7 and returns -1. Two unknown names
            // both rank 9 and compare as equal.
            return debug_1.CompareTo(debug_2);
        }

        /// <summary>
        /// Picks the integer branch condition for a comparison of two types, or returns null when a
        /// float compare is needed. If either side ranks REAL or higher, including unknown names at
        /// priority 9, the result is null. If both rank LINT (5) or lower, the signed condition
        /// passes through. ULINT and LWORD (6) switch to the unsigned conditions. For example, DINT
        /// vs ULINT with GT gives HI. UINT, WORD, UDINT and DWORD rank 2 to 5, so they still get
        /// signed conditions.
        /// </summary>
        public static Enum_DAThumb_Condition? GetThumbCondition(string datatype0, string datatype1, Enum_DAThumb_Condition enumcond)
        {
            int datatype_x1 = DAStBlock.StDataTypePriority(datatype0);
            int datatype_x2 = DAStBlock.StDataTypePriority(datatype1);
            // The wider side decides. INT against REAL takes 7 and goes to the float path, while
            // INT against DINT takes 3 and keeps the signed condition.
            int datatype_x = Math.Max(datatype_x1, datatype_x2);
            // A null result sends callers to the VFP compare path or the __aeabi_fcmp helper path.
            if (datatype_x >= 7)
                return null;
            if (datatype_x <= 5)
                return enumcond;
            // EQ and NE need no unsigned variant, so they fall through to the final return
            // unchanged.
            switch (enumcond)
            {
                case Enum_DAThumb_Condition.GE: return Enum_DAThumb_Condition.CS;
                case Enum_DAThumb_Condition.LE:return Enum_DAThumb_Condition.LS;
                case Enum_DAThumb_Condition.GT: return Enum_DAThumb_Condition.HI;
                case Enum_DAThumb_Condition.LT: return Enum_DAThumb_Condition.CC;
            }
            return enumcond;
        }

        /// <summary>
        /// Gives the logical opposite of a condition, for the else slot of an IT block. Conditions
        /// not listed come back unchanged.
        /// </summary>
        public static Enum_DAThumb_Condition GetThumbInvertCondition(Enum_DAThumb_Condition enumcond)
        {
            // Example: HI inverts to LS, so an ITE for an unsigned greater-than writes 0 when the
            // left side is lower or equal.
            switch (enumcond)
            {
                case Enum_DAThumb_Condition.EQ: return Enum_DAThumb_Condition.NE;
                case Enum_DAThumb_Condition.NE: return Enum_DAThumb_Condition.EQ;
                case Enum_DAThumb_Condition.GE: return Enum_DAThumb_Condition.LT;
                case Enum_DAThumb_Condition.LE: return Enum_DAThumb_Condition.GT;
                case Enum_DAThumb_Condition.GT: return Enum_DAThumb_Condition.LE;
                case Enum_DAThumb_Condition.LT: return Enum_DAThumb_Condition.GE;
                case Enum_DAThumb_Condition.CS: return Enum_DAThumb_Condition.CC;
                case Enum_DAThumb_Condition.CC: return Enum_DAThumb_Condition.CS;
                case Enum_DAThumb_Condition.LS: return Enum_DAThumb_Condition.HI;
                case Enum_DAThumb_Condition.HI: return Enum_DAThumb_Condition.LS;
            }
            return enumcond;
        }



        /// <summary>
        /// 覆盖该寄存器的计算结果Ri
        /// </summary>
        public bool RegisterRedirectRi(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask exetask, int rid)
        {
            // This only works when the value is in an r-register and needs to move. It rewrites
            // the destination of the last emitted instruction rather than adding a MOV, and
            // returns false when that instruction is not a recognised load or arithmetic op
            // writing ri.
            if (exetask.FID_Ok)
                return false;
            // When the registers are the same there is nothing to redirect, and false is returned.
            if (exetask.RID == rid)
                return false;
            string ri, ri2;
            ri = "r" + exetask.RID.ToString();
            ri2 = "r" + rid.ToString();
            // Only the last emitted instruction is examined. An empty list gives null, which ends
            // in false.
            DAThumb thumb = list.LastOrDefault();
            // Load pseudo-instructions hold their destination in a Register property, which is
            // rewritten directly.
            if(thumb is DALoadMemory)
            {
                DALoadMemory o = thumb as DALoadMemory;
                if(o.Register == ri)
                {
                    o.Register = ri2;
                    return true;
                }
                return false;
            }else
            if(thumb is DALoadLocal)
            {
                DALoadLocal o = thumb as DALoadLocal;
                if (o.Register == ri)
                {
                    o.Register = ri2;
                    return true;
                }
                return false;
            }else
            if(thumb is DALoadLocalAddress)
            {
                DALoadLocalAddress o = thumb as DALoadLocalAddress;
                if (o.Register == ri)
                {
                    o.Register = ri2;
                    return true;
                }
                return false;
            }else
            if(thumb is DALoadLocalST)
            {
                DALoadLocalST o = thumb as DALoadLocalST;
                if (o.Register == ri)
                {
                    o.Register = ri2;
                    return true;
                }
                return false;
            }else
            if(thumb is DALoadLocalSTAddress)
            {
                DALoadLocalSTAddress o = thumb as DALoadLocalSTAddress;
                if (o.Register == ri)
                {
                    o.Register = ri2;
                    return true;
                }
                return false;
            }else
            if(thumb is DALoadArgument)
            {
                DALoadArgument o = thumb as DALoadArgument;
                if (o.Register == ri)
                {
                    o.Register = ri2;
                    return true;
                }
                return false;
            }else
            if(thumb is DALoadArgumentAddress)
            {
                DALoadArgumentAddress o = thumb as DALoadArgumentAddress;
                if (o.Register == ri)
                {
                    o.Register = ri2;
                    return true;
                }
                return false;
            }else
            if(thumb is DALoadArgumentIndex)
            {
                DALoadArgumentIndex o = thumb as DALoadArgumentIndex;
                if (o.Register == ri)
                {
                    o.Register = ri2;
                    return true;
                }
                return false;
            }else
            switch(thumb?.E)
            {
                // MOV and LDR hold the destination in operand 0.
                case Enum_DAThumb.MOV:
                case Enum_DAThumb.LDR:
                    if (thumb.Operands.Count == 0)
                        return false;
                    if (thumb.Operands[0] != ri)
                        return false;
                    thumb.Operands[0] = ri2;
                    return true;
                case Enum_DAThumb.ADD:
                case Enum_DAThumb.SUB:
                case Enum_DAThumb.MUL:
                case Enum_DAThumb.SDIV:
                case Enum_DAThumb.UDIV:
                case Enum_DAThumb.BIC:
                case Enum_DAThumb.ASR:
                case Enum_DAThumb.LSR:
                case Enum_DAThumb.LSL:
                    if (thumb.Operands.Count == 0)
                        return false;
                    if (thumb.Operands[0] != ri)
                        return false;
                    // A two-operand form means "rd op= rm". Inserting the new destination turns it
                    // into "rnew = rd op rm", so the old register keeps its value.
                    if (thumb.Operands.Count == 2)
                    {
                        thumb.Operands.Insert(0, ri2);
                        return true;
                    }
                    // A three-operand form already names its own destination, so only that operand
                    // changes.
                    if (thumb.Operands.Count == 3)
                    {
                        thumb.Operands[0] = ri2;
                        return true;
                    }
                    return false;
            }
            return false;
        }

        /// <summary>
        /// 覆盖该寄存器的计算结果Si
        /// </summary>
        public bool RegisterRedirectSi(IList<DAThumb> list, DALadExeContext exectx, DALadExeTask exetask, int sid)
        {
            // The float counterpart of RegisterRedirectRi: it retargets the last instruction's
            // s-register destination in place.
            if (!exetask.FID_Ok)
                return false;
            if (exetask.FID == sid)
                return false;
            string sn, si;
            sn = "s" + exetask.FID.ToString();
            si = "s" + sid.ToString();
            DAThumb thumb = list.LastOrDefault();
            // The float memory load holds its destination in LoadRegister.
            if (thumb is DALoadMemorySi)
            {
                DALoadMemorySi o = thumb as DALoadMemorySi;
                if (o.LoadRegister == sn)
                {
                    o.LoadRegister = si;
                    return true;
                }
                return false;
            }
            switch (thumb?.E)
            {
                case Enum_DAThumb.MOV:
                case Enum_DAThumb.VMOV:
                case Enum_DAThumb.LDR:
                case Enum_DAThumb.VLDR:
                    if (thumb.Operands.Count == 0)
                        return false;
                    if (thumb.Operands[0] != sn)
                        return false;
                    thumb.Operands[0] = si;
                    return true;
                case Enum_DAThumb.VADD_F32:
                case Enum_DAThumb.VSUB_F32:
                case Enum_DAThumb.VMUL_F32:
                case Enum_DAThumb.VDIV_F32:
                    if(thumb.Operands.Count == 0)
                        return false;
                    if (thumb.Operands[0] != sn)
                        return false;
                    // Two-operand float arithmetic gets the new destination inserted in front, as
                    // in the integer version.
                    if(thumb.Operands.Count == 2)
                    {
                        thumb.Operands.Insert(0, si);
                        return true;
                    }
                    if(thumb.Operands.Count == 3)
                    {
                        thumb.Operands[0] = si;
                        return true;
                    }
                    return false;
            }
            return false;
        }
    }
}
