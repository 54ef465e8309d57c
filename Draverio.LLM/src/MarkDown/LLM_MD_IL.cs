/*
 * Represents one IL code block from an AI answer. ParseInstruction turns each line into an
 * LLM_MD_IL_Inst through the shared StlFixer, tracks the load stack, the M stack and the open STL
 * label, and records any synthetic instructions it creates to repair them in InstForStackProts.
 * Each parsed unit is also added to the virtual StlNet attached in Initialize, so operand errors
 * are known by the time the block is drawn. ParseInstruction returns the instruction without
 * adding it to Insts; ContinueUIElement appends table rows for the entries added since its last
 * call, and the MDV path hands display to LLM_MD_IL_MMDCodeBox. SetEnd marks finished blocks so
 * pending Preline text moves into Finline, and BuildPlainTextOverrides writes the block back as a
 * fenced il listing.
 */
using Draverio.Common;
using Draverio.Common.Programs.STLs;
using Draverio.LLM.Gens;
using Draverio.LLM.Stls;
using Draverio.MarkDown;
using Draverio.MarkDown.Core;
using Draverio.MarkDown.View.Booster;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Draverio.LLM.MarkDown
{
    public class LLM_MD_IL : MMDTPObject
    {
        /// <summary>
        /// Initialize runs during construction, so before any line is parsed StlNet is either
        /// attached and cleared or left null; with a null StlNet lines are still parsed, but no
        /// units are built.
        /// </summary>
        public LLM_MD_IL(MMDInline _parent)
            : base(_parent)
        {
            Initialize();
        }

        /// <summary>
        /// Shared drawing resources, null until VisualSource_Initialize runs; the rendering methods
        /// of this class call VisualSource_CheckAndInitialize before they use them.
        /// </summary>
        public static Brush Brush_Row;

        public static Brush Brush_RowAlt;

        public static Brush Brush_InstName;

        public static Brush Brush_InstArgs;

        public static Brush Brush_InstComment;

        public static Brush Brush_Error;

        public static Brush Background_Error;

        public static FontFamily Font_Consolas;

        /// <summary>
        /// The open STL label instruction. It is set when an LBL label is parsed and cleared by
        /// STLE; a second LBL while one is open queues a synthetic STLE, and TailProtect closes any
        /// label still open at the end.
        /// </summary>
        public LLM_MD_IL_Inst STL;

        /// <summary>
        /// Opening fence of a block treated as IL: three backticks followed by il, text or
        /// plaintext in any case, with nothing else on the line. Regex_IL_End matches a bare
        /// closing fence.
        /// </summary>
        public static readonly Regex Regex_IL_Start = new Regex("^\\s*```(il|text|plaintext)\\s*$", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        public static readonly Regex Regex_IL_End = new Regex("^\\s*```\\s*$", RegexOptions.Compiled);

        /// <summary>
        /// Instruction with a (* *) comment. Group 1 is the first token, group 2 the optional
        /// argument text and group 3 the comment, so "LD X0 (*start*)" gives "LD", "X0 " and
        /// "start".
        /// </summary>
        public static readonly Regex Regex_IL = new Regex("^\\s*([^\\s]+)\\s*(.+)?\\s*\\(\\*\\s*(.*)\\s*\\*\\)\\s*$", RegexOptions.Compiled);

        /// <summary>
        /// Fallback for a comment after ;, // or #. Because group 2 is greedy, the last separator
        /// that has text after it wins; group 3 holds the separator and group 4 the comment, so
        /// "OUT Y0 ; done" gives "OUT", "Y0 ", ";" and " done".
        /// </summary>
        public static readonly Regex Regex_IL_DiComment = new Regex("^\\s*([^\\s]+)\\s*(.+)?\\s*(;|//|#)(.+)$", RegexOptions.Compiled);

        /// <summary>
        /// Last resort: any line with a non-space character matches, so only blank text falls
        /// through all three patterns.
        /// </summary>
        public static readonly Regex Regex_IL_NoComment = new Regex("^\\s*([^\\s]+)\\s*(.+)?\\s*$", RegexOptions.Compiled);

        /// <summary>
        /// Searches a paragraph's items recursively, nested paragraphs included, for an IL block;
        /// any other inline type counts as not found.
        /// </summary>
        public static bool Exists(MMDInline inline)
        {
            if (inline is MMDParagraph)
            {
                MMDParagraph inlinegroup = (MMDParagraph)inline;
                for (int i = 0; i < inlinegroup.Items.Count; ++i)
                {
                    if (LLM_MD_IL.Exists(inlinegroup.Items[i]))
                    {
                        return true;
                    }
                }

                return false;
            }
            else if (inline is LLM_MD_IL)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets AtEnd on every IL block under the inline, recursing through paragraphs; the next
        /// ContinueUIElement on such a block moves Preline into Finline and shows it.
        /// </summary>
        public static void SetEnd(MMDInline inline)
        {
            if (inline is MMDParagraph)
            {
                MMDParagraph inlinegroup = (MMDParagraph)inline;
                for (int i = 0; i < inlinegroup.Items.Count; ++i)
                {
                    LLM_MD_IL.SetEnd(inlinegroup.Items[i]);
                }
            }

            if (inline is LLM_MD_IL)
            {
                ((LLM_MD_IL)inline).AtEnd = true;
            }
        }

        public Draverio.Common.Programs.STLs.IStlNet StlNet { get; private set; }

        /// <summary>
        /// One static fixer shared by all blocks. It normalizes names and arguments while parsing,
        /// and BuildPlainTextOverrides uses it to convert them back.
        /// </summary>
        public static readonly LLM_StlFixer StlFixer = new LLM_StlFixer();

        /// <summary>
        /// Instructions shown and serialized, in order. ParseInstruction does not add to this list,
        /// and here only TailProtect does; ContinueUIElement and LoadILs read it by index so they
        /// render only new entries.
        /// </summary>
        public readonly List<LLM_MD_IL_Inst> Insts = new List<LLM_MD_IL_Inst>();

        /// <summary>
        /// Open load blocks. A Load pushes, an output pops, and AndBack/OrBack merges the top two
        /// into one; the instruction objects are held here only to count depth.
        /// </summary>
        public readonly List<LLM_MD_IL_Inst> Stacks = new List<LLM_MD_IL_Inst>();

        /// <summary>
        /// Depth of the M stack: MPush pushes, MPop pops, and MLoad reads without popping.
        /// </summary>
        public readonly List<LLM_MD_IL_Inst> MStacks = new List<LLM_MD_IL_Inst>();

        /// <summary>
        /// Synthetic instructions created by ParseInstruction to repair stack or label state (the
        /// resource load instruction, MPS, STLE); this class only adds to the list.
        /// </summary>
        public readonly List<LLM_MD_IL_Inst> InstForStackProts = new List<LLM_MD_IL_Inst>();

        protected LLM_GenILProgram_RealTime_Exec realtimecoder;

        /// <summary>
        /// Assigning a new generator links it back to this block and restarts its IL_Index at 0;
        /// assigning the same object again returns early, so its position is kept. While a
        /// generator is set, both element builders switch to real-time display and
        /// ContinueUIElement draws nothing.
        /// </summary>
        public LLM_GenILProgram_RealTime_Exec RealTimeCoder
        {
            get
            {
                return this.realtimecoder;
            }
            set
            {
                if (this.realtimecoder == value)
                {
                    return;
                }

                this.realtimecoder = value;
                if (this.realtimecoder != null)
                {
                    this.realtimecoder.IL_Zone = this;
                    this.realtimecoder.IL_Index = 0;
                }
            }
        }

        protected LLM_GenValueComments_RealTime_Exec realtimecommentor;

        /// <summary>
        /// Unlike the coder and fixer setters, this one only links IL_Zone and leaves any index
        /// untouched.
        /// </summary>
        public LLM_GenValueComments_RealTime_Exec RealTimeCommentor
        {
            get
            {
                return this.realtimecommentor;
            }
            set
            {
                if (this.realtimecommentor == value)
                {
                    return;
                }

                this.realtimecommentor = value;
                if (this.realtimecommentor != null)
                {
                    this.realtimecommentor.IL_Zone = this;
                }
            }
        }

        protected LLM_FixILError_RealTime_Exec realtimefixer;

        /// <summary>
        /// Works like RealTimeCoder: IL_Zone points back here, and IL_Index restarts at 0 for each
        /// new fixer.
        /// </summary>
        public LLM_FixILError_RealTime_Exec RealTimeFixer
        {
            get
            {
                return this.realtimefixer;
            }
            set
            {
                if (this.realtimefixer == value)
                {
                    return;
                }

                this.realtimefixer = value;
                if (this.realtimefixer != null)
                {
                    this.realtimefixer.IL_Zone = this;
                    this.realtimefixer.IL_Index = 0;
                }
            }
        }

        /// <summary>
        /// Text waiting below the instructions. Once AtEnd is set, ContinueUIElement appends it to
        /// Finline and clears it, so BuildPlainTextOverrides never writes it twice.
        /// </summary>
        public readonly StringBuilder Preline = new StringBuilder();

        public readonly StringBuilder Finline = new StringBuilder();

        public bool AtEnd;

        /// <summary>
        /// Takes the StlNet of the net that CreateVirtual returns for the current project's main
        /// ladder and clears it before use. If the project, the ladder, the net or its StlNet is
        /// missing, it returns early and StlNet stays null.
        /// </summary>
        protected void Initialize()
        {
            IProject pro = App.MC.Pro;
            if (pro == null)
            {
                return;
            }

            Draverio.Common.Programs.Ladders.ILad lad = pro.Main;
            if (lad == null)
            {
                return;
            }

            Draverio.Common.Programs.Ladders.ILadNet net = lad.CreateVirtual();
            if (net == null)
            {
                return;
            }

            if (net.StlNet == null)
            {
                return;
            }

            this.StlNet = net.StlNet;
            this.StlNet.Clear();
        }

        /// <summary>
        /// Re-entry guard. ParseInstruction calls itself to build synthetic instructions, and while
        /// this flag is false those nested calls skip the stack bookkeeping, so they are not
        /// counted again and do not recurse further.
        /// </summary>
        private bool stack_protecting = true;

        /// <summary>
        /// Turns one line into an instruction. Returns null when the line is blank, when the fixer
        /// leaves no name, or when an AndBack/OrBack finds fewer than two open blocks. Patterns are
        /// tried from most to least specific: (* *) comment, then line comment, then no comment.
        /// </summary>
        public LLM_MD_IL_Inst ParseInstruction(string text)
        {
            Match match = null;
            LLM_MD_IL_Inst inst = null;

            if ((match = LLM_MD_IL.Regex_IL.Match(text)).Success)
            {
                inst = new LLM_MD_IL_Inst();
                inst.RawText = text;
                inst.TypeName = match.Groups[1].Value.Trim();
                // Arguments are split on spaces, tabs and commas with empty pieces dropped, so
                // "K10, D0" gives "K10" and "D0"; an unmatched group 2 yields no arguments.
                inst.Arguments.AddRange(match.Groups[2].Value.Split(new char[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries));
                inst.Comment = match.Groups[3].Value.Trim();
            }
            else if ((match = LLM_MD_IL.Regex_IL_DiComment.Match(text)).Success)
            {
                inst = new LLM_MD_IL_Inst();
                inst.RawText = text;
                inst.TypeName = match.Groups[1].Value.Trim();
                inst.Arguments.AddRange(match.Groups[2].Value.Split(new char[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries));
                inst.Comment = match.Groups[4].Value.Trim();
            }
            else if ((match = LLM_MD_IL.Regex_IL_NoComment.Match(text)).Success)
            {
                inst = new LLM_MD_IL_Inst();
                inst.RawText = text;
                inst.TypeName = match.Groups[1].Value.Trim();
                inst.Arguments.AddRange(match.Groups[2].Value.Split(new char[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries));
                inst.Comment = string.Empty;
            }

            if (inst == null)
            {
                return null;
            }

            // A trailing semicolon with nothing after it is not taken as a comment by
            // Regex_IL_DiComment, so "OUT Y0;" reaches this point with "Y0;" and is trimmed to
            // "Y0".
            if (inst.Arguments.Count > 0)
            {
                string last = inst.Arguments.LastOrDefault();
                last = last.Trim();
                if (last.EndsWith(";"))
                {
                    inst.Arguments[inst.Arguments.Count - 1] = last.Substring(0, last.Length - 1);
                }
            }

            // The fixer may replace the name and reports whether it is a rising-edge form; an
            // empty name rejects the line.
            inst.TypeName = StlFixer.FixUnit(inst.TypeName, inst.Arguments, out inst.IsRisingEdge);
            if (string.IsNullOrEmpty(inst.TypeName))
            {
                return null;
            }

            // When Parse gives null, the instruction is still returned, skips unit creation below
            // and is drawn in error colors.
            inst.TypeObject = Draverio.Core.Programs.STLs.StlUnitType.Parse(inst.TypeName);

            if (this.stack_protecting)
            {
                // Cleared before the bookkeeping so nested calls for synthetic instructions bypass
                // it; the finally block restores it even when the method returns null here or an
                // exception is caught.
                this.stack_protecting = false;
                try
                {
                    Enum_StlLogicType logic = Enum_StlLogicType.Null;
                    if (inst.TypeObject != null)
                    {
                        logic = inst.TypeObject.Logic;
                    }
                    switch (logic)
                    {
                        case Enum_StlLogicType.Load:
                            this.Stacks.Add(inst);
                            break;
                        case Enum_StlLogicType.And:
                        case Enum_StlLogicType.Or:
                        case Enum_StlLogicType.Output:
                        case Enum_StlLogicType.Null:
                        case Enum_StlLogicType.MPush:
                        case Enum_StlLogicType.MLoad:
                        case Enum_StlLogicType.MPop:
                            // Label instructions change only the open-STL state and leave the load
                            // stack alone; the break below skips the empty-stack check for them.
                            if (inst.TypeObject?.LadType?.IsLabel == true)
                            {
                                switch (inst.TypeObject.LadType.E)
                                {
                                    case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.LBL:
                                        if (this.STL != null)
                                        {
                                            // Built by the nested call, so its unit is added to
                                            // StlNet before the unit of the current label.
                                            LLM_MD_IL_Inst instStlEnd = this.ParseInstruction("STLE");
                                            this.InstForStackProts.Add(instStlEnd);
                                        }
                                        this.STL = inst;
                                        break;
                                    case Draverio.Common.Programs.Ladders.Enum_ILadUnitType.STLE:
                                        this.STL = null;
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            }
                            // Any instruction of these kinds that arrives with no open block gets
                            // the resource instruction, pushed both here and into
                            // InstForStackProts. Trace: with an empty stack, "OUT Y0" pushes it
                            // and then pops it, leaving the stack empty, so a second output gets
                            // its own.
                            if(this.Stacks.Count == 0)
                            {
                                LLM_MD_IL_Inst instLdM0 = this.ParseInstruction(Common.Properties.Resources.LLM_IL_LD_M8151);
                                this.Stacks.Add(instLdM0);
                                this.InstForStackProts.Add(instLdM0);
                            }
                            if(logic == Enum_StlLogicType.Output)
                            {
                                this.Stacks.RemoveAt(this.Stacks.Count - 1);
                            }
                            break;
                        case Enum_StlLogicType.AndBack:
                        case Enum_StlLogicType.OrBack:
                            // AndBack/OrBack merges the top two open blocks into one, so with
                            // fewer than two the line is rejected and never reaches StlNet.
                            if (this.Stacks.Count < 2)
                            {
                                return null;
                            }
                            this.Stacks.RemoveAt(this.Stacks.Count - 1);
                            break;
                    }
                    // MLoad and MPop on an empty M stack first get a synthetic MPS. For MPop that
                    // MPS is popped at once, so an unmatched MPop leaves the depth at zero.
                    switch (logic)
                    {
                        case Enum_StlLogicType.MPush:
                            this.MStacks.Add(inst);
                            break;
                        case Enum_StlLogicType.MLoad:
                            if (this.MStacks.Count == 0)
                            {
                                LLM_MD_IL_Inst instMps = this.ParseInstruction("MPS");
                                this.MStacks.Add(instMps);
                                this.InstForStackProts.Add(instMps);
                            }
                            // M stack not pop when used read.
                            break;
                        case Enum_StlLogicType.MPop:
                            if (this.MStacks.Count == 0)
                            {
                                LLM_MD_IL_Inst instMps = this.ParseInstruction("MPS");
                                this.MStacks.Add(instMps);
                                this.InstForStackProts.Add(instMps);
                            }
                            this.MStacks.RemoveAt(this.MStacks.Count - 1);
                            break;
                        default: break;
                    }
                }
                catch (Exception ex)
                {
                    Common.App.Log.WriteLine("在读取AI答案时，检查指令栈行为时，发生错误：");
                    Common.App.Log.WriteLine(ex.Message);
                }
                finally
                {
                    this.stack_protecting = true;
                }
            }

            // Units are built only when the type is known and StlNet is the concrete core net,
            // because StlUnit.Create takes that type.
            if (inst.TypeObject != null && this.StlNet is Draverio.Core.Programs.STLs.StlNet)
            {
                Draverio.Core.Programs.STLs.StlUnit stlUnit = Draverio.Core.Programs.STLs.StlUnit.Create((Draverio.Core.Programs.STLs.StlNet)this.StlNet, inst.TypeObject as Draverio.Core.Programs.STLs.StlUnitType);
                // Arguments fill operand slots in order. Arguments beyond the unit's slot count
                // stay out of the unit, so ContinueUIElement finds no operand for them and marks
                // them as errors.
                for (int j = 0; j < inst.Arguments.Count; ++j)
                {
                    if (j >= stlUnit.Count)
                    {
                        break;
                    }
                    stlUnit[j].Text = inst.Arguments[j];
                }
                inst.Instruction = stlUnit;
                if (stlUnit.LadUnit != null)
                {
                    stlUnit.LadUnit.IsRisingEdge = inst.IsRisingEdge;
                }
                // Second fixer pass on the built unit, after the operand texts and the rising-edge
                // flag are set.
                StlFixer.FixUnit(stlUnit, inst.Arguments);
                this.StlNet.Add(stlUnit);
            }

            return inst;
        }

        /// <summary>
        /// Closes a label left open at the end of the block by appending an STLE to Insts itself.
        /// STL is cleared afterwards, so a second call adds nothing.
        /// </summary>
        public void TailProtect()
        {
            if (this.STL != null)
            {
                LLM_MD_IL_Inst inst = this.ParseInstruction("STLE");
                this.Insts.Add(inst);
                this.STL = null;
            }
        }

        /// <summary>
        /// Writes the block back as a fenced il listing. Names and arguments go through
        /// ToOpenAIAssistantRule on a copy of the argument list, so Insts is not changed, and
        /// comments are written in (* *) form, which Regex_IL reads back.
        /// </summary>
        protected override void BuildPlainTextOverrides(StringBuilder sb)
        {
            sb.AppendLine("```il");
            foreach (LLM_MD_IL_Inst inst in this.Insts)
            {
                if (!string.IsNullOrEmpty(inst.Preline))
                {
                    sb.AppendLine(inst.Preline);
                }
                string typenameNew = inst.TypeName;
                List<string> argsnew = inst.Arguments.ToList();
                bool isRisingEdge = inst.IsRisingEdge;
                typenameNew = StlFixer.ToOpenAIAssistantRule(typenameNew, argsnew, isRisingEdge);
                sb.Append(typenameNew);
                foreach (string arg in argsnew)
                {
                    sb.Append(" ");
                    sb.Append(arg);
                }
                if (!string.IsNullOrWhiteSpace(inst.Comment))
                {
                    sb.Append(" (*");
                    sb.Append(inst.Comment);
                    sb.Append("*)");
                }
                sb.AppendLine();
            }
            // Pending Preline and Finline text follows the last instruction; since AtEnd handling
            // moves Preline into Finline and clears it, the same text is not written by both.
            if (this.Preline.Length > 0)
            {
                sb.AppendLine(this.Preline.ToString());
            }
            if (this.Finline.Length > 0)
            {
                sb.AppendLine(this.Finline.ToString());
            }
            sb.AppendLine("```");
        }

        public static void VisualSource_CheckAndInitialize()
        {
            if(LLM_MD_IL.VisualSource_Initialized)
            {
                return;
            }

            LLM_MD_IL.VisualSource_Initialize();
        }

        public static bool VisualSource_Initialized = false;

        /// <summary>
        /// Creates the shared brushes once. The custom brushes are frozen, which makes them
        /// immutable and usable from any WPF thread.
        /// </summary>
        public static void VisualSource_Initialize()
        {
            LLM_MD_IL.Brush_Row =
                new SolidColorBrush(Color.FromArgb(255, 255, 255, 248));
            LLM_MD_IL.Brush_Row.Freeze();
            LLM_MD_IL.Brush_RowAlt =
                new SolidColorBrush(Color.FromArgb(255, 244, 244, 255));
            LLM_MD_IL.Brush_RowAlt.Freeze();
            LLM_MD_IL.Brush_InstName = Brushes.Black;
            LLM_MD_IL.Brush_InstArgs = new SolidColorBrush(Color.FromArgb(255, 64,64,64));
            LLM_MD_IL.Brush_InstArgs.Freeze();
            LLM_MD_IL.Brush_InstComment = new SolidColorBrush(Color.FromArgb(255, 80, 144, 108));
            LLM_MD_IL.Brush_InstComment.Freeze();
            LLM_MD_IL.Brush_Error = Brushes.White;
            LLM_MD_IL.Background_Error = Brushes.Red;
            LLM_MD_IL.Font_Consolas = new FontFamily("Consolas");

            LLM_MD_IL.VisualSource_Initialized = true;
        }

        /// <summary>
        /// Builds an expander that hosts the rows and fills it starting from instruction 0. In
        /// real-time mode the expander switches to live generation instead, and ContinueUIElement
        /// adds nothing.
        /// </summary>
        public override TextElement CreateUIElement(out int subIndex)
        {
            LLM_MD_IL.VisualSource_CheckAndInitialize();

            LLM_MD_CodeExpander codeexp = new LLM_MD_CodeExpander();
            codeexp.Header = Common.Properties.Resources.IL_Program;
            if(this.RealTimeCoder != null)
            {
                codeexp.RealTimeGenerate();
            }

            BlockUIContainer bc = new BlockUIContainer(codeexp);
            subIndex = 0;
            this.ContinueUIElement(bc, ref subIndex);
            return bc;
        }

        public override MDVTPObject CreateMDVElement(out int subIndex)
        {
            LLM_MD_IL.VisualSource_CheckAndInitialize();

            // Set to the full count at once because the code box pulls instructions itself through
            // LoadILs and keeps its own position; this block is passed both as parent and as core.
            subIndex = this.Insts.Count;

            LLM_MD_IL_MDVTPObject mdv = new LLM_MD_IL_MDVTPObject(new LLM_MD_IL_MMDCodeBox(this, this)
            {
                RawText = this.RawText,
                RawTextIndex = this.RawTextIndex,
            });
            // Real-time mode has to be flagged before the first Build, which then shows a single
            // message instead of the instructions.
            if (this.RealTimeCoder != null)
            {
                mdv.RealTimeGenerate();
            }
            return mdv;
        }

        /// <summary>
        /// Appends rows for Insts from subIndex onward and then sets subIndex to the count, so
        /// repeated calls during streaming add only new instructions.
        /// </summary>
        public override void ContinueUIElement(TextElement uie, ref int subIndex)
        {
            if (this.RealTimeCoder != null)
            {
                return;
            }

            LLM_MD_IL.VisualSource_CheckAndInitialize();

            FlowDocument il_doc = (((BlockUIContainer)uie).Child as LLM_MD_CodeExpander).UI_Doc;
            // Rows continue in the table that is last in the document, so successive calls extend
            // one table. A Preline paragraph sets both to null, which makes the next row start a
            // new table.
            Table lastbloctable = il_doc.Blocks.LastOrDefault() as Table;
            TableRowGroup lastrowgroup = lastbloctable != null ? lastbloctable.RowGroups[0] : null;
            for (int i = subIndex, ilen = this.Insts.Count; i < ilen; ++i)
            {
                LLM_MD_IL_Inst inst = this.Insts[i];
                Paragraph parag = null, parag_ann = null;

                if (!string.IsNullOrWhiteSpace(inst.Preline))
                {
                    Paragraph parag_ann_2 = new Paragraph();
                    parag_ann_2.Inlines.Add(new Run()
                    {
                        Text = inst.Preline,
                        Foreground = LLM_MD_IL.Brush_InstComment,
                        FontFamily = LLM_MD_IL.Font_Consolas,
                        FontStyle = FontStyles.Italic,
                    });

                    il_doc.Blocks.Add(parag_ann_2);

                    lastbloctable = null;
                    lastrowgroup = null;
                }

                Run run;
                if (lastbloctable == null)
                {
                    lastbloctable = new Table();
                    lastrowgroup = new TableRowGroup();
                    TableColumn column_1 = new TableColumn(), column_2 = new TableColumn();
                    column_1.Width = new GridLength(1, GridUnitType.Auto);
                    column_2.Width = new GridLength(1, GridUnitType.Auto);
                    lastbloctable.Columns.Add(column_1);
                    lastbloctable.Columns.Add(column_2);
                    lastbloctable.RowGroups.Add(lastrowgroup);
                    il_doc.Blocks.Add(lastbloctable);
                }

                parag = new Paragraph();
                parag_ann = new Paragraph();

                run = new Run();
                // Rising-edge instructions show "(P)" after the name; an unknown type shows its
                // name in white on red.
                run.Text = inst.TypeName + (inst.IsRisingEdge ? "(P)" : "");
                run.FontFamily = LLM_MD_IL.Font_Consolas;
                run.FontWeight = FontWeights.Bold;
                if (inst.TypeObject == null)
                {
                    run.Foreground = LLM_MD_IL.Brush_Error;
                    run.Background = LLM_MD_IL.Background_Error;
                }
                else
                {
                    run.Foreground = LLM_MD_IL.Brush_InstName;
                }
                parag.Inlines.Add(run);
                for (int j = 0; j < inst.Arguments.Count; ++j)
                {
                    // An argument has an operand only when a unit was built and has a slot at that
                    // position; a missing operand, or one with an Error, is drawn as an error.
                    Draverio.Common.Programs.Ladders.ILadVal instarg = null;
                    if (inst.Instruction != null && inst.Instruction.Count > j)
                    {
                        instarg = inst.Instruction[j];
                    }

                    run = new Run();
                    run.Text = " " + inst.Arguments[j];
                    run.FontFamily = LLM_MD_IL.Font_Consolas;
                    if (instarg != null && instarg.Error == null)
                    {
                        run.Foreground = LLM_MD_IL.Brush_InstArgs;
                    }
                    else
                    {
                        run.Foreground = LLM_MD_IL.Brush_Error;
                        run.Background = LLM_MD_IL.Background_Error;
                    }
                    parag.Inlines.Add(run);
                }

                parag_ann.Inlines.Add(new Run()
                {
                    Text = inst.Comment,
                    Foreground = LLM_MD_IL.Brush_InstComment,
                    FontFamily = LLM_MD_IL.Font_Consolas,
                    FontStyle = FontStyles.Italic,
                });

                TableCell tc_1 = new TableCell(parag);
                TableCell tc_2 = new TableCell(parag_ann);
                // Shading alternates on the instruction index i across the whole block, not per
                // table: index 0 uses Brush_Row and index 1 uses Brush_RowAlt.
                tc_1.Background = tc_2.Background = (i & 1) != 0 ? LLM_MD_IL.Brush_RowAlt : LLM_MD_IL.Brush_Row;

                TableRow row = new TableRow();
                row.Cells.Add(tc_1);
                row.Cells.Add(tc_2);
                lastrowgroup.Rows.Add(row);
            }
            subIndex = this.Insts.Count;

            // Once the block is finished, pending Preline joins Finline, and finline_paragraph
            // ensures the Finline paragraph is added only once; that paragraph shows Finline as it
            // stood at this call.
            if (AtEnd)
            {
                if (this.Preline.Length > 0)
                {
                    this.Finline.Append(this.Preline.ToString());
                    this.Preline.Clear();
                }

                if (this.Finline.Length > 0 && this.finline_paragraph == null)
                {
                    Paragraph parag_ann = new Paragraph();
                    parag_ann.Inlines.Add(new Run()
                    {
                        Text = this.Finline.ToString(),
                        Foreground = LLM_MD_IL.Brush_InstComment,
                        FontFamily = LLM_MD_IL.Font_Consolas,
                        FontStyle = FontStyles.Italic,
                    });

                    il_doc.Blocks.Add(parag_ann);
                    this.finline_paragraph = parag_ann;
                }
            }
        }

        private Paragraph finline_paragraph;

        /// <summary>
        /// View objects of other types are ignored; Build on the IL view loads only the
        /// instructions that are not yet loaded.
        /// </summary>
        public override void ContinueMDVElement(MDVTPObject mdv, ref int subIndex)
        {
            subIndex = this.Insts.Count;
            LLM_MD_IL_MDVTPObject il_mdv = mdv as LLM_MD_IL_MDVTPObject;
            if (il_mdv == null)
            {
                return;
            }

            il_mdv.Build();
        }
    }
}
