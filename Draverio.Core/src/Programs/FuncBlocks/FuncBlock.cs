/*
 * Holds one named block of C-like source text along with a CodeTree parsed from it, and pulls
 * structure out of that text by walking tree nodes and cutting the characters around them. The
 * structure it extracts covers function signatures with their doxygen comments and attributes,
 * structs, typedefs, #define macros, and the variables and macros in scope at a caret position.
 * Every property setter raises PropertyChanging before it assigns and PropertyChanged after. When
 * an attached view edits the text, IvChange updates the tree incrementally and marks the code
 * stale. The Code getter then copies the view's text back. The block saves and loads through a
 * BinaryWriter, a FuncBlockHeader, or ISerializable; loading a header and OnDeserialized both
 * re-pick KeyID until no other block in the parent project shares it.
 */
namespace Draverio.Core.Programs.FuncBlocks
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Security.Permissions;
    using System.Xml.Linq;
    using static Draverio.Common.App;
    using Draverio.Common.Compares;
    using Draverio.Common.Compares.FuncBlocks;
    using Draverio.Common.Files;
    using Draverio.Common.Mains.Finds;
    using Draverio.Common.Programs.FuncBlocks;
    using Draverio.Common.Programs.FuncBlocks.Trees;
    using Draverio.Common.Properties;
    using Draverio.Core.Programs.FuncBlocks.Trees;
    using Draverio.Core.Progresses;
    using Draverio.Common.MessageBoxs;
    using Draverio.Common.Collection;
    using Draverio.Core.Programs.Values;
    using Draverio.Common;
    using System;

    [Serializable]
    public class FuncBlock : IFuncBlock, IEnumerable<IFunc>, System.Collections.IEnumerable, INotifyPropertyChanging, INotifyPropertyChanged, IDisposable, IBinaryObject, ISerializable
    {
        /// <summary>
        /// A block whose raw name equals this constant is the macro list. Its Name getter returns
        /// Resources.MacroList instead, and _SetName ignores any rename.
        /// </summary>
        public const string NAME_MACRO_LIST = "#MACRO_LIST";
        /// <summary>
        /// Every line of this template starts with //, so compiling it as C adds only comments. It
        /// shows the include and define lines that are meant to go in the macro list block.
        /// </summary>
        public const string DEFAULT_CODE_MACRO_LIST = 
            "// 此部分只能引用头文件或者宏定义，例如：\r\n" + 
            "// Here is only allowed to include header file, or macro define, for example : \r\n" + 
            "// \r\n" + 
            "// #include <math.h>\r\n" + 
            "// #define In0 XBit[0]\r\n" + 
            "// #define PulseCount0 *((DWORD)(DWord+8140))\r\n" + 
            "// #define FOR(i,min,max) {int i; for (i = min; i <= max; i++) { \r\n" + 
            "// #define END_FOR } } \r\n" + 
            "// \r\n" + 
            "// 以上部分会作用于所有的函数功能块。\r\n" + 
            "// The content above will be effected in all of the function blocks. \r\n" + 
            "// \r\n" + 
            "// 请不要在此进行代码实现。\r\n" + 
            "// DO NOT write your program here. \r\n";
        /// <summary>
        /// This single static list is what GetKeywords returns to every block. Any caller that
        /// changes the returned list changes it for all blocks.
        /// </summary>
        private static readonly List<IFuncKeyword> Keywords = new List<IFuncKeyword>()
        {
            // 关键字
            new FuncKeyword("if"),                  // 标准关键字
            new FuncKeyword("else"),                // 标准关键字
            new FuncKeyword("while"),               // 标准关键字
            new FuncKeyword("for"),                 // 标准关键字
            new FuncKeyword("do"),                  // 标准关键字
            new FuncKeyword("break"),               // 标准关键字
            new FuncKeyword("continue"),            // 标准关键字
            new FuncKeyword("return"),              // 标准关键字
            new FuncKeyword("unsigned"),            // 标准关键字
            new FuncKeyword("typedef"),             // 标准关键字
            new FuncKeyword("struct"),              // 标准关键字
            new FuncKeyword("static"),              // 标准关键字
            new FuncKeyword("void"),                // 标准关键字
            new FuncKeyword("short"),               // 标准关键字
            new FuncKeyword("int"),                 // 标准关键字
            new FuncKeyword("long"),                // 标准关键字
            new FuncKeyword("float"),               // 标准关键字
            new FuncKeyword("double"),              // 标准关键字
        };
        /// <summary>
        /// Like Keywords, this one static instance is handed out by GetDefaults, so it is shared by
        /// every FuncBlock.
        /// </summary>
        private static readonly List<IFuncDefault> Defaults = new List<IFuncDefault>()
        {
            // 默认直接量
            new FuncDefault("XBit"),
            new FuncDefault("YBit"),
            new FuncDefault("EXBit"),
            new FuncDefault("EYBit"),
            new FuncDefault("SBit"),
            new FuncDefault("MBit"),
            new FuncDefault("CBit"),
            new FuncDefault("TBit"),

            // 数据类型
            new FuncDefault("DWord"),
            new FuncDefault("VWord"),
            new FuncDefault("ZWord"),
            new FuncDefault("CVWord"),
            new FuncDefault("TVWord"),
            new FuncDefault("CVDoubleWord"),
            new FuncDefault("AIWord"),
            new FuncDefault("AOWord"),
            new FuncDefault("EAIWord"),
            new FuncDefault("EAOWord"),
        };

        /// <summary>
        /// 代码加密密文
        /// </summary>
        public static readonly byte[] EncryptMagic = new byte[] { 77, 83, 45, 68, 79, 83, 32, 69, 76, 70, 118, 49, 46, 48, 46, 48 };

        private Project parent;                     // 父工程指针
        private CodeTree tree;                      // 代码树节点
        /// <summary>
        /// This holds the result of comparing this block to its counterpart. It is set from outside
        /// and is only stored and announced here.
        /// </summary>
        private IFuncBlockDifference difference;    // 类型比较结果
        private IList<IFuncBlockDifference> differencelist;    // 类型比较结果集
        private bool islib;                         // 该功能块是否为库函数，库函数功能块不允许修改

        private string name;                        // 功能块名称
        private string code;                        // 功能块代码

        private string path;                        // 层目录关系
        private IFuncBlockView view;                // 视图指针

        /// <summary>
        /// IvChange sets this when the view's text has diverged from the code field. _GetCode
        /// clears it once it has copied the view text back.
        /// </summary>
        private bool iscodeoutofdate;               // 代码树是否需要更新标志
        private int clinestart;                     // C代码位置起点
        /// <summary>
        /// Compare uses this to find the block with the same KeyID in the other project.
        /// Load(FuncBlockHeader) and OnDeserialized re-draw it until it differs from the KeyID of
        /// every other block in the parent.
        /// </summary>
        private int keyid;                          // 识别关键字
        /// <summary>
        /// Unlike the other fields, Prehead is assigned without any PropertyChanging or
        /// PropertyChanged notification.
        /// </summary>
        private FuncPrehead prehead;

        #region ===========================构造、析构==========================

        /// <summary>
        /// Chains to the main constructor with the resource default name and empty code.
        /// </summary>
        public FuncBlock(Project _parent)
            : this(_parent, Resources.NewFuncblockName, string.Empty)
        { }
        /// <summary>
        /// The name and code fields are assigned directly rather than through their setters. As a
        /// result, constructing a block does not rewrite Path from the name and does not reset the
        /// tree twice.
        /// </summary>
        public FuncBlock(Project _parent, string _name, string _code)
        {
            // This goes through the Parent setter, so Parent change events are raised even during
            // construction.
            this.Parent = _parent;
            this.name = _name;
            this.code = _code;

            // The tree is built once here with the C culture, starting at offset 0 of the initial
            // code. After that it is kept current by IvReset when Code is set and by IvChange when
            // the view is edited.
            this.tree = new CodeTree(null, new CodeTreeCultureInfo(Enum_CodeTreeCultureInfo.C), this.code, 0);
            this.path = string.Empty;
        }
        /// <summary>
        /// The tree's culture info is disposed before the tree itself. View is cleared through its
        /// setter, which runs _GetCode first, so stale view text is copied into code before the
        /// view link is dropped. After this the tree is null, so IvChange must not be called again.
        /// </summary>
        public void Dispose()
        {
            this.tree?.CultureInfo?.Dispose();
            this.tree?.Dispose();
            this.tree = null;
            this.View = null;
            this.Parent = null;
        }

        #endregion

        /// <summary>
        /// Uses the display name, so the macro list block shows as Resources.MacroList rather than
        /// its raw name.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }

        #region ==========================ModelBinding=========================

        public Project Parent
        {
            get
            {
                return this.parent;
            }
            set
            {
                this._SetParent(value);
            }
        }
        /// <summary>
        /// The explicit interface implementation exposes the same parent through the IProject type.
        /// </summary>
        IProject IFuncBlock.Parent
        {
            get
            {
                return this.Parent;
            }
        }
        public CodeTree Tree
        {
            get
            {
                return this.tree;
            }
        }
        ICodeTree IFuncBlock.Tree
        {
            get
            {
                return this.Tree;
            }
        }
        public IFuncBlockDifference Difference
        {
            get
            {
                return this.difference;
            }
            set
            {
                this._SetDifference(value);
            }
        }
        public IList<IFuncBlockDifference> DifferenceList
        {
            get
            {
                return this.differencelist;
            }
            set
            {
                this._SetDifferenceList(value);
            }
        }
        public bool IsLib
        {
            get
            {
                return this.islib;
            }
            set
            {
                this._SetIsLib(value);
            }
        }
        /// <summary>
        /// The test is against the raw field, not the Name getter, because the getter replaces this
        /// name with the resource text.
        /// </summary>
        public bool IsMacroList
        {
            get
            {
                return this.name == NAME_MACRO_LIST;
            }
        }
        /// <summary>
        /// This is the only field given an inline initializer. The serialization constructor runs
        /// it too, so deserialized blocks start visible.
        /// </summary>
        private bool isvisibled = true;
        public bool IsVisibled
        {
            get
            {
                return this.isvisibled;
            }
            set
            {
                this._SetIsVisibled(value);
            }
        }
        /// <summary>
        /// Reads return the display name from _GetName; writes go through _SetName, which also
        /// rewrites the last segment of Path.
        /// </summary>
        public string Name
        {
            get
            {
                return this._GetName();
            }
            set
            {
                this._SetName(value);
            }
        }
        /// <summary>
        /// Returns the stored name unchanged, including NAME_MACRO_LIST for the macro list block.
        /// </summary>
        public string RealName
        {
            get
            {
                return this.name;
            }
        }
        /// <summary>
        /// A read can first pull the current text out of the attached view. A write replaces the
        /// text and resets the tree.
        /// </summary>
        public string Code
        {
            get
            {
                return this._GetCode();
            }
            set
            {
                this._SetCode(value);
            }
        }
        public string Path
        {
            get
            {
                return this.path;
            }
            set
            {
                this._SetPath(value);
            }
        }
        public IFuncBlockView View
        {
            get
            {
                return this.view;
            }
            set
            {
                this._SetView(value);
            }
        }
        /// <summary>
        /// This is read-only. Only IvChange sets the flag, and only _GetCode clears it.
        /// </summary>
        public bool IsCodeOutOfDate
        {
            get
            {
                return this.iscodeoutofdate;
            }
        }
        public int CLineStart
        {
            get
            {
                return this.clinestart;
            }
            set
            {
                this._SetCLineStart(value);
            }
        }
        public int KeyID
        {
            get
            {
                return this.keyid;
            }
            set
            {
                this._SetKeyID(value);
            }
        }
        public FuncPrehead Prehead
        {
            get
            {
                return this.prehead;
            }
            set
            {
                this.prehead = value;
            }
        }

        #endregion
        #region =============================自动实现=========================

        #region ==============Parent=======================

        /// <summary>
        /// Each setter in this region follows the same pattern: IvProp0 with the property name,
        /// then the assignment, then IvProp1. Listeners therefore see the old value on
        /// PropertyChanging and the new value on PropertyChanged.
        /// </summary>
        protected void _SetParent(Project value)
        {
            this.IvProp0("Parent");
            this.parent = value;
            this.IvProp1("Parent");
        }

        #endregion
        #region ==============Name=======================

        /// <summary>
        /// Maps the reserved macro-list name to its localized resource text; any other name is
        /// returned unchanged.
        /// </summary>
        protected string _GetName()
        {
            if (this.name == NAME_MACRO_LIST)
                return Resources.MacroList;
            return this.name;
        }
        /// <summary>
        /// Renaming the macro list block does nothing and raises no events. Otherwise the last
        /// dot-separated segment of Path is replaced by the new name. For example, with Path
        /// "A.B.Old" and value "New", the last dot is at 3, so Path becomes SafeSub(0, 3) followed
        /// by ".New". A null Path or one with no dot becomes just the new name.
        /// </summary>
        protected void _SetName(string value)
        {
            if (this.name == NAME_MACRO_LIST)
                return;
            int _index = this.Path?.LastIndexOf('.') ?? -1;
            if (_index < 0)
                this.Path = value;
            else
                this.Path = string.Format("{0}.{1}", this.Path.SafeSub(0, _index), value);
            // Path change events are raised before the Name change events, because Path is
            // assigned above through its own setter.
            this.IvProp0("Name");
            this.name = value;
            this.IvProp1("Name");
            return;
        }

        #endregion
        #region ==============Difference=======================

        protected void _SetDifference(IFuncBlockDifference value)
        {
            this.IvProp0("Difference");
            this.difference = value;
            this.IvProp1("Difference");
        }

        #endregion
        #region ==============DifferenceList=======================

        protected void _SetDifferenceList(IList<IFuncBlockDifference> value)
        {
            this.IvProp0("DifferenceList");
            this.differencelist = value;
            this.IvProp1("DifferenceList");
        }

        #endregion
        #region ==============Code=======================

        /// <summary>
        /// When IvChange has marked the text stale and a view is attached, the view's Text is
        /// copied into the code field. The flag is cleared inside the delegate passed to
        /// MW.DispatcherInvoke. Without a view, or when nothing is stale, the stored field is
        /// returned as it is.
        /// </summary>
        protected string _GetCode()
        {
            if (this.iscodeoutofdate && this.view != null)
            {
                MW.DispatcherInvoke(
                    delegate()
                    {
                        this.iscodeoutofdate = false;
                        this.code = this.view.Text;
                    }
                );
            }
            return this.code;
        }
        /// <summary>
        /// Storing new text resets the whole tree from it through IvReset. The null check lets Code
        /// still be set after Dispose or on a deserialized block, whose tree was never built.
        /// </summary>
        protected void _SetCode(string value)
        {
            this.IvProp0("Code");
            this.code = value;
            this.tree?.IvReset(this.code);
            this.IvProp1("Code");
        }

        #endregion
        #region ==============Path=======================

        protected void _SetPath(string value)
        {
            this.IvProp0("Path");
            this.path = value;
            this.IvProp1("Path");
        }

        #endregion
        #region ==============View=======================

        /// <summary>
        /// _GetCode runs before the view is replaced. Any edits still pending in the old view are
        /// therefore captured into the code field before that view is dropped.
        /// </summary>
        protected void _SetView(IFuncBlockView value)
        {
            this.IvProp0("View");
            this._GetCode();
            this.view = value;
            this.IvProp1("View");
        }

        #endregion
        #region ==============IsLib=======================

        protected void _SetIsLib(bool value)
        {
            this.IvProp0("IsLib");
            this.islib = value;
            this.IvProp1("IsLib");
        }

        #endregion
        #region ==============IsVisibled=======================

        protected void _SetIsVisibled(bool value)
        {
            this.IvProp0("IsVisibled");
            this.isvisibled = value;
            this.IvProp1("IsVisibled");
        }

        #endregion
        #region ==============CLineStart=======================

        protected void _SetCLineStart(int value)
        {
            this.IvProp0("CLineStart");
            this.clinestart = value;
            this.IvProp1("CLineStart");
        }

        #endregion
        #region ==============KeyID=======================

        protected void _SetKeyID(int value)
        {
            this.IvProp0("KeyID");
            this.keyid = value;
            this.IvProp1("KeyID");
        }

        #endregion

        #endregion

        #region ==========================枚举器=========================
        /// <summary>
        /// The enumeration is lazy. It takes one character snapshot, preferring the view's CharList
        /// and otherwise the stored code as a list, inside the delegate passed to
        /// MW.DispatcherInvoke. It then tries every top-level tree index as a possible function
        /// parameter list. Indexes that _GetFunc rejects are skipped, so only definitions that have
        /// a body are yielded.
        /// </summary>
        public IEnumerator<IFunc> GetEnumerator()
        {
            if (this.tree == null)
                yield break;
            IList<char> text = null;
            MW.DispatcherInvoke(
                delegate()
                {
                    text = this.view?.CharList ?? this._GetCode().ToIList();
                }
            );
            for (int i0 = 0; i0 < this.tree.Count; i0++)
            {
                Func _func = this._GetFunc(text, i0);
                if (_func == null)
                    continue;
                yield return _func;
            }
        }
        /// <summary>
        /// The non-generic enumerator simply forwards to the typed one.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        #region ===========================拆分内容============================

        #region ==========================函数语法============================

        /// <summary>
        /// Node i0 must look like an argument list. The first non-space node after it must be a
        /// function body, so declarations that end without a body return null. The method then
        /// walks backwards from i0. The first non-empty text becomes the name. Comment nodes are
        /// tried as doxygen until one parses, and the next comment after that becomes Comment.
        /// Attribute nodes are collected. Star, struct and unsigned nodes are passed over as part
        /// of the return type. Any other node ends the walk.
        /// </summary>
        protected Func _GetFunc(IList<char> text, int i0)
        {
            if (this.tree == null)
                return null;
            ICodeTree ta = this.tree[i0];
            ICodeTree tb = null;
            bool tbx = false;
            if (ta == null)
                return null;
            if (!ta.CanFuncArgs())
                return null;
            for (int i1 = i0 + 1; i1 < this.tree.Count; i1++)
            {
                tb = this.tree[i1];
                if (tb.CanSpace())
                    continue;
                if (!tb.CanFuncCode())
                    break;
                tbx = true;
                break;
            }
            if (!tbx)
                return null;
            Func _func = new Func(this);
            int _i0 = i0;
            int _lindex = -1;
            int _rindex = -1;
            // The span of the Func is the body node. The document span starts as a zero-length
            // range at the body and moves only if a comment is taken.
            _func.Index = tb.Index;
            _func.Length = tb.Length;
            _func.DocumentIndex = _func.Index;
            _func.DocumentLength = 0;
            // This remembers the index of the parameter list, so that the return type can later be
            // parsed from the node where the backward walk stopped up to this one.
            int _ktrindex = _i0;
            while (_i0 >= 0)
            {
                // The decrement happens after the cut. So the text is taken to the left of node
                // _i0, and then _t is the node before it. When _i0 reaches -1, _t is null and the
                // walk ends.
                string _text = this.tree.CutLeft(text, _i0--).Trim();
                ICodeTree _t = _i0 >= 0 ? this.tree[_i0] : null;
                if (_t == null)
                    break;
                if (!string.IsNullOrEmpty(_text) && string.IsNullOrEmpty(_func.Name))
                    _func.Name = _text;
                if (_t.CanSpace())
                {
                    if (!_t.CanComment())
                        continue;
                    if (_func.Document == null)
                    {
                        _func.Document = FuncDoxygen.Parse(_t, text);
                        if (_func.Document != null)
                        {
                            _func.DocumentIndex = _t.Index;
                            _func.DocumentLength = _t.Length;
                        }
                    }   //  if (_func.Document == null)
                    else if (string.IsNullOrEmpty(_func.Comment))
                    {
                        _func.Comment = _t.CutIn(text);
                        if (!string.IsNullOrEmpty(_func.Comment) && _func.Document == null)
                        {
                            _func.DocumentIndex = _t.Index;
                            _func.DocumentLength = _t.Length;
                        }
                    }   //  else if (string.IsNullOrEmpty(_func.Comment))
                }
                else if (_t.CanFuncAttr())
                {
                    this._GetAttr(text, _t, _func);
                    // While walking backwards, the first attribute node found fixes the right end
                    // of the span. Each later one moves the left end further left, so the span
                    // covers every attribute. If there are none, both stay -1, which gives
                    // AttrIndex -1 and AttrLength 1.
                    if (_rindex < 0)
                        _rindex = _t.Right;
                    _lindex = _t.Left;
                }
                else
                {
                    if (_t.Format?.E != Enum_CodeTreeFormat.Star
                        && _t.Format?.E != Enum_CodeTreeFormat.Struct
                        && _t.Format?.E != Enum_CodeTreeFormat.Unsigned)
                        break;
                    continue;
                }
            }   //  while (_i0 >= 0)
            if (string.IsNullOrEmpty(_func.Name))
                return null;
            _func.AttrIndex = _lindex;
            _func.AttrLength = _rindex - _lindex + 1;
            _func.ParamsIndex = ta.Left;
            _func.ParamsLength = ta.Right - ta.Left + 1;
            // The range runs from the node after the stop point to the parameter list. _GetArg
            // reads the rightmost text as CName and the next text as CType. So for "int add(int
            // a)", the resulting FuncArg holds "add" as CName and "int" as CType. If the return
            // type is missing, the whole function is rejected.
            _func.ReturnType = this._GetArg(text, this.tree, _i0 + 1, _ktrindex);
            if (_func.ReturnType == null)
                return null;
            int _i1 = 0;
            // Quota children split the parenthesised content into parameter segments. Each segment
            // runs from just after the previous Quota up to and including the current one.
            // Segments that _GetArg rejects are skipped, so an empty list or a "void" with no name
            // adds no child.
            for (int i1 = 0; i1 < ta.Count; i1++)
            {
                //  遍历括号内的内容
                if (ta[i1].Format?.E != Enum_CodeTreeFormat.Quota)
                    continue;
                FuncArg arg = this._GetArg(text, ta, _i1, i1);
                _i1 = i1 + 1;
                if (arg == null)
                    continue;   //  为了支持带有逗号的宏定义值而添加。
                _func.Children.Add(arg);
            }
            // The last segment runs from after the last Quota to ta.Count. _GetArg then cuts the
            // text to the right of the last child for the final parameter's name.
            if (_i1 <= ta.Count)
            {
                FuncArg _a = this._GetArg(text, ta, _i1, ta.Count);
                if (_a != null)
                    _func.Children.Add(_a);
            }
            _func.CertifyDoxygenDocument();
            return _func;
        }

        #endregion
        #region ==========================函数结构体============================

        /// <summary>
        /// Node i0 must be a struct keyword. Looking backwards over nodes with no text to their
        /// left, a typedef keyword found before any other non-space node moves the start to it and
        /// sets Typedef. Moving forward, one name is allowed before the brace body, and a second
        /// piece of text returns null. Members are copied from what _GetVarBefore collects,
        /// starting at the last child of the brace. A non-brace node where the body should be
        /// returns null.
        /// </summary>
        protected IFuncStruct _GetStruct(IList<char> text, int i0)
        {
            if (this.tree == null)
                return null;
            FuncStruct _stru = new FuncStruct(this);
            ICodeTree _ti0 = this.tree[i0];
            if (_ti0?.Format?.E != Enum_CodeTreeFormat.Struct)
                return null;
            _stru.Index = this.tree[i0].Index;
            int i1 = i0;
            while (i1 > 0 && string.IsNullOrEmpty(this.tree.CutLeft(text, i1)))
            {
                ICodeTree _t = this.tree[--i1];
                if (_t == null)
                    break;
                if (!_t.CanSpace())
                {
                    if (_t.Format?.E != Enum_CodeTreeFormat.Typedef)
                        break;
                    _stru.Index = _t.Index;
                    _stru.Typedef = true;
                    break;
                }
            }
            i1 = i0;
            while (++i1 < this.tree.Count)
            {
                string strText = this.tree.CutLeft(text, i1);
                if (!string.IsNullOrEmpty(strText))
                {
                    if (string.IsNullOrEmpty(_stru.Name))
                        _stru.Name = strText;
                    else
                        return null;
                }
                ICodeTree _t = this.tree[i1];
                if (!_t.CanSpace())
                {
                    if (_t.Pair?.E == Enum_CodeTreePair.Flower && _t.Count > 0)
                    {
                        List<IFuncArg> vars = new List<IFuncArg>();
                        this._GetVarBefore(text, _t, _t.Count - 1, vars);
                        foreach (IFuncArg arg in vars)
                        {
                            FuncStructMember m = new FuncStructMember(_stru);
                            m.CName = arg.CName;
                            m.CType = arg.CType;
                            m.IsPtr = arg.IsPtr;
                            m.PtrCount = arg.PtrCount;
                            _stru.Members.Add(m);
                        }
                    }   //  if (_t.Pair?.E == Enum_CodeTreePair.Flower)
                    else
                        return null;
                    break;
                }   //if (!_t.CanSpace())
            }   //  while (++i1 < this.tree.Count)
            // For a typedef struct, the names after the closing brace are read as symbols. Each
            // star before a symbol raises that symbol's PtrCount. A Quota or Divider node ends a
            // symbol, whose name is the text to its left, and a Divider ends the list. For
            // example, "} P_t, *PP;" gives P_t with PtrCount 0 and PP with PtrCount 1.
            if (_stru.Typedef)
                while (++i1 < this.tree.Count)
                {
                    ICodeTree _t = this.tree[i1];
                    if (_t == null)
                        break;
                    if (!_t.CanSpace())
                    {
                        FuncTypedefSymbol s = new FuncTypedefSymbol();
                        while (_t.Format?.E == Enum_CodeTreeFormat.Star)
                        {
                            s.IsPtr = true;
                            s.PtrCount++;
                            if (++i1 >= this.tree.Count)
                                break;
                            _t = this.tree[i1];
                            if (_t == null)
                                break;
                        }
                        if (_t == null)
                            break;
                        if (_t.Format?.E == Enum_CodeTreeFormat.Divider || _t.Format?.E == Enum_CodeTreeFormat.Quota)
                        {
                            s.Symbol = this.tree.CutLeft(text, i1);
                            _stru.TypedefSymbols.Add(s);
                        }   //  if (_t.Format?.E == Enum_CodeTreeFormat.Divider || _t.Format?.E == Enum_CodeTreeFormat.Quota)
                        if (_t.Format?.E == Enum_CodeTreeFormat.Divider)
                            break;
                    }   //  if (!_t.CanSpace())
                }   //  while (++i1 < this.tree.Count)
            // The length runs from the start (the typedef or the struct keyword) to the end of the
            // last node visited. If the scan ran off the end of the tree, Length is left unset.
            if (i1 < this.tree.Count)
            {
                ICodeTree _lt = this.tree[i1];
                if (_lt != null)
                    _stru.Length = _lt.Index - _stru.Index + _lt.Length;
            }
            return _stru;
        }

        #endregion
        #region ========================函数类型定义============================

        /// <summary>
        /// Node i0 must be a typedef keyword. The first text found becomes Original, the next
        /// becomes the pending symbol, and a third text with no separator in between rejects the
        /// whole typedef. Struct and unsigned nodes are skipped. Any other non-space node that is
        /// not a star or a separator also rejects it, so a typedef with a brace body returns null
        /// here and is handled by _GetStruct instead.
        /// </summary>
        protected IFuncTypedef _GetTypedef(IList<char> text, int i0)
        {
            if (this.tree == null)
                return null;
            FuncTypedef tpd = new FuncTypedef(this);
            ICodeTree _ti0 = this.tree[i0];
            if (_ti0?.Format?.E != Enum_CodeTreeFormat.Typedef)
                return null;

            tpd.Index = this.tree[i0].Index;
            int i1 = i0;
            FuncTypedefSymbol s = new FuncTypedefSymbol();
            while (++i1 < this.tree.Count)
            {
                ICodeTree _t = this.tree[i1];
                if (_t == null)
                    return null;
                string strText = this.tree.CutLeft(text, i1);
                if (!string.IsNullOrEmpty(strText))
                {
                    if (string.IsNullOrEmpty(tpd.Original))
                        tpd.Original = strText;
                    else if (string.IsNullOrEmpty(s.Symbol))
                        s.Symbol = strText;
                    else
                        return null;
                }
                if (_t.Format?.E != Enum_CodeTreeFormat.Struct)
                    if (_t.Format?.E != Enum_CodeTreeFormat.Unsigned)
                {
                    if (_t.Format?.E == Enum_CodeTreeFormat.Star)
                    {
                        s.IsPtr = true;
                        s.PtrCount++;
                    }   //  if (_t.Format?.E == Enum_CodeTreeFormat.Star)
                    // A separator completes the pending symbol and starts a new one. For example,
                    // "typedef int *IP, J;" yields Original "int" with symbols IP (PtrCount 1) and
                    // J (PtrCount 0). A separator with no Original or no symbol before it rejects
                    // the typedef.
                    if (_t.Format?.E == Enum_CodeTreeFormat.Quota || _t.Format?.E == Enum_CodeTreeFormat.Divider)
                    {
                        if (string.IsNullOrEmpty(tpd.Original))
                            return null;
                        if (string.IsNullOrEmpty(s.Symbol))
                            return null;
                        tpd.Symbols.Add(s);
                        s = new FuncTypedefSymbol();
                    }
                    if (_t.Format?.E == Enum_CodeTreeFormat.Divider)
                        break;
                    if (!_t.CanSpace() && _t.Format?.E != Enum_CodeTreeFormat.Star && _t.Format?.E != Enum_CodeTreeFormat.Quota)
                        return null;
                }
            }   //  while (++i1 < this.tree.Count)
            if (string.IsNullOrEmpty(tpd.Original))
                return null;
            // A typedef is only returned when at least one symbol was completed by a separator.
            if (tpd.Symbols.Count() == 0)
                return null;
            if (i1 >= this.tree.Count)
                return tpd;
            ICodeTree _t0 = this.tree[i1];
            if (_t0 == null)
                return tpd;
            tpd.Length = _t0.Index + _t0.Length - tpd.Index;
            return tpd;
        }

        #endregion
        #region ==========================参数内容============================

        /// <summary>
        /// This walks backwards from i1 to i0. When i1 equals tree.Count, it first takes the text
        /// to the right of the last child, which lets the final parameter after the last comma be
        /// read. The first non-empty text becomes CName and the second becomes CType; texts after
        /// that are ignored. Static, unsigned and struct nodes set flags. Stars, and bracket pairs
        /// seen before the type (array suffixes after the name), raise the pointer count. Any other
        /// non-space node stops the walk. A name and a type are both required.
        /// </summary>
        protected FuncArg _GetArg(IList<char> text, ICodeTree tree, int i0, int i1)
        {
            if (tree == null)
                return null;
            // The upper bound may equal Count, meaning "include the text after the last child".
            // Anything beyond that is rejected.
            if (i0 < 0 || i1 > tree.Count)
                return null;
            FuncArg _arg = new FuncArg(null);
            int _ptrcount = 0;
            tree.UpdateDelta();
            while (i0 <= i1)
            {
                string _text = (i1 >= tree.Count ? tree.CutRight(text, --i1) : tree.CutLeft(text, i1--)).Trim();
                ICodeTree _t = i1 >= 0 ? tree[i1] : null;
                if (!string.IsNullOrEmpty(_text) && string.IsNullOrEmpty(_arg.CName))
                    _arg.CName = _text;
                else if (!string.IsNullOrEmpty(_text) && string.IsNullOrEmpty(_arg.CType))
                    _arg.CType = _text;
                if (_t?.Format?.E == Enum_CodeTreeFormat.Static)
                    _arg.E |= Enum_FuncArg.Static;
                else if (_t?.Format?.E == Enum_CodeTreeFormat.Unsigned)
                    _arg.E |= Enum_FuncArg.Unsigned;
                else if (_t?.Format?.E == Enum_CodeTreeFormat.Struct)
                    _arg.E |= Enum_FuncArg.Struct;
                else if (_t?.Format?.E == Enum_CodeTreeFormat.Star)
                    _ptrcount++;
                else if (_t?.Pair?.E == Enum_CodeTreePair.Rect && string.IsNullOrEmpty(_arg.CType))
                    _ptrcount++;
                else if (_t == null || !_t.CanSpace())
                    break;
            }   //  while (i0 <= i1)
            if (string.IsNullOrEmpty(_arg.CName))
                return null;
            if (string.IsNullOrEmpty(_arg.CType))
                return null;
            _arg.Access = ValAccessType.Normal;
            _arg.IsPtr = _ptrcount > 0;
            _arg.PtrCount = _ptrcount;
            //  动态检测区
            switch (_arg.CType)
            {
                case "BIT": _arg.DataType = ValDataType.Bool; _arg.IsPtr = true; break;
                case "WORD": _arg.DataType = ValDataType.Word; _arg.IsPtr = true; break;
                case "UWORD": _arg.DataType = ValDataType.UWord; _arg.IsPtr = true; break;
                case "DWORD": _arg.DataType = ValDataType.DWord; _arg.IsPtr = true; break;
                case "UDWORD": _arg.DataType = ValDataType.UDWord; _arg.IsPtr = true; break;
                case "FLOAT": _arg.DataType = ValDataType.Float; _arg.IsPtr = true; break;
                case "uint8_t": _arg.DataType = ValDataType.Bool; break;
                case "int16_t": case "short": _arg.DataType = ValDataType.Word; break;
                case "int32_t": case "int": _arg.DataType = ValDataType.DWord; break;
                case "uint16_t": _arg.DataType = ValDataType.UWord; break;
                case "uint32_t": _arg.DataType = ValDataType.UDWord; break;
                case "float": _arg.DataType = ValDataType.Float; break;
            }   //  switch (_arg.CType)
            return _arg;
        }

        #endregion
        #region ====================参数内容(分解模式)========================

        /// <summary>
        /// Parses the first declarator of a declaration. A single Equal node in the range cuts it
        /// short, so "int a = 5" is read as "int a" and the initializer is ignored. More than one
        /// Equal node in the range returns null.
        /// </summary>
        protected FuncArg _GetVarFirst(IList<char> text, ICodeTree tree, int i0, int i1)
        {
            if (tree == null)
                return null;
            if (i0 < 0 || i1 > tree.Count)
                return null;
            int c = 0;
            tree.UpdateDelta();
            for (int i = i1; i >= i0; i--)
                if (tree[i]?.Format?.E == Enum_CodeTreeFormat.Equal)
                {
                    if (++c > 1)
                        return null;
                    i1 = i;
                }   //  if (tree[i]?.Format?.E == Enum_CodeTreeFormat.Equal)
            return this._GetArg(text, tree, i0, i1);
        }
        /// <summary>
        /// Parses a declarator that follows a comma. CType and the flags are copied from the first
        /// declarator, so only the name and the pointer marks are read from this segment, and the
        /// Equal rule is the same as in _GetVarFirst. When the first declarator was a pointer with
        /// no stars, as with an uppercase type, this one is a pointer too. For example, "WORD a, b"
        /// gives b with IsPtr true and PtrCount 0.
        /// </summary>
        protected FuncArg _GetVarAppend(IList<char> text, ICodeTree tree, int i0, int i1, FuncArg first)
        {
            if (tree == null)
                return null;
            if (i0 < 0 || i1 > tree.Count)
                return null;
            FuncArg _arg = new FuncArg(null);
            int _ptrcount = 0;
            int _star = 0;
            _arg.CType = first.CType;
            _arg.E = first.E;
            tree.UpdateDelta();
            for (int i = i1; i >= i0; i--)
                if (tree[i]?.Format?.E == Enum_CodeTreeFormat.Equal)
                {
                    if (++_star > 1)
                        return null;
                    i1 = i;
                }   //  if (tree[i]?.Format?.E == Enum_CodeTreeFormat.Equal)
            while (i0 <= i1)
            {
                string _text = (i1 >= tree.Count ? tree.CutRight(text, --i1) : tree.CutLeft(text, i1--)).Trim();
                ICodeTree _t = i1 >= 0 ? tree[i1] : null;
                if (!string.IsNullOrEmpty(_text) && string.IsNullOrEmpty(_arg.CName))
                    _arg.CName = _text;
                if (_t?.Format?.E == Enum_CodeTreeFormat.Static)
                    _arg.E |= Enum_FuncArg.Static;
                else if (_t?.Format?.E == Enum_CodeTreeFormat.Unsigned)
                    _arg.E |= Enum_FuncArg.Unsigned;
                else if (_t?.Format?.E == Enum_CodeTreeFormat.Star)
                    _ptrcount++;
                else if (_t?.Pair?.E == Enum_CodeTreePair.Rect)
                    _ptrcount++;
                else if (_t == null || !_t.CanSpace())
                    break;
            }   //  while (i0 <= i1)
            _arg.PtrCount = _ptrcount;
            _arg.IsPtr = _ptrcount > 0;
            _arg.IsPtr |= (first.IsPtr && first.PtrCount == 0);
            return _arg;
        }

        #endregion
        #region ========================函数属性============================

        /// <summary>
        /// 切割函数属性设置
        /// </summary>
        /// <param name="text">文本内容</param>
        /// <param name="tree">语句树</param>
        /// <param name="func">符号</param>
        protected void _GetAttr(IList<char> text, ICodeTree tree, Func func)
        {
            if (tree == null)
                return;
            //  一次属性
            int _l1index = -1;
            // Each child that is an argument list becomes an attribute named by the text to its
            // left, with its arguments read by _GetAttrArg. Each Quota becomes an attribute named
            // by the text to its left. _l1index keeps the last Quota so that the trailing word can
            // be found after the loop.
            tree.UpdateDelta();
            for (int i2 = 0; i2 < tree.Count; i2++)
            {
                ICodeTree _t = tree[i2];
                if (_t != null && _t.CanFuncArgs())
                {
                    string _text = tree.CutLeft(text, i2).Trim();
                    if (!string.IsNullOrEmpty(_text))
                    {
                        FuncAttr _attr = new FuncAttr(func, _text);
                        _GetAttrArg(text, _t, _attr);
                        func.Attributes.Add(_attr);
                    }
                }   //  if (_t.CanFuncArgs())
                else if (_t?.Format?.E == Enum_CodeTreeFormat.Quota)
                {
                    _l1index = i2;
                    string _text = tree.CutLeft(text, i2).Trim();
                    if (!string.IsNullOrEmpty(_text))
                    {
                        FuncAttr _attr = new FuncAttr(func, _text);
                        func.Attributes.Add(_attr);
                    }
                }   //  if (_t?.Format?.E == Enum_CodeTreeFormat.Quota)
            }   //  for (int i2 = 0; i2 < tree.Count; i2++)
            // The trailing attribute is the text after the last Quota, or the whole content if
            // there is no Quota. Words that contain parentheses are dropped, because any
            // call-style attribute was already added from its argument-list child. For example,
            // content "x(1)" is not added a second time.
            string _word = string.Empty;
            if (_l1index < 0)
                _word = tree.CutIn(text).Trim();
            else
                _word = tree.CutRight(text, _l1index).Trim();
            if (!string.IsNullOrEmpty(_word) && !_word.Contains('(') && !_word.Contains(')'))
            {
                FuncAttr _attr = new FuncAttr(func, _word);
                func.Attributes.Add(_attr);
            }   //  if (!string.IsNullOrEmpty(_word))
        }

        #endregion
        #region =====================函数属性参数============================

        /// <summary>
        /// 切割函数属性参数内容
        /// </summary>
        /// <param name="text">文本内容</param>
        /// <param name="tree">语句树</param>
        /// <param name="attr">属性</param>
        protected void _GetAttrArg(IList<char> text, ICodeTree tree, FuncAttr attr)
        {
            if (tree == null)
                return;
            // The text to the left of each Quota becomes an argument, and the text to the right of
            // the last Quota becomes the final one. With no Quota, the whole inner text is a
            // single argument, so empty parentheses still add one argument whose text is empty.
            int _commaindex = -1;
            tree.UpdateDelta();
            for (int i = 0; i < tree.Count; i++)
            {
                ICodeTree _t = tree[i];
                if (_t?.Format?.E == Enum_CodeTreeFormat.Quota)
                {
                    string _text = tree.CutLeft(text, i).Trim();
                    FuncAttrArg _arg = new FuncAttrArg(attr, _text);
                    attr.Args.Add(_arg);
                    _commaindex = i;
                }
            }   //  for (int i = 0; i < tree.Count; i++)
            if (_commaindex >= 0)
            {
                string _text = tree.CutRight(text, _commaindex).Trim();
                FuncAttrArg _arg = new FuncAttrArg(attr, _text);
                attr.Args.Add(_arg);
            }   //  if (_commaindex >= 0)
            else
            {
                string _text = tree.CutIn(text).Trim();
                FuncAttrArg _arg = new FuncAttrArg(attr, _text);
                attr.Args.Add(_arg);
            }
        }

        #endregion

        #region ===========================变量技术============================

        /// <summary>
        /// Working down from i1, each pair of neighbouring Divider nodes bounds one complete
        /// statement, which is handed to _GetVarStmt. The stretch from child 0 to the earliest
        /// Divider is handled after the loop. Text after the last Divider before i1, such as a
        /// statement still being typed, is never parsed. Variables are appended nearest-first.
        /// </summary>
        protected void _GetVarBefore(IList<char> text, ICodeTree tree, int i1, IList<IFuncArg> vars)
        {
            if (tree == null)
                return;
            int _semicolonindex = -1;
            tree.UpdateDelta();
            for (int i = i1; i >= 0; i--)
            {
                ICodeTree t = tree[i];
                if (t?.Format?.E != Enum_CodeTreeFormat.Divider)
                    continue;
                //  寻找语句
                if (_semicolonindex >= 0)
                    this._GetVarStmt(text, tree, i + 1, _semicolonindex, vars);
                _semicolonindex = i;
            }
            if (_semicolonindex >= 0)
                this._GetVarStmt(text, tree, 0, _semicolonindex, vars);
            // This recurses into the enclosing node, starting from this node's own index there.
            // Declarations in outer blocks are therefore appended after the inner ones.
            if (tree.Parent != null)
                this._GetVarBefore(text, tree.Parent, ((CodeTree)tree.Parent).Children.IndexOf((CodeTree)tree), vars);
            int i0 = i1 - 1;
            // At the root level, the first non-space node before i1 is tried as a function
            // parameter list. When the scope being searched is a function body, this adds that
            // function's parameters last.
            if (tree == this.tree)
            {
                //  获取函数本体
                for (; i0 >= 0; --i0)
                    if (!tree[i0].CanSpace())
                        break;
                if (i0 >= 0)
                {
                    Func fx = this._GetFunc(text, i0);
                    if (fx != null)
                        foreach (FuncArg arg in fx.Children)
                            vars.Add(arg);
                }   //  if (i0 >= 0)
            }   //  if (tree == this.tree)
        }
        /// <summary>
        /// Scans children 0 through i1 in order for Macro or Macro1 pair nodes, parsing each with
        /// _GetDefineInside. It then repeats the scan in the parent up to this node's index, so
        /// inner defines come before outer ones.
        /// </summary>
        protected void _GetDefineBefore(IList<char> text, ICodeTree tree, int i1, IList<IFuncDefine> defs)
        {
            if (tree == null)
                return;
            tree.UpdateDelta();
            for (int i0 = 0; i0 <= i1; i0++)
            {
                ICodeTree t = tree[i0];
                if (t?.Pair?.E != Enum_CodeTreePair.Macro1
                    && t?.Pair?.E != Enum_CodeTreePair.Macro)
                    continue;
                IFuncDefine _def = this._GetDefineInside(text, t);
                if (_def != null)
                    defs.Add(_def);
            }   //  for (int i0 = 0; i0 <= i1; i0++)
            if (tree.Parent != null)
                this._GetDefineBefore(text, tree.Parent, ((CodeTree)tree.Parent).Children.IndexOf((CodeTree)tree), defs);
        }
        /// <summary>
        /// The first text inside the macro node must be "define" in any case, otherwise the result
        /// is null; so an #include gives null. The next text becomes Name. The first round pair
        /// after the name is read as the parameter list: the text to the left of each Quota child
        /// is added to Args, or the whole inner text if there is no Quota. Any later text and nodes
        /// are appended verbatim to Target.
        /// </summary>
        protected IFuncDefine _GetDefineInside(IList<char> text, ICodeTree tree)
        {
            if (tree == null)
                return null;
            FuncDefine def = new FuncDefine();
            bool bdefine = false;
            bool bmacro = false;
            // The span of the define is the entire macro node, whether or not it parses.
            def.Start = tree.Index;
            def.Length = tree.Length;
            for (int i0 = 0; i0 < tree.Count; i0++)
            {
                ICodeTree t = tree[i0];
                string strText = tree.CutLeft(text, i0);
                if (def == null)
                    return def;
                if (!string.IsNullOrEmpty(strText))
                {
                    if (!bdefine)
                    {
                        if (strText.Equals("define", System.StringComparison.CurrentCultureIgnoreCase))
                            bdefine = true;
                        else
                            def = null;
                    }   //  if (!bdefine)
                    else if (string.IsNullOrEmpty(def.Name))
                        def.Name = strText;
                    else
                        def.Target += strText;
                }   //  if (!string.IsNullOrEmpty(strText))
                if (def == null)
                    return def;
                if (!t.CanSpace())
                {
                    if (def == null)
                        return def;
                    if (t.Pair?.E == Enum_CodeTreePair.Round)
                    {
                        if (!bdefine || string.IsNullOrEmpty(def.Name))
                            def = null;
                        else if (!bmacro)
                        {
                            bmacro = true;
                            bool bcomma = false;
                            for (int i1 = 0; i1 < t.Count; i1++)
                                if (t[i1]?.Format?.E == Enum_CodeTreeFormat.Quota)
                                {
                                    bcomma = true;
                                    def.Args.Add(t.CutLeft(text, i1));
                                }
                            if (!bcomma)
                                def.Args.Add(t.CutIn(text));
                        }   //  if (!bmacro)
                        else
                        {
                            /// define方法的Target可以多次赋值，叠加则写入多行
                            if (def == null)
                                return def;
                            def.Target += t.Cut(text, t.Index, t.Index + t.Length - 1);
                        }   //  else if (!bmacro)
                    }   //  if (t.Pair?.E == Enum_CodeTreePair.Round)
                    else
                    {
                        if (def == null)
                            return def;
                        /// define方法目标为宏最终展开值，迭代带入Target
                        if (string.IsNullOrEmpty(def.Name))
                            def = null;
                        if (def == null)
                            return def;
                        def.Target += t.Cut(text, t.Index, t.Index + t.Length - 1);
                    }   //  else if (t.Pair?.E == Enum_CodeTreePair.Round)
                }   //  if (!t.CanSpace())
                else
                {
                    if (def == null)
                        return def;
                    // Whitespace is appended only once Target has content, so leading blanks are
                    // dropped but inner spacing is kept.
                    if (!string.IsNullOrEmpty(def.Target))
                        def.Target += t.Cut(text, t.Index, t.Index + t.Length - 1);
                }   //  else if (!t.CanSpace())
            }
            return def;
        }
        /// <summary>
        /// 获取一个变量定义语句中的变量
        /// </summary>
        /// <param name="text">字符串</param>
        /// <param name="tree">语句树</param>
        /// <param name="i0">起始下标</param>
        /// <param name="i1">最终下表</param>
        /// <param name="vars">存储变量的容器</param>
        protected void _GetVarStmt(IList<char> text, ICodeTree tree, int i0, int i1, IList<IFuncArg> vars)
        {
            if (tree == null)
                return;
            // avar is the first declarator, which acts as the type template. If it fails to parse,
            // the whole statement is abandoned. Each later comma segment is parsed by
            // _GetVarAppend against it. For example, "int a, *b = 0;" adds a (int) and b (int,
            // PtrCount 1), with b's initializer cut off at the Equal node.
            FuncArg avar = null;
            FuncArg bvar = null;
            int _commaindex_l = i0;
            tree.UpdateDelta();
            for (int i = i0; i <= i1; i++)
            {
                ICodeTree t = tree[i];
                if (t?.Format?.E != Enum_CodeTreeFormat.Quota)
                    continue;
                if (avar == null)
                {
                    avar = this._GetVarFirst(text, tree, _commaindex_l, i);
                    if (avar == null)
                        return;
                    vars.Add(avar);
                }   //  if (avar == null)
                else
                {
                    bvar = this._GetVarAppend(text, tree, _commaindex_l, i, avar);
                    if (bvar != null)
                        vars.Add(bvar);
                }   //  else if (avar == null)
                _commaindex_l = i + 1;
            }
            // A final segment that starts past i1 is empty and is skipped. Otherwise the part
            // after the last comma is parsed like the others; with no comma at all, it is the
            // first declarator.
            if (_commaindex_l > i1)
                return;
            if (avar == null)
            {
                avar = this._GetVarFirst(text, tree, _commaindex_l, i1);
                if (avar != null)
                    vars.Add(avar);
            }   //  if (avar == null)
            else
            {
                bvar = this._GetVarAppend(text, tree, _commaindex_l, i1, avar);
                if (bvar != null)
                    vars.Add(bvar);
            }   //  else if (avar == null)
        }

        #endregion

        #region ========================作用域提示============================

        /// <summary>
        /// Starts from the node that tree.Search returns for the index. It looks for its last child
        /// that ends at or before the index; for example, a child at Index 10 with Length 5
        /// qualifies for index 15 but not for 14. Variables visible from that child are collected.
        /// If no child ends before the index, collection starts in the parent from this node's
        /// position.
        /// </summary>
        public IList<IFuncArg> GetVars(IList<char> _text, int _index)
        {
            List<IFuncArg> _vars = new List<IFuncArg>();
            if (this.tree == null)
                return _vars;
            ICodeTree t = this.tree.Search(_index);
            if (t == null)
                return _vars;
            t.UpdateDelta();
            for (int i0 = t.Count - 1; i0 >= 0; --i0)
            {
                ICodeTree _t = t[i0];
                if (_index < _t.Index + _t.Length)
                    continue;
                this._GetVarBefore(_text, t, i0, _vars);
                return _vars;
            }   //  for (int i0 = t.Count - 1; i0 >= 0;)
            if (t.Parent != null)
            {
                this._GetVarBefore(_text, t.Parent, ((CodeTree)t.Parent).Children.IndexOf((CodeTree)t), _vars);
                return _vars;
            }   //  if (t.Parent != null)
            return _vars;
        }
        /// <summary>
        /// Uses the same position rules as GetVars, but collects #define macros through
        /// _GetDefineBefore.
        /// </summary>
        public IList<IFuncDefine> GetDefines(IList<char> _text, int _index)
        {
            List<IFuncDefine> _defs = new List<IFuncDefine>();
            if (this.tree == null)
                return _defs;
            ICodeTree t = this.tree.Search(_index);
            if (t == null)
                return _defs;
            t.UpdateDelta();
            for (int i0 = t.Count - 1; i0 >= 0; --i0)
            {
                ICodeTree _t = t[i0];
                if (_index < _t.Index + _t.Length)
                    continue;
                this._GetDefineBefore(_text, t, i0, _defs);
                return _defs;
            }   //  for (int i0 = t.Count - 1; i0 >= 0;)
            if (t.Parent != null)
            {
                this._GetDefineBefore(_text, t.Parent, ((CodeTree)t.Parent).Children.IndexOf((CodeTree)t), _defs);
                return _defs;
            }   //  if (t.Parent != null)
            return _defs;
        }
        /// <summary>
        /// Returns the shared static list itself, not a copy.
        /// </summary>
        public IList<IFuncDefault> GetDefaults()
        {
            return Defaults;
        }
        public IList<IFuncKeyword> GetKeywords()
        {
            return Keywords;
        }

        #endregion
        #region =======================函数切割内容============================

        /// <summary>
        /// The top level is scanned using the view's characters when a view is attached, otherwise
        /// the stored code. UpdateDelta is called on the tree before its nodes are read.
        /// </summary>
        public IList<IFuncStruct> GetStructs()
        {
            IList<IFuncStruct> _strus = new List<IFuncStruct>();
            if (this.tree == null)
                return _strus;
            IList<char> text = this.view?.CharList ?? this._GetCode().ToIList();
            this.tree.UpdateDelta();
            for (int i = 0; i < this.tree.Count; i++)
            {
                IFuncStruct _stru = this._GetStruct(text, i);
                if (_stru == null)
                    continue;
                _strus.Add(_stru);
            }   //  for (int i = 0; i < tree.Count; i++)
            return _strus;
        }
        /// <summary>
        /// Only top-level typedefs without a brace body are returned here; typedef structs come out
        /// of GetStructs.
        /// </summary>
        public IList<IFuncTypedef> GetTypedefs()
        {
            IList<IFuncTypedef> _tpds = new List<IFuncTypedef>();
            IList<char> text = this.view?.CharList ?? this._GetCode().ToIList();
            this.tree.UpdateDelta();
            for (int i = 0; i < this.tree.Count; i++)
            {
                IFuncTypedef _tpd = this._GetTypedef(text, i);
                if (_tpd == null)
                    continue;
                _tpds.Add(_tpd);
            }   //  for (int i = 0; i < tree.Count; i++)
            return _tpds;
        }
        /// <summary>
        /// Collects every define at the top level, since the scan bound is the last child. The root
        /// has no parent, so nothing further is collected.
        /// </summary>
        public IList<IFuncDefine> GetDefines()
        {
            IList<IFuncDefine> _defs = new List<IFuncDefine>();
            IList<char> text = this.view?.CharList ?? this._GetCode().ToIList();
            this.tree.UpdateDelta();
            this._GetDefineBefore(text, this.tree, this.tree.Count - 1, _defs);
            return _defs;
        }

        #endregion

        #endregion

        #region ============================查找替换功能============================

        /// <summary>
        /// Tests each character position of the stored code field and reports every match with its
        /// length. Unlike the Code getter, it does not first copy text from an attached view.
        /// TextOnly is set for the search and reset in finally even when Assert throws. The
        /// progress counter advances once per character.
        /// </summary>
        public void Find(IFindTask task)
        {
            IFindFormat strch = null;
            try
            {
                FindProgress _progress = this.parent.Progress as FindProgress;
                if (task == null)
                    return;
                strch = task.Format;
                if (strch == null)
                    return;
                strch.TextOnly = true;
                for (int i = 0; i < this.code.Length; i++)
                {
                    int _count;
                    if (strch.Assert(this.code, i, out _count))
                        task.Report(this, i, _count);
                    if (_progress != null)
                        _progress.Finished++;
                }   //  for( int i = 0; i < code.Length; i++)
            }
            catch (System.Exception ex)
            {
                // Exceptions are shown to the user through MW.ShowUnder instead of propagating to
                // the caller.
                MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Exclamation);
            }
            finally
            {
                if (strch != null)
                    strch.TextOnly = false;
            }
        }
        public void Replace(IReplaceTask task, List<IFindFuncBlockSegment> segs)
        {
            // Sorts the caller's list in place by Start, so the segments can be applied in a
            // single left-to-right pass.
            segs.Sort(
                delegate(IFindFuncBlockSegment seg0, IFindFuncBlockSegment seg1)
                {
                    return seg0.Start.CompareTo(seg1.Start);
                }
            );
            System.Text.StringBuilder strnew = new System.Text.StringBuilder();
            string strold = this.Code;
            // When ichar reaches a segment's Start, the replacement is appended and the matched
            // characters are skipped. A segment that starts inside a region already replaced is
            // passed over. For example, with segments at 2 (count 3) and at 3, only the first is
            // applied and ichar jumps to 5. A segment starting exactly at 5 would still be
            // applied. Segments starting at or past the end of the text are never reached.
            for (int iseg = 0, ichar = 0; ichar < strold.Length; ichar++)
            {
                while (iseg < segs.Count() && ichar >= segs[iseg].Start)
                {
                    if (ichar == segs[iseg].Start)
                    {
                        strnew.Append(task.FindFormat.Replace(strold, task.ReplaceFormat, segs[iseg]));
                        ichar += segs[iseg].Count;
                    }
                    iseg++;
                }   //  while (iseg < segs.Count() && ichar >= segs[iseg].Start)
                if (ichar < strold.Length)
                    strnew.Append(strold[ichar]);
            }   //  for( int ichar = 0; ichar < strold.Length; ichar++)
            // Setting Code resets the tree and raises the change events. Each entry of FV whose
            // Fbk is this block then gets the new text.
            this.Code = strnew.ToString();
            FV.ForEach(
                (_fv) =>
                {
                    if (_fv.Fbk != this)
                        return;
                    _fv.Text = this.Code;
                }
            );
        }

        #endregion

        #region ===========================比较模块============================

        /// <summary>
        /// Finds the block in MC.CmpPro that has the same KeyID and compares the two through
        /// MC.ProComparer. Library blocks, a missing comparer, a missing project or no matching
        /// block skip the comparison, but the progress counter still advances. Exceptions are shown
        /// rather than thrown.
        /// </summary>
        public void Compare()
        {
            try
            {
                CompareProgress _progress = this.parent.Progress as CompareProgress;
                IProjectComparer pc0 = MC.ProComparer;
                IProject itb = MC.CmpPro;
                IFuncBlock _funcb = itb?.Fbks?.FirstOrDefault((_fbk) => _fbk.KeyID == this.KeyID);

                if (!this.IsLib)
                    if (pc0 != null && itb != null && _funcb != null)
                        pc0.Compare(this, _funcb);
                if (_progress != null)
                    _progress.FuncBlockFinished++;
            }
            catch (System.Exception ex)
            {
                MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Exclamation);
            }
        }

        #endregion

        /// <summary>
        /// 从树型文件中加载路径
        /// </summary>
        /// <param name="path">程序XML文件</param>
        /// <returns></returns>
        public string _LoadPath(string path)
        {
            // Drops the first three dot-separated segments. For example, "a.b.c.d.e" gives "d.e".
            // Fewer than three dots gives an empty string.
            int i = path.IndexOf('.');
            if (i < 0)
                return string.Empty;
            i = path.IndexOf('.', i + 1);
            if (i < 0)
                return string.Empty;
            i = path.IndexOf('.', i + 1);
            if (i < 0)
                return string.Empty;
            return path.SafeSub(i + 1);
        }
        public string _SavePath(string path)
        {
            // The fixed prefix has exactly three dots once the format separator is counted, so
            // _LoadPath applied to this result returns the original path.
            return string.Format("工程.程序.函数功能块.{0}", path);
        }

        public void Save(XElement xe)
        {

        }
        public void Load(XElement xe)
        {

        }
        public void Save(BinaryWriter bw)
        {
            // The fields are written in the order Name, Path, Code, IsVisibled, and
            // Load(BinaryReader) must read them back in that order.
            bw.WriteSizedString(this.Name);
            bw.WriteSizedString(this.Path);
            bw.WriteSizedString(this.Code);
            bw.Write(this.IsVisibled);
        }
        public void Load(BinaryReader br)
        {
            // Setting Name first also rewrites Path from the name, which is why the stored Path is
            // assigned right after it. Setting Code rebuilds the tree. Binary loading always
            // clears IsLib.
            this.Name = br.ReadSizedString();
            this.Path = br.ReadSizedString();
            this.Code = br.ReadSizedString();
            this.IsVisibled = br.ReadBoolean();
            this.IsLib = false;
        }
        /// <summary>
        /// 保存功能块到功能块文件
        /// </summary>
        /// <param name="header">文件头</param>
        public void Save(FuncBlockHeader header)
        {
            // String slots 0, 1 and 2 hold the raw name, the prefixed path and the code. Bit 0 of
            // the block flag stores IsLib. The password fields are written as empty: flag 0 and
            // position -1.
            FileFormat.AllocHeaderString(header, 0, this.name);
            header.dwFuncBlockFlag = 0;
            header.dwFuncBlockFlag |= this.IsLib ? 1 : 0;

            FileFormat.AllocHeaderString(header, 1, this._SavePath(this.path));
            header.dwPasswordFlag = 0;
            header.spPassword = -1;
            FileFormat.AllocHeaderString(header, 2, this.Code);
            // The two header type checks are independent, so a header that matches both types
            // receives both KeyID and visibility.
            if (header is FuncBlockHeader_Version_2_2_47)
                (header as FuncBlockHeader_Version_2_2_47).dwKeyID = this.keyid;
            if (header is FuncBlockHeader_V3_3_4)
                (header as FuncBlockHeader_V3_3_4).dwIsVisibled = this.IsVisibled ? 1 : 0;
        }
        /// <summary>
        /// 从功能块文件中读取功能块
        /// </summary>
        /// <param name="header">文件头</param>
        public void Load(FuncBlockHeader header)
        {
            // The stored path still carries the three-segment prefix, which _LoadPath strips.
            // KeyID is only read from headers that carry it and keeps its current value otherwise.
            this.Name = FileFormat.GetString(header.spName);    //  历史路径改变
            this.IsLib = (header.dwFuncBlockFlag & 1) != 0;
            this.Path = this._LoadPath(FileFormat.GetString(header.spPath));  //  历史路径改变
            this.Code = FileFormat.GetString(header.spCode);

            if (header is FuncBlockHeader_Version_2_2_47)
            {
                FuncBlockHeader_Version_2_2_47 header_2_2_47 = header as FuncBlockHeader_Version_2_2_47;
                this.keyid = header_2_2_47.dwKeyID;
            }

            if (header is FuncBlockHeader_V3_3_4)
            {
                FuncBlockHeader_V3_3_4 header_3_3_4 = header as FuncBlockHeader_V3_3_4;
                this.IsVisibled = header_3_3_4.dwIsVisibled > 0;
            }

            // 随机数产生
            Random r = new Random(this.name.GetHashCode());
            // Requires Parent to be set. The KeyID is re-drawn from a Random seeded with the
            // name's hash code until no other block in the parent shares it, so blocks with the
            // same name draw the same sequence.
            while (this.parent.Fbks.FirstOrDefault((fb) => fb != this && fb.KeyID == this.keyid) != null)
                this.keyid = r.Next();
        }

        #region ============================二进制===========================
        //　反序列化
        public void OnDeserialized()
        {
            // This only acts after the serialization constructor has stored _info; otherwise it
            // returns immediately. It clears _info at the end, so a second call does nothing.
            // Parent must be set before calling it, for the KeyID collision loop. That constructor
            // builds no tree, so setting Code here only stores the text.
            if (this._info == null)
                return;
            this.Name = this._info.GetString("Name");
            this.Code = this._info.GetString("Code");
            this.IsLib = this._info.GetBoolean("IsLibrary");
            this.keyid = this._info.GetInt32("KeyID");

            // 随机数产生
            Random r = new Random(this.name.GetHashCode());
            while (this.parent.Fbks.FirstOrDefault((fb) => fb != this && fb.KeyID == this.keyid) != null)
                this.keyid = r.Next();

            this._info = null;
        }
        /// <summary>
        /// Holds the serialized values from the serialization constructor until OnDeserialized
        /// applies them.
        /// </summary>
        SerializationInfo _info;
        /// <summary>
        /// Only keeps the SerializationInfo. Apart from isvisibled's initializer, every field stays
        /// at its default until OnDeserialized runs.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        protected FuncBlock(SerializationInfo info, StreamingContext context)
        {
            this._info = info;
        }
        /// <summary>
        /// Copies the attached view's text into Code first, which resets the tree and raises Code
        /// events. It then writes the raw name, islib, code and keyid fields. Path and IsVisibled
        /// are not serialized.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (this.view != null)
                MW.DispatcherInvoke(
                    delegate()
                    {
                        this.Code = this.view.Text;
                    }
                );
            info.AddValue("Name", this.name);
            info.AddValue("IsLibrary", this.islib);
            info.AddValue("Code", this.code);
            info.AddValue("KeyID", this.keyid);
        }
        #endregion

        #region =====================事件================

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised by IvChange after each text edit has been applied to the tree.
        /// </summary>
        public event FuncBlockChangedEventHandler CodeChanged;

        protected void IvProp0(string name)
        {
            this.PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
        }
        protected void IvProp1(string name)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion

        #region ====================响应文本变更======================

        /// <summary>
        /// The code field is marked stale so that the next Code read copies the view text. The tree
        /// is updated incrementally from the edit's index, length, delta and current characters.
        /// The same event arguments then go to CodeChanged listeners and to MW.UpdateFind. The tree
        /// must exist, so this cannot be used after Dispose.
        /// </summary>
        public void IvChange(int _index, int _length, int _delta, IList<char> _text)
        {
            this.iscodeoutofdate = true;
            this.tree.IvChange(_index, _length, _delta, _text);
            var e = new FuncBlockChangedEventArgs(this, _index, _length, _delta);
            this.CodeChanged?.Invoke(this, e);
            MW.UpdateFind(e);
        }

        #endregion
    }
}
