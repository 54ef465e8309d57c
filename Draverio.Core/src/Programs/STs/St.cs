/*
 * Holds one structured-text program block of a project: its source text, the code tree parsed from
 * it, editor caret and scroll state, and the objects and errors produced by compiling it. Setting
 * Code resets the tree and clears IsCompiledValid. Compile then analyzes the text again, copies
 * the POU header into FunctionName, ReturnType and ProgramType, rebuilds BlockVariables, keeps
 * only non-overlapping errors, and registers the new objects under a virtual net and unit of the
 * owning Lad. The gather and alloc methods walk those objects recursively through HandleObject and
 * assign global memory, pulse, Modbus, attach and MC ids, either from a FragmentHeap or from a
 * running counter. Other members offer fixing schemes for errors, text find and replace, binary
 * save and load, and C code output through St2CCode.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Mains.Finds;
using Draverio.Common.MessageBoxs;
using Draverio.Common.Programs;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.FuncBlocks.Trees;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Values;
using Draverio.Common.Properties;
using Draverio.Core.Compile;
using Draverio.Core.Programs.FuncBlocks.Trees;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.STs.Fixings;
using Draverio.Core.STs;
using Draverio.Core.Progresses;
using System;
using System.Linq;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;

namespace Draverio.Core.Programs.STs
{
#pragma warning disable 1591

    /// <summary>
    /// One instance can compile any IStCore passed to Compile and stores the results on that core.
    /// The header fields are copied only when the core is an St, and the args refresh flag is set
    /// only when the core is this instance.
    /// </summary>
    public class St : ISt, IStCore, IStCoreWithBlockVariables, INotifyPropertyChanged, INotifyPropertyChanging, IDisposable, IBinaryObject
    {
        /// <summary>
        /// Owning project. Compile reads its VS.ChangedTick and Find reads its Progress, so it must
        /// be set before either runs.
        /// </summary>
        private Project parent;
        /// <summary>
        /// Ladder this block belongs to. It supplies locals for Regist, the virtual net for
        /// RegistObjects, UpdateArgsFromST, GetLadType and the Stl used by the C output methods.
        /// </summary>
        private Lad lad;
        private string name;
        private string functionname;
        private IStDataType returntype;
        private Enum_StProgramType programtype;
        private string path;
        private bool isvisibled = true;
        private CodeTree tree;
        private bool iscompiledvalid;
        /// <summary>
        /// Project VS ChangedTick seen by the last Compile. A mismatch forces the next Compile to
        /// analyze again, even when the text has not changed.
        /// </summary>
        private int compiledtick;
        /// <summary>
        /// Virtual net and unit are created lazily by RegistObjects and disposed by ClearObjects.
        /// Every ladder value found in the compiled objects gets virtualunit as its Parent.
        /// </summary>
        private ILadNet virtualnet;
        private ILadUnit virtualunit;
        /// <summary>
        /// Caret and scroll values are view state only. They raise change events, but Save does not
        /// write them.
        /// </summary>
        private int caretoffset;
        private int caretlength;
        private double horizontaloffset;
        private double verticaloffset;
        /// <summary>
        /// Starts true and is set true again whenever Compile rebuilds this block's own variables.
        /// GetLadType, ToCFinal and ToCSimu call lad.UpdateArgsFromST once and then clear it, so
        /// the refresh runs at most once per compile.
        /// </summary>
        private bool _need_UpdateArgsFromST = true;

        /// <summary>
        /// Parent is taken from the given Lad, so a null Lad leaves both Lad and Parent null.
        /// </summary>
        public St(Lad _lad)
        {
            parent = _lad?.Parent;
            name = Resources.NewSTBlock;
            functionname = "function_name";
            programtype = Enum_StProgramType.function;
            path = name;
            lad = _lad;
            // The field is assigned directly rather than through Code, so no events fire and
            // IsCompiledValid stays false. A tree is built at once because _SetCode calls
            // tree.IvReset and needs a tree to exist.
            code = string.Empty;
            tree = CreateCodeTree(code) as CodeTree;
        }
        /// <summary>
        /// Disposes the tree's culture info and then the tree, and drops all three references.
        /// After this, setting Code or calling IvChange dereferences a null tree, so the block must
        /// not be edited once disposed.
        /// </summary>
        public void Dispose()
        {
            tree?.CultureInfo?.Dispose();
            tree?.Dispose();
            parent = null;
            lad = null;
            tree = null;
        }
        /// <summary>
        /// For example, Name "Block1" with FunctionName "f" gives "Block1(f)".
        /// </summary>
        public override string ToString()
        {
            return $"{Name}({FunctionName})";
        }

        public Project Parent
        {
            get { return parent; }
            set { IvProp0("Parent"); parent = value; IvProp1("Parent"); }
        }
        /// <summary>
        /// The setter converts with "as", so assigning an IProject that is not a Project stores
        /// null. The Lad and Tree interface setters below behave the same way.
        /// </summary>
        IProject ISt.Parent
        {
            get { return Parent; }
            set { Parent = value as Project; }
        }
        public Lad Lad
        {
            get { return lad; }
            set { IvProp0("Lad"); lad = value; IvProp1("Lad"); }
        }
        ILad ISt.Lad
        {
            get { return Lad; }
            set { Lad = value as Lad; }
        }

        public bool IsVisibled
        {
            get { return isvisibled; }
            set { IvProp0("IsVisibled"); isvisibled = value; IvProp1("IsVisibled"); }
        }
        public string Name
        {
            get { return name; }
            set { IvProp0("Name"); name = value; IvProp1("Name"); }
        }
        public string FunctionName
        {
            get { return functionname; }
            set { IvProp0("FunctionName"); functionname = value; IvProp1("FunctionName"); }
        }
        public IStDataType ReturnType
        {
            get { return returntype; }
            set { IvProp0("ReturnType"); returntype = value; IvProp1("ReturnType"); }
        }
        public Enum_StProgramType ProgramType
        {
            get { return programtype; }
            set { IvProp0("ProgramType"); programtype = value; IvProp1("ProgramType"); }
        }
        public string Path
        {
            get { return path; }
            set { IvProp0("Path"); path = value; IvProp1("Path"); }
        }

        /// <summary>
        /// Raw ST source. The Code setter sends every assignment through _SetCode, so each change
        /// also resets the tree and invalidates the compiled state.
        /// </summary>
        private string code = string.Empty;
        public string Code
        {
            get { return code; }
            set { _SetCode(value); }
        }
        public CodeTree Tree
        {
            get { return tree; }
            set { _SetTree(value); }
        }
        ICodeTree IStCore.Tree
        {
            get { return Tree; }
            set { Tree = value as CodeTree; }
        }
        /// <summary>
        /// Top-level objects from the latest Compile. Compile fills this list through Objects, and
        /// ClearObjects unregisters and empties it. The getter returns the live list, not a copy.
        /// </summary>
        private List<IStObject> objects = new List<IStObject>();
        public IList<IStObject> Objects
        {
            get { return objects; }
        }
        /// <summary>
        /// Clones of the variables declared in the source, rebuilt on each Compile that actually
        /// runs.
        /// </summary>
        private List<IStBlockVariable> blockvars = new List<IStBlockVariable>();
        public IList<IStBlockVariable> BlockVariables
        {
            get { return blockvars; }
        }
        /// <summary>
        /// Errors from the latest Compile, sorted by start index with overlapping entries removed.
        /// </summary>
        private List<IStError> errors = new List<IStError>();
        public IList<IStError> Errors
        {
            get { return errors; }
        }
        public bool IsCompiledValid
        {
            get { return iscompiledvalid; }
            set { _SetIsCompiledVaild(value); }
        }
        public int CompiledTick
        {
            get { return compiledtick; }
            set { _SetCompiledTick(value); }
        }
        public int CaretOffset
        {
            get { return caretoffset; }
            set { IvProp0("CaretOffset"); caretoffset = value; IvProp1("CaretOffset"); }
        }
        public int CaretLength
        {
            get { return caretlength; }
            set { IvProp0("CaretLength"); caretlength = value; IvProp1("CaretLength"); }
        }
        public double HorizontalOffset
        {
            get { return horizontaloffset; }
            set { IvProp0("HorizontalOffset"); horizontaloffset = value; IvProp1("HorizontalOffset"); }
        }
        public double VerticalOffset
        {
            get { return verticaloffset; }
            set { IvProp0("VerticalOffset"); verticaloffset = value; IvProp1("VerticalOffset"); }
        }
        /// <summary>
        /// The field is updated before PropertyChanging is raised, so Changing handlers already see
        /// the new text. The tree is reset from the new text between the two events.
        /// IsCompiledValid is cleared last, so the next Compile analyzes again.
        /// </summary>
        protected void _SetCode(string value)
        {
            code = value;
            IvProp0("Code");
            tree.IvReset(code);
            IvProp1("Code");
            IsCompiledValid = false;
        }
        /// <summary>
        /// Replacing the tree does not touch IsCompiledValid. Compile clears that flag itself when
        /// it has to create a missing tree.
        /// </summary>
        protected void _SetTree(CodeTree value)
        {
            IvProp0("Tree");
            tree = value;
            IvProp1("Tree");
        }
        protected void _SetIsCompiledVaild(bool value)
        {
            IvProp0("IsCompiledValid");
            iscompiledvalid = value;
            IvProp1("IsCompiledValid");
        }
        protected void _SetCompiledTick(int value)
        {
            IvProp0("CompiledTick");
            compiledtick = value;
            IvProp1("CompiledTick");
        }
        public ISt GetSt()
        {
            return this;
        }
        /// <summary>
        /// Always returns a new tree built from the given text with CodeSys culture info. Nothing
        /// is cached on the block.
        /// </summary>
        public ICodeTree CreateCodeTree(string code)
        {
            return new CodeTree(null, new CodeTreeCultureInfo(Enum_CodeTreeCultureInfo.CodeSys), code, 0);
        }
        /// <summary>
        /// Builds sample source for the current ProgramType, with FunctionName and the localized
        /// comment resources embedded, and assigns it to Code. That resets the tree and invalidates
        /// compilation. For any other ProgramType the builder stays empty, so Code becomes an empty
        /// string.
        /// </summary>
        public void CreateDemo()
        {
            StringBuilder sb = new StringBuilder();
            if (ProgramType == Enum_StProgramType.function)
            {
                // The function is declared to return udint, and its result is set by assigning to
                // the function's own name.
                sb.Append($"FUNCTION {FunctionName}: udint; //{Resources.StDemoComment1}\n");
                sb.Append($"\tVAR_INPUT //{Resources.StDemoComment2}\n");
                sb.Append($"\t\tinputVariable : bool; //{Resources.StDemoComment3}\n");
                sb.Append($"\tEND_VAR\n\n");
                sb.Append($"\tVAR //{Resources.StDemoComment4}\n");
                sb.Append($"\t\tlocalVariable : real := 13.3; //{Resources.StDemoComment5}\n");
                sb.Append($"\tEND_VAR\n\n");
                sb.Append($"\t{FunctionName} := bool_to_udint(inputVariable);\n\n");
                sb.Append($"END_FUNCTION");
            }
            else if (ProgramType == Enum_StProgramType.function_block)
            {
                sb.Append($"FUNCTION_BLOCK {FunctionName} //{Resources.StDemoComment6}\n\n");
                sb.Append($"//{Resources.StDemoComment7}\n");
                sb.Append($"//{Resources.StDemoComment8}\n");
                sb.Append($"//{Resources.StDemoComment9}\n");
                sb.Append($"//{Resources.StDemoComment10}\n\n");
                sb.Append($"\tVAR_INPUT //{Resources.StDemoComment2}\n");
                sb.Append($"\t\tU : bool; //{Resources.StDemoComment11}\n");
                sb.Append($"\t\tRes : bool; //{Resources.StDemoComment12}\n");
                sb.Append($"\t\tN : udint; //{Resources.StDemoComment13}\n");
                sb.Append($"\tEND_VAR\n\n");
                sb.Append($"\tVAR_OUTPUT //{Resources.StDemoComment14}\n");
                sb.Append($"\t\tQ : udint; //{Resources.StDemoComment15}\n");
                sb.Append($"\tEND_VAR\n\n");
                sb.Append($"\tVAR //{Resources.StDemoComment4}\n");
                sb.Append($"\t\tCounterValue : udint := 0; //{Resources.StDemoComment16}\n");
                sb.Append($"\t\tlast_U : bool := FALSE; //{Resources.StDemoComment17}\n");
                sb.Append($"\tEND_VAR\n\n");
                sb.Append($"//{Resources.StDemoComment18}\n");
                // The counting logic sits inside a (* *) block comment, so only the declarations
                // remain active text.
                sb.Append($"(*\n");
                sb.Append($"IF U and not last_U THEN\n");
                sb.Append($"\tCounterValue := CounterValue + 1;\n");
                sb.Append($"END_IF;\n");
                sb.Append($"last_U := U;\n");
                sb.Append($"Q := CounterValue;\n");
                sb.Append($"*)\n");
                sb.Append($"END_FUNCTION_BLOCK\n");
            }
            else if (ProgramType == Enum_StProgramType.type)
            {
                // Class demo: one member plus a getter method and a setter method that reads and
                // writes that member.
                sb.Append($"CLASS {FunctionName} // {Resources.StDemoComment19}\n\n");
                sb.Append($"\t//{Resources.StDemoComment20}\n");
                sb.Append($"\tmember_value : DINT;\n\n");
                sb.Append($"\t//{Resources.StDemoComment21}\n");
                sb.Append($"\tMETHOD GetValue : DINT\n");
                sb.Append($"\t\t//{Resources.StDemoComment24}\n");
                sb.Append($"\t\tGetValue := member_value;\n");
                sb.Append($"\tEND_METHOD\n");
                sb.Append($"\t//{Resources.StDemoComment22}\n\n");
                sb.Append($"\tMETHOD SetValue\n");
                sb.Append($"\tVAR_INPUT\n");
                sb.Append($"\t\tnewValue : DINT;\n");
                sb.Append($"\tEND_VAR\n");
                sb.Append($"\t\t//{Resources.StDemoComment24}\n");
                sb.Append($"\t\tmember_value := newValue;\n");
                sb.Append($"\tEND_METHOD\n");
                sb.Append($"\t//{Resources.StDemoComment23}\n\n");
                sb.Append($"END_CLASS\n");
            }
            Code = sb.ToString();
        }
        /// <summary>
        /// Does nothing for a null core. Otherwise it holds a lock on this instance for the whole
        /// pass, so concurrent compiles through the same St run one at a time.
        /// </summary>
        public void Compile(IStCore core, IList<char> charlist)
        {
            if (core == null) return;
            lock (this)
            {
                // A core without a tree gets one built from its current code. It is marked invalid
                // so analysis cannot be skipped.
                if (core.Tree == null)
                {
                    core.Tree = CreateCodeTree(core.Code);
                    core.IsCompiledValid = false;
                }
                // If the project's ChangedTick moved since the last compile, the new tick is
                // recorded and the result is invalidated. This reruns analysis even when the text
                // is unchanged.
                if (core.CompiledTick != parent.VS.ChangedTick)
                {
                    core.CompiledTick = parent.VS.ChangedTick;
                    core.IsCompiledValid = false;
                }
                // Returns early when the cached result is still valid, leaving Objects, Errors and
                // BlockVariables as they were.
                if (core.IsCompiledValid) return;
                StAnalyzer analyzer = new StAnalyzer(core, charlist, core.Tree);
                StExtraChecker extracheck = new StExtraChecker(this, core);
                // This first analysis pass is used only to read header and declaration
                // information. The objects stored later come from a second Analyze call.
                IList<IStObject> stobject_maybe_underpou = analyzer.Analyze();
                List<IStBlockVariable> blockstvar = new List<IStBlockVariable>();
                List<IStObject> stobject_underpou = new List<IStObject>();
                // Flattens one level. Each POU object is replaced by its preview header (when
                // present) followed by its inner objects, and other objects are kept in place. For
                // example, [Pou{header H, objects A, B}, C] becomes [H, A, B, C].
                foreach (IStObject stobject in stobject_maybe_underpou)
                    if (!(stobject is IStPouObject)) stobject_underpou.Add(stobject);
                    else
                    {
                        IStPouObject stpou = (IStPouObject)stobject;
                        if (stpou.PreviewHeader != null) stobject_underpou.Add(stpou.PreviewHeader);
                        stobject_underpou.AddRange(stpou.Objects);
                    }
                stobject_maybe_underpou = stobject_underpou;
                //添加有关POU的信息(从IStPouPreviewHeader获取)
                foreach (IStObject stobject in stobject_maybe_underpou)
                    if (stobject is IStPouPreviewHeader && core is St)
                    {
                        St location_st = (St)core;
                        IStPouPreviewHeader preview = (IStPouPreviewHeader)stobject;
                        location_st.FunctionName = preview.Name.Text;
                        location_st.ReturnType = preview.ReturnType;
                        switch (preview.PouAttribute)
                        {
                            case Enum_Pou.Function:
                                location_st.ProgramType = Enum_StProgramType.function;
                                break;
                            case Enum_Pou.FunctionBlock:
                                location_st.ProgramType = Enum_StProgramType.function_block;
                                break;
                            default:
                                break;
                        }
                    }
                //添加定义变量的信息(从IStVariableGroup获取)
                foreach (IStObject stobject in stobject_maybe_underpou)
                    if (stobject is IStVariableGroup)
                    {
                        IStVariableGroup stvargroup = (IStVariableGroup)stobject;
                        // Null declarations are skipped. A declaration whose Names holds two
                        // entries yields two block variables, created with name index 0 and 1 of
                        // the same group.
                        for (int index0 = 0; index0 < stvargroup.Count; index0++)
                        {
                            IStVariableDeclear declear = stvargroup[index0];
                            if (declear == null) continue;
                            for (int index1 = 0; index1 < declear.Names.Count; index1++)
                            {
                                StBlockVariable blockvar = new StBlockVariable(declear.CreateVariable(stvargroup, index1));
                                blockstvar.Add(blockvar);
                            }
                        }
                    }

                // The core's existing variables are disposed and cleared, then refilled with
                // clones, so the core never holds the instances in the local list.
                if (core is IStCoreWithBlockVariables)
                {
                    IStCoreWithBlockVariables cast_core = (IStCoreWithBlockVariables)core;
                    cast_core.BlockVariables.Dispose();
                    cast_core.BlockVariables.Clear();
                    foreach (IStBlockVariable blockvar in blockstvar)
                        cast_core.BlockVariables.Add(blockvar.Clone());
                    if (cast_core == this)
                        _need_UpdateArgsFromST = true;
                }

                //词义解析
                stobject_maybe_underpou = analyzer.Analyze();
                // The error list starts from the analyzer's own errors. SyntaxCheck and
                // GrammerCheck on each object of the second pass then append to it.
                List<IStError> stobject_errors = new List<IStError>(analyzer.Errors);

                List<IStObject> stobject_dependons = new List<IStObject>();
                foreach (IStObject stobject in stobject_maybe_underpou)
                {
                    stobject.SyntaxCheck(stobject_errors, extracheck);
                    stobject.GrammerCheck(stobject_errors, extracheck, stobject_dependons);
                }

                // Sorts by start index ascending; at equal index the longer error comes first
                // because the length comparison is negated. For example, (5,3), (5,10), (2,1) as
                // (index, length) sorts to (2,1), (5,10), (5,3).
                stobject_errors.Sort((e0, e1) =>
                {
                    int value = e0.Index.CompareTo(e1.Index);
                    if (value != 0)
                        return value;
                    return -e0.Length.CompareTo(e1.Length);
                });
                List<IStError> errors_final = new List<IStError>();
                // Keeps an error only if it starts at or after the end of the last kept error.
                // Continuing the example: (2,1) is kept and ends at 3; (5,10) is kept and ends at
                // 15; (5,3) starts inside it and is dropped. Because of the sort, the widest error
                // at each start wins.
                foreach (IStError stobject_error in stobject_errors)
                    if (!(errors_final.Count == 0))
                    {
                        IStError last = errors_final.LastOrDefault();
                        if (stobject_error.Index >= last.Index + last.Length)
                            errors_final.Add(stobject_error);
                    }
                    else errors_final.Add(stobject_error);

                // Reuses the same list so the filtered errors are what gets copied into
                // core.Errors below.
                stobject_errors.Clear();
                stobject_errors.AddRange(errors_final);

                // Old objects are unregistered and the virtual net is disposed before the new
                // objects are added. RegistObjects creates a new net and unit only when those
                // fields are null, so this order gives the fresh objects a fresh unit.
                core.ClearObjects();
                foreach (IStObject stobject in stobject_maybe_underpou)
                    core.Objects.Add(stobject);
                core.RegistObjects();

                // Errors are replaced wholesale and the result is marked valid. A later Code edit,
                // IvChange or tick change invalidates it again.
                core.Errors.Clear();
                foreach (IStError error in stobject_errors) core.Errors.Add(error);
                core.IsCompiledValid = true;
            }
        }
        /// <summary>
        /// Registers children first through HandleObject, then the object's own ladder value if it
        /// has one. A name whose store belongs to a local value is rebound to the local of this
        /// block's lad with that name, using that local's user data type. If the lad has no such
        /// local, the value is added nowhere but still gets the unit as Parent. Any other value is
        /// added to its store's parent.
        /// </summary>
        public void Regist(IStObject st_object, ILadUnit stb_unit)
        {
            HandleObject(st_object, (st_sub) => Regist(st_sub, stb_unit));
            if (st_object?.DataContext is ILadVal)
            {
                ILadVal ladval = (ILadVal)st_object.DataContext;
                IValInfo store_parent = ladval.Store?.Parent;
                if (st_object is IStName && store_parent is ILadLocalVal)
                {
                    IStName stname = (IStName)st_object;
                    ILadLocalVal ladlocalval = lad?.GetLocal(stname.Text);
                    if (ladlocalval != null)
                    {
                        IValStore valstore = ladlocalval.GetStore(stname.Text, ladlocalval.DataTypeFromUser);
                        ((LadVal)ladval).Store = valstore;
                        ladlocalval.Add(ladval);
                    }
                }
                else
                    store_parent?.Add(ladval);
                ladval.Parent = stb_unit;
            }
        }
        /// <summary>
        /// Mirror of Regist: children are handled first, then the value is removed from its store
        /// parent. A local left with no values is removed from its ladder, and the value's Parent
        /// is cleared.
        /// </summary>
        public void Unregist(IStObject st_object)
        {
            HandleObject(st_object, Unregist);
            if (st_object?.DataContext is ILadVal)
            {
                ILadVal ladval = (ILadVal)st_object.DataContext;
                IValInfo store_parent = ladval.Store?.Parent;
                if (store_parent != null)
                {
                    store_parent.Remove(ladval);
                    if (store_parent is ILadLocalVal)
                    {
                        ILadLocalVal ladlocalval = (ILadLocalVal)store_parent;
                        if (ladlocalval.LadVals.Count() == 0)
                            ladlocalval.LadParent?.RemoveLocal(ladlocalval);
                    }
                }
                ladval.Parent = null;
            }
        }
        /// <summary>
        /// Applies the action to each child visited by ForEach and, for expressions, to every
        /// operand by index. The object itself is not passed to the action, so callers recurse
        /// through the action and do their own work after the children.
        /// </summary>
        public void HandleObject(IStObject st_object, Action<IStObject> _todo)
        {
            st_object.ForEach(_todo);
            if (st_object is IStExpr)
            {
                IStExpr expr = (IStExpr)st_object;
                for (int index = 0; index < expr.Count; index++)
                    _todo?.Invoke(expr[index]);
            }
        }
        /// <summary>
        /// Unregisters every object before clearing the list, then disposes the unit from the net
        /// and the net from the lad. Disposing the net needs lad to be set. Both fields are nulled
        /// in all cases so RegistObjects starts fresh.
        /// </summary>
        public void ClearObjects()
        {
            foreach (IStObject stobject in objects)
                Unregist(stobject);
            objects.Clear();
            if (virtualnet != null)
            {
                if (virtualunit != null)
                    virtualnet.DisposeVirtual(virtualunit);
                lad.DisposeVirtual(virtualnet);
            }
            virtualunit = null;
            virtualnet = null;
        }
        /// <summary>
        /// Creates the net and unit only if missing. All top-level objects are then registered
        /// under that single unit.
        /// </summary>
        public void RegistObjects()
        {
            if (virtualnet == null) virtualnet = lad.CreateVirtual();
            if (virtualunit == null) virtualunit = virtualnet.CreateVirtual();
            foreach (IStObject stobject in objects)
                Regist(stobject, virtualunit);
        }
        /// <summary>
        /// Iterator: nothing runs until the result is enumerated. A variable error first needs a
        /// non-blank name that, once trimmed, consists only of upper- or lowercase letters, digits
        /// not in first position, and underscores. For example, "_x1" passes, while "1x" and "a.b"
        /// end the sequence empty.
        /// </summary>
        public IEnumerable<IStFixingScheme> GetFixingSchemes(IStError error)
        {
            if (error is IStVariableError)
            {
                IStVariableError varerr = (IStVariableError)error;
                if (string.IsNullOrWhiteSpace(varerr.VariableName))
                    yield break;
                string varname = varerr.VariableName.Trim();
                bool isidentifyer = true;
                for (int index = 0; index < varname.Length; index++)
                {
                    char c = varname[index];
                    if (char.IsDigit(c))
                    {
                        if (index == 0)
                        {
                            isidentifyer = false;
                            break;
                        }
                        continue;
                    }
                    if (!char.IsLower(c) && !char.IsUpper(c) && c != '_')
                    {
                        isidentifyer = false;
                        break;
                    }
                }
                if (!isidentifyer) yield break;
            }
            // A null error gives a null switch value, which falls to default and yields nothing.
            switch (error?.E)
            {
                // Schemes are yielded in the order they should be offered: a spelling replacement
                // first when a similar label is found, then registering the symbol, declaring a
                // local, and declaring a global. The last three are always offered for a variable
                // error.
                case Enum_StError.UndefinedVariable:
                case Enum_StError.CannotCalled:
                    {
                        if (!(error is IStVariableError)) yield break;
                        IStVariableError varerr = (IStVariableError)error;
                        string varname = varerr.VariableName.Trim();

                        #region 变量拼写修正

                        try
                        {
                            // The result of Find is not read here. Any exception from it, or from
                            // the similar-label lookup below, is swallowed so the remaining
                            // schemes still appear.
                            using (PreferredDataTypeFinding finding = new PreferredDataTypeFinding(varerr))
                            {
                                finding.Find();
                            }
                        }
                        catch (Exception) { }
                        ReplaceVariable variable = null;
                        try
                        {
                            string dulpster = App.VS.SimiliarLabel(varname);
                            if (!string.IsNullOrEmpty(dulpster))
                                variable = new ReplaceVariable(error, dulpster);
                        }
                        catch (Exception) { }
                        if (variable != null) yield return variable;

                        #endregion

                        yield return new RegisterSymbolOnGValList(error);
                        yield return new DeclearLocalVar(error);
                        yield return new DeclearGlobalVar(error);
                        yield break;
                    }
                // Needs a variable error that carries a data type. The first block variable whose
                // name matches case-insensitively under the current culture yields a single
                // ChangeVarDataType and ends the sequence. Otherwise a global-list type change is
                // offered only when it resolved both an address and a data type.
                case Enum_StError.VariableRepeatedDeclaration:
                case Enum_StError.MissDataType:
                    {
                        if (error is IStVariableError)
                        {
                            IStVariableError varerr = (IStVariableError)error;
                            if (varerr.DataType != null)
                            {
                                string varname = varerr.VariableName.Trim();
                                if (error.Parent is IStCoreWithBlockVariables)
                                {
                                    IStCoreWithBlockVariables withblockvars = (IStCoreWithBlockVariables)error.Parent;
                                    ChangeVarDataType changedatatype = null;
                                    foreach (IStBlockVariable blockvar in withblockvars.BlockVariables)
                                    {
                                        if (string.IsNullOrEmpty(blockvar.Name)) continue;
                                        if (blockvar.Name.Equals(varname, StringComparison.CurrentCultureIgnoreCase))
                                        {
                                            changedatatype = new ChangeVarDataType(error, blockvar);
                                            break;
                                        }
                                    }
                                    if (changedatatype != null)
                                    {
                                        yield return changedatatype;
                                        yield break;
                                    }
                                }

                                if (!string.IsNullOrEmpty(varname))
                                {
                                    ChangeDataTypeOnGValList change = new ChangeDataTypeOnGValList(varerr);
                                    if (!string.IsNullOrEmpty(change.PlcRegAddress) && !string.IsNullOrEmpty(change.PlcDataType))
                                        yield return change;
                                }
                            }
                        }
                        break;
                    }
                default:
                    {
                        yield break;
                    }
            }
        }
        /// <summary>
        /// Applies the scheme to this block's own code and symbols.
        /// </summary>
        public void ApplyFixingScheme(IStFixingScheme scheme)
        {
            ApplyFixingScheme(scheme, this);
        }
        /// <summary>
        /// Code fixes replace core.Code, which resets its tree and invalidates its compile; the
        /// caret outputs are discarded. The two global-list schemes change the symbol found at the
        /// scheme's address. Any other scheme type is ignored.
        /// </summary>
        public void ApplyFixingScheme(IStFixingScheme scheme, IStCore core)
        {
            if (scheme is IStFixingCode)
            {
                IStFixingCode fixing = (IStFixingCode)scheme;
                int startcaret = -1;
                int caretlen = 0;
                core.Code = fixing.FixedCode(out startcaret, out caretlen);
            }
            else if (scheme is RegisterSymbolOnGValList)
            {
                RegisterSymbolOnGValList rs = (RegisterSymbolOnGValList)scheme;
                if (string.IsNullOrEmpty(rs.Address)) return;
                IValInfo valinfo = App.VS.GetInfo(rs.Address);
                if (valinfo == null) return;
                // Label and comment are overwritten only when the scheme supplies non-empty
                // values.
                if (!string.IsNullOrEmpty(rs.VariableName)) valinfo.Label = rs.VariableName;
                if (!string.IsNullOrEmpty(rs.Comment)) valinfo.Comment = rs.Comment;
                if (!string.IsNullOrEmpty(rs.PlcDataType))
                {
                    // The data type is matched by its ToString text among the types the symbol
                    // allows. An unknown name leaves the current type unchanged.
                    IValDataType target_datatype = valinfo.DataTypeListFromUser.FirstOrDefault(_datatype => _datatype.ToString() == rs.PlcDataType);
                    if (target_datatype != null)
                    {
                        valinfo.DataTypeFromUser = target_datatype;
                        return;
                    }
                }
            }
            else if (scheme is ChangeDataTypeOnGValList)
            {
                ChangeDataTypeOnGValList change = (ChangeDataTypeOnGValList)scheme;
                // Returns without change when no symbol exists at the address.
                IValInfo valinfo = App.VS.GetInfo(change.PlcRegAddress);
                if (valinfo == null) return;
                if (!string.IsNullOrEmpty(change.PlcDataType))
                {
                    IValDataType target_datatype = valinfo.DataTypeListFromUser.FirstOrDefault(_datatype => _datatype.ToString() == change.PlcDataType);
                    if (target_datatype != null)
                        valinfo.DataTypeFromUser = target_datatype;
                }
            }
        }
        /// <summary>
        /// The gather methods record ids that are already assigned, registering each unit with its
        /// id and span (GMIdSpan for global memory, 1 for the others). They share the heap with the
        /// heap-based Alloc methods, which only assign to units whose id is still negative, so ids
        /// recorded here keep their values.
        /// </summary>
        public void GatherAllocatedGlobalMemIds(IStCore core, FragmentHeap heap)
        {
            foreach (IStObject stobject in core.Objects)
                GatherAllocatedGlobalMemIds(stobject, heap);
        }
        public void GatherAllocatedPulseUsedIds(IStCore core, FragmentHeap heap)
        {
            foreach (IStObject stobject in core.Objects)
                GatherAllocatedPulseUsedIds(stobject, heap);
        }
        public void GatherAllocatedModbusUsedIds(IStCore core, FragmentHeap heap)
        {
            foreach (IStObject stobject in core.Objects)
                GatherAllocatedModbusUsedIds(stobject, heap);
        }
        public void GatherAllocatedAtchUsedIds(IStCore core, FragmentHeap heap)
        {
            foreach (IStObject stobject in core.Objects)
                GatherAllocatedAtchUsedIds(stobject, heap);
        }
        /// <summary>
        /// Recurses into children before checking the object's own unit. A negative GMId counts as
        /// unassigned and is skipped.
        /// </summary>
        protected void GatherAllocatedGlobalMemIds(IStObject st_object, FragmentHeap heap)
        {
            HandleObject(st_object, (st_sub) => GatherAllocatedGlobalMemIds(st_sub, heap));
            if (st_object?.DataContext is ILadUnit)
            {
                ILadUnit ladunit = (ILadUnit)st_object.DataContext;
                if (ladunit.IsGMId && ladunit.GMId >= 0)
                    heap.Add(ladunit, ladunit.GMId, ladunit.GMIdSpan);
            }
        }
        protected void GatherAllocatedPulseUsedIds(IStObject st_object, FragmentHeap heap)
        {
            HandleObject(st_object, (st_sub) => GatherAllocatedPulseUsedIds(st_sub, heap));
            if (st_object?.DataContext is ILadUnit)
            {
                ILadUnit ladunit = (ILadUnit)st_object.DataContext;
                if (ladunit.IsPlsId && ladunit.PlsId >= 0)
                    heap.Add(ladunit, ladunit.PlsId, 1);
            }
        }
        protected void GatherAllocatedModbusUsedIds(IStObject st_object, FragmentHeap heap)
        {
            HandleObject(st_object, (st_sub) => GatherAllocatedModbusUsedIds(st_sub, heap));
            if (st_object?.DataContext is ILadUnit)
            {
                ILadUnit ladunit = (ILadUnit)st_object.DataContext;
                if (ladunit.IsModbusId && ladunit.ModbusId >= 0)
                    heap.Add(ladunit, ladunit.ModbusId, 1);
            }
        }
        protected void GatherAllocatedAtchUsedIds(IStObject st_object, FragmentHeap heap)
        {
            HandleObject(st_object, (st_sub) => GatherAllocatedAtchUsedIds(st_sub, heap));
            if (st_object?.DataContext is ILadUnit)
            {
                ILadUnit ladunit = (ILadUnit)st_object.DataContext;
                if (ladunit.IsAtch && ladunit.AtchId >= 0)
                    heap.Add(ladunit, ladunit.AtchId, 1);
            }
        }

        /// <summary>
        /// Heap-based allocation: every unit of the matching kind whose id is negative gets one
        /// from heap.Alloc. Ids that are already set are left alone.
        /// </summary>
        public void AllocGlobalMemId(IStCore core, FragmentHeap heap)
        {
            foreach (IStObject stobject in core.Objects)
                AllocGlobalMemId(stobject, heap);
        }
        public void AllocPulseUsedId(IStCore core, FragmentHeap heap)
        {
            foreach (IStObject stobject in core.Objects)
                AllocPulseUsedId(stobject, heap);
        }
        public void AllocModbusUsedId(IStCore core, FragmentHeap heap)
        {
            foreach (IStObject stobject in core.Objects)
                AllocModbusUsedId(stobject, heap);
        }
        public void AllocAtchUsedId(IStCore core, FragmentHeap heap)
        {
            foreach (IStObject stobject in core.Objects)
                AllocAtchUsedId(stobject, heap);
        }
        protected void AllocGlobalMemId(IStObject st_object, FragmentHeap heap)
        {
            HandleObject(st_object, (st_sub) => AllocGlobalMemId(st_sub, heap));
            if (st_object?.DataContext is ILadUnit)
            {
                ILadUnit ladunit = (ILadUnit)st_object.DataContext;
                if (ladunit.IsGMId && ladunit.GMId < 0)
                    ladunit.GMId = heap.Alloc(ladunit, ladunit.GMIdSpan);
            }
        }
        protected void AllocPulseUsedId(IStObject st_object, FragmentHeap heap)
        {
            HandleObject(st_object, (st_sub) => AllocPulseUsedId(st_sub, heap));
            if (st_object?.DataContext is ILadUnit)
            {
                ILadUnit ladunit = (ILadUnit)st_object.DataContext;
                if (ladunit.IsPlsId && ladunit.PlsId < 0)
                    ladunit.PlsId = heap.Alloc(ladunit, 1);
            }
        }
        protected void AllocModbusUsedId(IStObject st_object, FragmentHeap heap)
        {
            HandleObject(st_object, (st_sub) => AllocModbusUsedId(st_sub, heap));
            if (st_object?.DataContext is ILadUnit)
            {
                ILadUnit ladunit = (ILadUnit)st_object.DataContext;
                if (ladunit.IsModbusId && ladunit.ModbusId < 0)
                    ladunit.ModbusId = heap.Alloc(ladunit, 1);
            }
        }
        /// <summary>
        /// Besides assigning missing ids, this sets the attach entry and the simulation and final
        /// call names for every attach unit with a called ladder, including units whose id was
        /// already set. For example, CName "motor" with AtchId 3 gives "motor_ATCH_3".
        /// </summary>
        protected void AllocAtchUsedId(IStObject st_object, FragmentHeap heap)
        {
            HandleObject(st_object, (st_sub) => AllocAtchUsedId(st_sub, heap));
            if (st_object?.DataContext is ILadUnit)
            {
                ILadUnit ladunit = (ILadUnit)st_object.DataContext;
                if (ladunit.IsAtch && ladunit.AtchId < 0)
                    ladunit.AtchId = heap.Alloc(ladunit, 1);
                if (ladunit.IsAtch && ladunit.Type is ILadUnitTypeCallOrAtch)
                {
                    ILadUnitTypeCallOrAtch type_call_or_atch = (ILadUnitTypeCallOrAtch)ladunit.Type;
                    ILad called = type_call_or_atch.Called;
                    if (called != null)
                    {
                        type_call_or_atch.AtchEntry = $"{called.CName}_ATCH_{ladunit.AtchId}";
                        if (type_call_or_atch.CTypeSimu != null)
                            ((LadUnitCType)type_call_or_atch.CTypeSimu).CallName = $"{called.CName}_ATCH_{ladunit.AtchId}";
                        if (type_call_or_atch.CTypeFinal != null)
                            ((LadUnitCType)type_call_or_atch.CTypeFinal).CallName = $"{called.CName}_ATCH_{ladunit.AtchId}";
                    }
                }
            }
        }

        /// <summary>
        /// Returns -1 when no object carries an assigned global memory id. For example, units with
        /// GMIds 4, -1 and 9 give 9.
        /// </summary>
        public int GetMaximumGlobalMemId(IStCore core)
        {
            int result = -1;
            foreach (IStObject stobject in core.Objects)
                result = Math.Max(result, GetMaximumGlobalMemId(stobject));
            return result;
        }
        protected int GetMaximumGlobalMemId(IStObject st_object)
        {
            int gmidmax = -1;
            HandleObject(st_object, (st_sub) => gmidmax = Math.Max(gmidmax, GetMaximumGlobalMemId(st_sub)));
            if (st_object?.DataContext is ILadUnit)
            {
                ILadUnit ladunit = (ILadUnit)st_object.DataContext;
                if (ladunit.IsGMId && ladunit.GMId >= 0)
                    gmidmax = Math.Max(gmidmax, ladunit.GMId);
            }
            return gmidmax;
        }

        /// <summary>
        /// Counter-based allocation: numbering starts at start + count, every matching unit is
        /// renumbered whatever its previous id, and count becomes the total used since start. For
        /// example, start 100, count 2 and three pulse units give ids 102, 103, 104 and count 5.
        /// </summary>
        public void AllocPulseUsedId(IStCore core, int start, ref int count)
        {
            int index0 = start + count;
            foreach (IStObject stobject in core.Objects)
                AllocPulseUsedId(stobject, ref index0);
            count = index0 - start;
        }
        public void AllocModbusUsedId(IStCore core, int start, ref int count)
        {
            int index0 = start + count;
            foreach (IStObject stobject in core.Objects)
                AllocModbusUsedId(stobject, ref index0);
            count = index0 - start;
        }
        public void AllocAtchUsedId(IStCore core, int start, ref int count)
        {
            int index0 = start + count;
            foreach (IStObject stobject in core.Objects)
                AllocAtchUsedId(stobject, ref index0);
            count = index0 - start;
        }
        public void AllocMCUsedId(IStCore core, int start, ref int count)
        {
            int index0 = start + count;
            foreach (IStObject stobject in core.Objects)
                AllocMCUsedId(stobject, ref index0);
            count = index0 - start;
        }
        /// <summary>
        /// The ref parameter is copied to a local because C# lambdas cannot capture ref parameters.
        /// Children are numbered before the object's own unit, and the advanced value is written
        /// back at the end.
        /// </summary>
        protected void AllocPulseUsedId(IStObject st_object, ref int index)
        {
            int _index = index;
            HandleObject(st_object, (st_sub) => AllocPulseUsedId(st_sub, ref _index));
            if (st_object?.DataContext is ILadUnit)
            {
                ILadUnit ladunit = (ILadUnit)st_object.DataContext;
                if (ladunit.IsPlsId) ladunit.PlsId = _index++;
            }
            index = _index;
        }
        protected void AllocModbusUsedId(IStObject st_object, ref int index)
        {
            int _index = index;
            HandleObject(st_object, (st_sub) => AllocModbusUsedId(st_sub, ref _index));
            if (st_object?.DataContext is ILadUnit)
            {
                ILadUnit ladunit = (ILadUnit)st_object.DataContext;
                if (ladunit.IsModbusId) ladunit.ModbusId = _index++;
            }
            index = _index;
        }
        protected void AllocAtchUsedId(IStObject st_object, ref int index)
        {
            int _index = index;
            HandleObject(st_object, (st_sub) => AllocAtchUsedId(st_sub, ref _index));
            if (st_object?.DataContext is ILadUnit)
            {
                ILadUnit ladunit = (ILadUnit)st_object.DataContext;
                if (ladunit.IsAtch)
                {
                    ladunit.AtchId = _index++;
                    if (ladunit.Type is ILadUnitTypeCallOrAtch)
                    {
                        ILadUnitTypeCallOrAtch type_call_or_atch = (ILadUnitTypeCallOrAtch)ladunit.Type;
                        ILad called = type_call_or_atch.Called;
                        // Entry and call names are rewritten only when a called ladder exists and
                        // the type's Count exceeds 2. This differs from the heap-based version,
                        // which requires only the called ladder.
                        if (called != null && type_call_or_atch.Count > 2)
                        {
                            type_call_or_atch.AtchEntry = $"{called.CName}_ATCH_{ladunit.AtchId}";
                            if (type_call_or_atch.CTypeSimu != null)
                                ((LadUnitCType)type_call_or_atch.CTypeSimu).CallName = $"{called.CName}_ATCH_{ladunit.AtchId}";
                            if (type_call_or_atch.CTypeFinal != null)
                                ((LadUnitCType)type_call_or_atch.CTypeFinal).CallName = $"{called.CName}_ATCH_{ladunit.AtchId}";
                        }
                    }
                }
            }
            index = _index;
        }
        /// <summary>
        /// Same post-order numbering for MC ids. There is no heap-based counterpart in this class.
        /// </summary>
        protected void AllocMCUsedId(IStObject st_object, ref int index)
        {
            int _index = index;
            HandleObject(st_object, (st_sub) => AllocMCUsedId(st_sub, ref _index));
            if (st_object?.DataContext is ILadUnit)
            {
                ILadUnit ladunit = (ILadUnit)st_object.DataContext;
                if (ladunit.IsMCId) ladunit.MCId = _index++;
            }
            index = _index;
        }

        /// <summary>
        /// Without a lad, the original type is returned unchanged. Otherwise the lad's arguments
        /// are refreshed from ST once after each compile that rebuilt this block's variables, and
        /// the lookup is delegated to the lad.
        /// </summary>
        public ILadUnitType GetLadType(ILadUnitType origintype)
        {
            if (lad == null) return origintype;
            if (_need_UpdateArgsFromST)
            {
                lad.UpdateArgsFromST();
                _need_UpdateArgsFromST = false;
            }
            return lad.GetLadType(origintype);
        }

        /// <summary>
        /// Writes only name, path and code, in that order, and Load reads them in the same order.
        /// FunctionName, ReturnType and ProgramType are not stored, so they are restored only when
        /// a later Compile copies them from the parsed header.
        /// </summary>
        public void Save(BinaryWriter bw)
        {
            bw.WriteSizedString(name);
            bw.WriteSizedString(path);
            bw.WriteSizedString(code);
        }
        public void Load(BinaryReader br)
        {
            Name = br.ReadSizedString();
            Path = br.ReadSizedString();
            // Assigning through Code resets the tree and invalidates the compiled state.
            Code = br.ReadSizedString();
        }

        /// <summary>
        /// Searches this block's current source and reports matches against the block itself.
        /// </summary>
        public void Find(IFindTask task)
        {
            Find(task, code, this);
        }
        /// <summary>
        /// Tests every character index of the text. A register match (with start and count) takes
        /// priority over a plain text match, and the progress counter advances once per character.
        /// Any exception is shown as a warning in the main window instead of being thrown.
        /// </summary>
        public void Find(IFindTask task, string code, object report_obj)
        {
            IFindFormat format = null;
            try
            {
                #region format

                var progress = parent.Progress as FindProgress;
                if (task == null) return;
                format = task.Format;
                if (format == null) return;
                // TextOnly is forced on for the scan and reset in finally, but only when a format
                // was actually obtained.
                format.TextOnly = true;

                #endregion

                for (int index = 0; index < code.Length; index++)
                {
                    int start = 0, count = 0;
                    if (format.AssertRegister(code, index, out start, out count))
                    {
                        task.ReportRegister(report_obj, index, start, count);
                    }
                    else if (format.Assert(code, index, out start))
                    {
                        task.Report(report_obj, index, start);
                    }
                    if (progress != null) progress.Finished++;
                }
            }
            catch (Exception ex)
            {
                App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Warning);
            }
            finally
            {
                if (format != null) format.TextOnly = false;
            }
        }
        /// <summary>
        /// Stores the replaced text in Code and pushes it to every open ST view whose Core is this
        /// block.
        /// </summary>
        public void Replace(IReplaceTask task, List<IFindTextSegment> segs)
        {
            Replace(task, segs, code, (newcode) => { Code = newcode; App.STV.ForEach((_stv) => { if (_stv.Core == this) _stv.Text = Code; }); });
        }
        /// <summary>
        /// Sorts the caller's segment list in place by Start, then copies the text and swaps each
        /// segment for the replacement. For example, "abcdef" with one segment (start 1, count 2)
        /// and replacement "X" gives "aXdef".
        /// </summary>
        public void Replace(IReplaceTask task, List<IFindTextSegment> segs, string code, Action<string> todo)
        {
            segs.Sort((seg0, seg1) => seg0.Start.CompareTo(seg1.Start));
            StringBuilder sb = new StringBuilder();
            string text = code;
            int segidx = 0;
            for (int index = 0; index < text.Length; index++)
            {
                // Any segment whose start lies before the current index, for example inside an
                // already replaced segment, is passed over without being applied.
                while (segidx < segs.Count() && index >= segs[segidx].Start)
                {
                    if (index == segs[segidx].Start)
                    {
                        // A register segment with a single text format item is rewritten from the
                        // item's Bas followed by its Start plus the segment's AddressOffset. Every
                        // other segment gets the format's plain Text.
                        if (segs[segidx] is IFindRegisterInText && task.ReplaceFormat.E == Enum_FindFormat.Text && task.ReplaceFormat.Count == 1)
                        {
                            IFindRegisterInText regseg = (IFindRegisterInText)segs[segidx];
                            IFindFormatItem item = task.ReplaceFormat[0];
                            sb.Append($"{item.Bas}{item.Start + regseg.AddressOffset}");
                        }
                        else
                            sb.Append(task.ReplaceFormat.Text);
                        index += segs[segidx].Count;
                    }
                    segidx++;
                }
                // The index can pass the end after a skip, for example when a segment covers the
                // last character, so the bound is checked before appending.
                if (index < text.Length) sb.Append(text[index]);
            }
            if (todo != null)
                todo(sb.ToString());
        }
        /// <summary>
        /// Refreshes the lad's arguments if needed, creates the target directory, and overwrites
        /// the file. It then builds C code with fresh global and local contexts, passing false to
        /// St2CCode. The contexts are detached before the builder is closed.
        /// </summary>
        public void ToCFinal(string filename)
        {
            if (_need_UpdateArgsFromST)
            {
                lad.UpdateArgsFromST();
                _need_UpdateArgsFromST = false;
            }

            string dirname = System.IO.Path.GetDirectoryName(filename);
            if (!Directory.Exists(dirname)) Directory.CreateDirectory(dirname);
            StreamWriter sw = new StreamWriter(filename, false);
            CCodeBuilder cbld = new CCodeBuilder(lad.Stl, sw);
            CGlobalContext cgtx = new CGlobalContext();
            CLocalContext cltx = new CLocalContext();
            cbld.Ltx = cltx;
            cbld.Gtx = cgtx;
            St2CCode s2c = new St2CCode(cbld, false);
            s2c.Build(this);
            cbld.Ltx = null;
            cbld.Gtx = null;
            cbld.Close();
        }
        /// <summary>
        /// Same steps as ToCFinal, except the file is opened for appending and St2CCode receives
        /// true.
        /// </summary>
        public void ToCSimu(string filename)
        {
            if (_need_UpdateArgsFromST)
            {
                lad.UpdateArgsFromST();
                _need_UpdateArgsFromST = false;
            }

            string dirname = System.IO.Path.GetDirectoryName(filename);
            if (!Directory.Exists(dirname)) Directory.CreateDirectory(dirname);
            StreamWriter sw = new StreamWriter(filename, true);
            CCodeBuilder cbld = new CCodeBuilder(lad.Stl, sw);
            CGlobalContext cgtx = new CGlobalContext();
            CLocalContext cltx = new CLocalContext();
            cbld.Ltx = cltx;
            cbld.Gtx = cgtx;
            St2CCode s2c = new St2CCode(cbld, true);
            s2c.Build(this);
            cbld.Ltx = null;
            cbld.Gtx = null;
            cbld.Close();
        }

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raise the events only when there are subscribers. Every setter calls the pair around its
        /// change.
        /// </summary>
        protected void IvProp0(string name)
        {
            if (PropertyChanging != null)
                PropertyChanging(this, new PropertyChangingEventArgs(name));
        }
        protected void IvProp1(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        /// <summary>
        /// Forwards an incremental edit to the tree and invalidates the compiled state. Only the
        /// tree receives the edit; the code string keeps its current value.
        /// </summary>
        public void IvChange(int _index, int _length, int _delta, IList<char> _text)
        {
            tree.IvChange(_index, _length, _delta, _text);
            IsCompiledValid = false;
        }
    }

#pragma warning restore 1591
}
