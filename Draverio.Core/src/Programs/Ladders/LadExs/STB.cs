/*
 * Keeps the structured text of one ladder unit and the state built around it. Every text change,
 * whether whole through Code or partial through IvChange, updates the tree, clears
 * IsCompiledValid, and raises CodeChanged. Compile results sit in Objects and Errors, and the St
 * reached through the unit's ladder registers their values. ClearObjects unregisters the old
 * objects before emptying the list, so it belongs before any refill. The XML, binary, file header,
 * tree, and clone paths carry only the text; the project data, unit, and CSV paths do nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;

using Draverio.Common;
using Draverio.Common.Compares.Ladders;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Files;
using Draverio.Common.IO;
using Draverio.Common.Mains.Finds;
using Draverio.Common.Programs.FuncBlocks.Trees;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STs;
using Draverio.Core.Programs.FuncBlocks.Trees;
using Draverio.Core.Programs.STs;
using Draverio.Core.STs;

namespace Draverio.Core.Programs.Ladders.LadExs.STBs
{
    /// <summary>
    /// A block of structured text inside a ladder unit. The ladder's St compiles it, registers its
    /// values against the unit, and finds, replaces and fixes in its text; the block keeps the text,
    /// its tree, the objects and errors of the last compile, and the errors the STL checker found.
    /// </summary>
    public class STB : ISTB, ILadEx, INotifyPropertyChanged
    {
        private ILadUnit parent;
        private string code;
        private ICodeTree tree;
        private bool iscompiledvalid;
        private int compiledtick;
        private double horizontaloffset;
        private double verticaloffset;
        private int caretoffset;
        private int caretlength;
        /// <summary>
        /// Objects of the last compile. ClearObjects unregisters them from the St and RegistObjects
        /// ties them to the unit.
        /// </summary>
        private readonly List<IStObject> objects = new List<IStObject>();
        private readonly List<IStError> errors = new List<IStError>();
        /// <summary>
        /// Errors from the ladder checker, kept apart from compile errors. GetError looks at them
        /// only when Errors is empty.
        /// </summary>
        private readonly List<IStError> sterrors_fromstlchecker = new List<IStError>();

        public STB(ILadUnit _parent)
        {
            parent = _parent;
            code = string.Empty;
            // The tree starts over the empty text with the ST culture. Later text changes reset or
            // patch this same tree.
            tree = new CodeTree(null, new CodeTreeCultureInfo(Enum_CodeTreeCultureInfo.ST), code, 0);
        }

        public override string ToString()
        {
            return code;
        }

        #region IStCore

        public ILadUnit Parent { get { return parent; } set { parent = value; IvProp("Parent"); } }

        /// <summary>
        /// A new text rebuilds the tree, marks the block uncompiled and tells who edits it.
        /// </summary>
        public string Code
        {
            get { return code; }
            set
            {
                // The old length is kept so the event reports a whole-text replacement: going from
                // "ab" to "abcd" gives start 0, length 2, delta 2.
                var old = code ?? string.Empty;
                // Null is stored as empty text, so ToString, the save paths, and the event never
                // see null.
                code = value ?? string.Empty;
                // Tree may have been set to null through its setter, in which case the reset is
                // skipped.
                tree?.IvReset(code);
                IsCompiledValid = false;
                IvProp("Code");
                CodeChanged?.Invoke(this, new STBChangedEventArgs(this, 0, old.Length, code.Length - old.Length));
            }
        }

        public bool IsCompiledValid { get { return iscompiledvalid; } set { iscompiledvalid = value; IvProp("IsCompiledValid"); } }
        public int CompiledTick { get { return compiledtick; } set { compiledtick = value; IvProp("CompiledTick"); } }
        public ICodeTree Tree { get { return tree; } set { tree = value; IvProp("Tree"); } }
        public IList<IStObject> Objects { get { return objects; } }
        public IList<IStError> Errors { get { return errors; } }
        public double HorizontalOffset { get { return horizontaloffset; } set { horizontaloffset = value; IvProp("HorizontalOffset"); } }
        public double VerticalOffset { get { return verticaloffset; } set { verticaloffset = value; IvProp("VerticalOffset"); } }
        public int CaretOffset { get { return caretoffset; } set { caretoffset = value; IvProp("CaretOffset"); } }
        public int CaretLength { get { return caretlength; } set { caretlength = value; IvProp("CaretLength"); } }

        /// <summary>
        /// The St of the ladder that holds the unit.
        /// </summary>
        public ISt GetSt()
        {
            // Gives null when the unit, its parent, or that parent's parent is missing, or when
            // the last one is not a Lad. The calls below then do nothing.
            return (parent?.Parent?.Parent as Lad)?.St;
        }

        /// <summary>
        /// Applies an editor's partial edit. The tree is patched over the changed span instead of
        /// rebuilt, and the text is re-read from the full character list. The event carries the
        /// edit's own span, and unlike the Code setter no PropertyChanged is raised for Code.
        /// </summary>
        public void IvChange(int _index, int _length, int _delta, IList<char> _charlist)
        {
            tree?.IvChange(_index, _length, _delta, _charlist);
            code = new string(_charlist.ToArray());
            IsCompiledValid = false;
            CodeChanged?.Invoke(this, new STBChangedEventArgs(this, _index, _length, _delta));
        }

        public void ClearObjects()
        {
            // With no St, the objects are still dropped, just not unregistered.
            var st = GetSt();
            foreach (var stobject in objects)
                st?.Unregist(stobject);
            objects.Clear();
        }

        /// <summary>
        /// The values of the objects belong to this block's unit.
        /// </summary>
        public void RegistObjects()
        {
            var st = GetSt();
            // With no St, nothing is registered.
            foreach (var stobject in objects)
                st?.Regist(stobject, parent);
        }

        public IEnumerable<IStFixingScheme> GetFixingSchemes(IStError error)
        {
            // No St gives an empty sequence rather than null.
            return GetSt()?.GetFixingSchemes(error) ?? Enumerable.Empty<IStFixingScheme>();
        }

        /// <summary>
        /// Only a concrete St can apply the scheme; otherwise the call does nothing.
        /// </summary>
        public void ApplyFixingScheme(IStFixingScheme scheme)
        {
            (GetSt() as St)?.ApplyFixingScheme(scheme, this);
        }

        #endregion

        #region ISTB

        public IList<IStError> StErrors_FromStlChecker { get { return sterrors_fromstlchecker; } }

        public ISTBDifference Difference { get; set; }

        public IList<ISTBDifference> DifferenceList { get; set; }

        public event STBChangedEventHandler CodeChanged;

        public void Find(IFindTask task)
        {
            (GetSt() as St)?.Find(task, code, this);
        }

        /// <summary>
        /// The replaced text comes back through the Code setter, so the tree is rebuilt and the
        /// compile is marked invalid.
        /// </summary>
        public void Replace(IReplaceTask task, List<IFindTextSegment> segs)
        {
            (GetSt() as St)?.Replace(task, segs, code, (newcode) => { Code = newcode; });
        }

        /// <summary>
        /// A ladder checker error of the unit an object stands for is shown on the object's text.
        /// </summary>
        public void ConvertError_FromStlChecker(IStObject obj, ILadError err)
        {
            // obj is read directly, so it must not be null. A null err gives an empty message.
            sterrors_fromstlchecker.Add(new StError(this, Enum_StError.STB_FromLadUnit)
            { Message = err?.ToString() ?? string.Empty, Index = obj.TextIndex, Length = obj.TextLength });
        }

        public void ConvertError_FromStlChecker(IStObject obj, ILadExError err)
        {
            sterrors_fromstlchecker.Add(new StError(this, Enum_StError.STB_FromLadEx)
            { Message = err?.ToString() ?? string.Empty, Index = obj.TextIndex, Length = obj.TextLength });
        }

        #endregion

        #region ILadEx

        public bool IsPlsTable { get { return false; } }
        public bool IsPlsBlock { get { return false; } }
        public bool IsPlsIdUsed { get { return false; } }
        public bool IsFileUsed { get { return true; } }

        public ILadEx Clone(ILadUnit _parent)
        {
            // The clone copies only the text. Its tree is rebuilt, and compile results, errors,
            // and view offsets start fresh.
            var stb = new STB(_parent);
            stb.Load(this);
            return stb;
        }

        public void Load(ILadEx that)
        {
            // Any other extension type is ignored, and the text stays as it was.
            if (that is STB stb) Code = stb.Code;
        }

        public void Save(XElement xe) { xe.SetV("Code", code); }
        /// <summary>
        /// A missing Code value loads as empty text.
        /// </summary>
        public void Load(XElement xe) { Code = xe.GetV("Code", string.Empty); }

        public void Save(BinaryWriter bw) { bw.WriteSizedString(code); }
        public void Load(BinaryReader br) { Code = br.ReadSizedString(); }

        /// <summary>
        /// Returns the header pointer that LoadFile takes.
        /// </summary>
        public int SaveFile()
        {
            var lph = FileFormat.AllocHeader(FileHeaderTypes.STB);
            // The text goes into string slot 0 of the newly allocated STB header.
            FileFormat.AllocHeaderString(lph.Header, 0, code);
            return lph.LPHeader;
        }

        public void LoadFile(int lpheader)
        {
            // A pointer below zero means no header, and the text is kept.
            if (lpheader < 0) return;
            // A header of any other type or version leaves the text unchanged.
            if (FileFormat.GetHeader(lpheader, FileHeaderTypes.STB) is STBHeader_V3_0_5 hd)
                Code = FileFormat.GetString(hd.spCode);
        }

        /// <summary>
        /// The project data, unit, and CSV paths carry nothing for this block.
        /// </summary>
        public void Save(ICommProjectData data) { }
        public void Load(ICommProjectData data) { }

        public void Save(ILadUnit unit) { }
        public void Load(ILadUnit unit) { }

        public void Save(CsvWriter cw) { }
        public void Load(CsvReader cr) { }

        /// <summary>
        /// The text is edited in the structured text block view, not in a unit dialog.
        /// </summary>
        public ILadExView CreateView() { return null; }
        public bool CanEdit(ILadExView view) { return false; }

        public ILadExError GetError()
        {
            // Compile errors come first, and checker errors are reported only when there are none.
            // Only the first error's message is passed on.
            var error = errors.FirstOrDefault() ?? sterrors_fromstlchecker.FirstOrDefault();
            return error == null ? null : new LadExError(error.Message);
        }

        public void ForEachLadVal(Action<ILadVal> action)
        {
            var st = GetSt();
            // Visits each object and, through the St, its children. With no St, only the top-level
            // objects are visited.
            void visit(IStObject stobject)
            {
                if (stobject == null) return;
                if (stobject.DataContext is ILadVal ladval) action?.Invoke(ladval);
                st?.HandleObject(stobject, visit);
            }
            // The loop runs over a copy, so changes to Objects during the walk do not break the
            // iteration.
            foreach (var stobject in objects.ToList())
                visit(stobject);
        }

        public void NoticeDeviceChanged()
        {
            // A device change leaves the text alone and only marks the compile invalid.
            IsCompiledValid = false;
        }

        public ILadExTree GetTree()
        {
            // The tree holds one child, Code, with the text as its data, which Load(ILadExTree)
            // reads back.
            return new LadExTree("STB", null) { Children = { new LadExTree("Code", code) } };
        }

        public void Load(ILadExTree tree)
        {
            // The last child named Code wins; with none, the text stays as it was.
            for (int i = 0; i < tree.Count; ++i)
                if (tree[i]?.Name == "Code") Code = tree[i].Data?.ToString() ?? string.Empty;
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            // Every setter and the Code setter raise this, but IvChange does not raise it for
            // Code.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
