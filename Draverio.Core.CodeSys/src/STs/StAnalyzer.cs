/*
 * Turns a tree of code tokens over a character buffer into structured-text objects, collecting
 * errors as it goes. The objects are statements, if, case, while, for and repeat blocks, variable
 * declaration groups, expressions, data types, addresses and initial values. Analyze and
 * AnalyzeCall clear the shared error list and start the descent. _Analyze cuts children into
 * statements at EndLine tokens; it hands block and variable-group nodes to the node-level _Build
 * and plain statements to the range-level _Build, which descends by operator priority in
 * _BuildAbovePriority until a leaf becomes a constant or a name. Most builders take a range
 * (start, count) meaning the text between child start - 1 and child start + count - 1, where that
 * last child is only an end marker; a range touching child -1 or child Count is bounded by the
 * node's own edges instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.FuncBlocks.Trees;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Core.CodeSys.STs.Expressions;
using Draverio.Core.CodeSys.STs.Logics;
using Draverio.Core.CodeSys.STs.Variables;

namespace Draverio.Core.CodeSys.STs
{
    /// <summary>
    /// Holds one code buffer, its token tree and the error list for the objects built from them.
    /// Every TextIndex the builders set is computed from tree Index values and used as an offset
    /// into CodeList, so positions in the result refer to that buffer.
    /// </summary>
    public class StAnalyzer : IDisposable
    {
        private IPou core = null;
        /// <summary>
        /// Character buffer that every text slice, CutLeft and CutRight call reads from; the tree's
        /// Index values and every TextIndex built here are offsets into it.
        /// </summary>
        private IList<char> codelist = null;
        private ICodeTree root = null;
        /// <summary>
        /// Shared by all builders, which add to it directly or through _ReportError. Only Analyze
        /// and AnalyzeCall clear it, so a protected builder called on its own appends to whatever
        /// the previous run left.
        /// </summary>
        private List<IStError> errors = new List<IStError>();
        /// <summary>
        /// Converts the string to a character list with ToIList and delegates to the list
        /// constructor, so both constructors end with the same three fields set.
        /// </summary>
        public StAnalyzer(IPou _core, string _code, ICodeTree _root) : this(_core, _code.ToIList(), _root) { }
        public StAnalyzer(IPou _core, IList<char> _codelist, ICodeTree _root)
        {
            core = _core;
            codelist = _codelist;
            root = _root;
        }
        /// <summary>
        /// Only the core and tree references are dropped; codelist and the error list stay, so
        /// Errors can still be read after Dispose, while Analyze would dereference the null root.
        /// </summary>
        public void Dispose() { core = null; root = null; }
        public IPou Core { get { return core; } }
        public IList<char> CodeList { get { return codelist; } }
        public ICodeTree Root { get { return root; } }
        public IList<IStError> Errors { get { return errors; } }

        public IList<IStObject> Analyze()
        {
            errors.Clear();
            // With no children the root is given to the range builder with count 1, so both
            // neighbour lookups fall back to the root's edges and its whole text is built as one
            // object, returned as a one-item list. Otherwise every child of the root is cut into
            // statements by _Analyze.
            if (root.Count == 0)
                return new List<IStObject>() { _Build(root, 0, 1) };
            return _Analyze(root, 0, root.Count);
        }

        /// <summary>
        /// Reads the root's children as a divider-separated argument list, named or plain, in the
        /// way the contents of a call bracket are read, instead of as statements.
        /// </summary>
        public IList<IStObject> AnalyzeCall()
        {
            errors.Clear();
            return _AnalyzeCall(root, 0, root.Count);
        }

        #region Analyze
        /// <summary>
        /// Cuts children start to start + count - 1 into statements and builds each one. An EndLine
        /// child closes and builds the pending statement, block pairs and variable groups are built
        /// whole from their own node, and a Pou child starts a preview header. Text right of the
        /// range's last child is also read, and anything still pending at the end is built and
        /// reported. Block bodies are built with this same method, passing the range between two
        /// block keywords.
        /// </summary>
        protected IList<IStObject> _Analyze(ICodeTree node, int start, int count)
        {
            List<IStObject> list = new List<IStObject>();
            // stmtstart is the child index where the pending statement begins and stmterrstart its
            // character offset in codelist; -1 means nothing is pending, and stmterrstart is the
            // value tested to decide that.
            int stmtstart = -1;
            int stmterrstart = -1;
            node.UpdateDelta();
            for (int i = start; i < start + count; i++)
            {
                ICodeTree subnode = node[i];
                // Text between the previous child and this one. Non-blank text here opens a
                // statement whose offset is this child's Index minus the trimmed text's length.
                string text = node.CutLeft(codelist, i);
                if (!string.IsNullOrEmpty(text)) { text = text.Trim(); }
                if (!string.IsNullOrEmpty(text))
                {
                    if (stmterrstart < 0) { stmterrstart = subnode.Index - text.Length; }
                    if (stmtstart < 0) { stmtstart = i; }
                }
                // Children for which CanSpace is true never open, close or form statements; only
                // the text before them counts, through the check above.
                if (subnode != null && !subnode.CanSpace())
                {
                    // These pair types are whole nodes whose contents are analysed inside
                    // _Build(subnode), so the loop builds them in one step and does not look at
                    // their children.
                    switch (subnode.Pair?.E)
                    {
                        case Enum_CodeTreePair.If:
                        case Enum_CodeTreePair.Case:
                        case Enum_CodeTreePair.While:
                        case Enum_CodeTreePair.For:
                        case Enum_CodeTreePair.Do:
                        case Enum_CodeTreePair.VarGlobal:
                        case Enum_CodeTreePair.VarTemp:
                        case Enum_CodeTreePair.VarIn:
                        case Enum_CodeTreePair.VarOut:
                        case Enum_CodeTreePair.VarLocal:
                        case Enum_CodeTreePair.VarTrans:
                        case Enum_CodeTreePair.VarInOut:
                        case Enum_CodeTreePair.VarExternal:
                        case Enum_CodeTreePair.VarAccess:
                        case Enum_CodeTreePair.VarConfig:
                            {
                                // isvartype is set only for the control blocks, not for the
                                // variable groups; only for those control blocks is an EndLine
                                // after the block required and folded into its span.
                                bool isvartype = false;
                                IStObject stobj;
                                switch (subnode.Pair.E)
                                {
                                    case Enum_CodeTreePair.If:
                                    case Enum_CodeTreePair.While:
                                    case Enum_CodeTreePair.For:
                                    case Enum_CodeTreePair.Do:
                                    case Enum_CodeTreePair.Case:
                                        isvartype = true;
                                        break;
                                }
                                // Text pending before a block cannot belong to it, so it is
                                // reported as Unexpected from where it began up to the block's
                                // start. It is not built: the pending markers are reset after the
                                // block without passing that text to _Build.
                                if (stmterrstart >= 0)
                                {
                                    StError error = new StError(Enum_StError.Unexpected);
                                    error.Index = stmterrstart;
                                    error.Length = subnode.Index - error.Index;
                                    errors.Add(error);
                                }
                                // A control block must be followed directly by an EndLine child.
                                // If the next child has another format, or the block is the last
                                // child of the range, the block's closing keyword, found at Right
                                // with the length of the pair's right text, is marked Unexpected;
                                // the block itself is still built and added.
                                if (isvartype)
                                {
                                    if (i + 1 < start + count)
                                    {
                                        var nextformat = node[i + 1].Format;
                                        if (nextformat != null && nextformat.E == Enum_CodeTreeFormat.EndLine) { }
                                        else
                                        {
                                            StError error = new StError(Enum_StError.Unexpected);
                                            error.Index = subnode.Right;
                                            error.Length = subnode.Pair.Right.Text.Length;
                                            errors.Add(error);
                                        }
                                    }
                                    else
                                    {
                                        StError error = new StError(Enum_StError.Unexpected);
                                        error.Index = subnode.Right;
                                        error.Length = subnode.Pair.Right.Text.Length;
                                        errors.Add(error);
                                    }
                                }
                                stobj = _Build(subnode);
                                // Example: a block with TextIndex 10, followed by an EndLine child
                                // at 41 with length 1, gets TextLength 41 + 1 - 10 = 32, so the
                                // statement span covers its terminator.
                                if (isvartype && i + 1 < start + count)
                                {
                                    var nextformat = node[i + 1];
                                    if (nextformat.Format?.E == Enum_CodeTreeFormat.EndLine)
                                    {
                                        stobj.TextLength = (nextformat.Index + nextformat.Length) - stobj.TextIndex;
                                    }
                                }
                                list.Add(stobj);
                                stmtstart = -1;
                                stmterrstart = -1;
                                continue;
                            }
                    }
                    switch (subnode.Format?.E)
                    {
                        // A bare EndLine with nothing pending only resets the markers. Otherwise
                        // count i - stmtstart + 1 makes this EndLine the end marker, so the
                        // statement's text runs from after child stmtstart - 1 to just before the
                        // EndLine; a null result is not added.
                        case Enum_CodeTreeFormat.EndLine:
                            {
                                if (stmterrstart >= 0)
                                {
                                    IStObject stobj = _Build(node, stmtstart, i - stmtstart + 1);
                                    if (stobj != null) { list.Add(stobj); }
                                }
                                stmtstart = -1;
                                stmterrstart = -1;
                                continue;
                            }
                        // The header is read from the children after the Pou token. Setting i to
                        // start_in - 1 lets the loop's i++ resume at child start_in, so the
                        // children the header took are not read again as statements.
                        case Enum_CodeTreeFormat.Pou:
                            {
                                int start_in = 0;
                                IStPouPreviewHeader header = _BuildPreviewHeader(node, i + 1, start + count - i - 1, Enum_Pou.None, out start_in);
                                if (header == null) { continue; }
                                list.Add((IStObject)header);
                                i = start_in - 1;
                                continue;
                            }
                        // Any other non-space child, such as an operator or a bracket, opens a
                        // statement if none is pending. When no text precedes it, text is empty
                        // and the statement's offset is the child's own Index.
                        default:
                            if (!subnode.CanSpace())
                            {
                                if (stmterrstart < 0) { stmterrstart = subnode.Index - text.Length; }
                                if (stmtstart < 0) { stmtstart = i; }
                            }
                            continue;
                    }
                }
            }
            // When the range ends before the node's last index, the text right of the range's last
            // child, up to the next child, belongs to this range too; non-blank text there opens a
            // statement if none is pending, starting at child start + count.
            if (start + count - 1 < node.Count)
            {
                ICodeTree subnode = node[start + count - 1];
                string text = node.CutRight(codelist, start + count - 1);
                if (subnode != null && !string.IsNullOrEmpty(text))
                {
                    if (stmterrstart < 0) { stmterrstart = subnode.Index + subnode.Length; }
                    if (stmtstart < 0) { stmtstart = start + count; }
                }
            }
            if (stmterrstart >= 0)
            {
                // Pending text at the end of the range is built and also reported as
                // Unexpected, because no EndLine closed it.
                IStObject stobj = _Build(node, stmtstart, start + count - stmtstart);
                if (stobj != null) { list.Add(stobj); }
                StError error = new StError(Enum_StError.Unexpected);
                error.Index = stobj.TextIndex;
                error.Length = stobj.TextLength;
                errors.Add(error);
            }
            return list;
        }

        /// <summary>
        /// The header runs from child start to the first child for which IsOneline is false, or to
        /// the range's last child if there is none; start_in is set one past that end child for the
        /// caller. For Program and Function a Colon child before the end splits it into a name and
        /// a return type, otherwise the whole header is the name. _Analyze passes Enum_Pou.None,
        /// which takes the name-only path.
        /// </summary>
        protected IStPouPreviewHeader _BuildPreviewHeader(ICodeTree node, int start, int count, Enum_Pou poutype, out int start_in)
        {
            StPouPreviewHeader stobj = new StPouPreviewHeader();
            stobj.PouAttribute = poutype;
            node.UpdateDelta();
            int end = -1;
            for (int i = start; i < start + count; i++)
            {
                ICodeTree subnode = node[i];
                if (subnode != null && !subnode.IsOneline()) { end = i; break; }
            }
            if (end < 0) { end = start + count - 1; }
            start_in = end + 1;
            // Example with start 1, a Colon child at 3 and an EndLine at 5 before end 6: the name
            // is the text after child 0 up to the Colon, and end2 becomes 5, so the return type is
            // _BuildDataType(node, 4, 2), the text between the Colon and the EndLine. Without an
            // EndLine, end2 falls back to end.
            if (poutype == Enum_Pou.Program || poutype == Enum_Pou.Function)
            {
                int endsymbol = -1;
                for (int i = start; i < end; i++)
                {
                    ICodeTree subnode = node[i];
                    if (subnode != null && subnode.Format?.E == Enum_CodeTreeFormat.Colon) { endsymbol = i; break; }
                }
                if (endsymbol >= 0)
                {
                    int end2 = end;
                    for (; end2 >= start; end2--)
                    {
                        ICodeTree subnode = node[end2];
                        if (subnode != null && subnode.Format?.E == Enum_CodeTreeFormat.EndLine) { break; }
                    }
                    if (end2 < start) { end2 = end; }
                    stobj.Name = _Build(node, start, endsymbol - start + 1) as IStName;
                    stobj.ReturnType = _BuildDataType(node, endsymbol + 1, end2 - endsymbol);
                }
                else
                {
                    stobj.Name = _Build(node, start, end - start + 1) as IStName;
                }
            }
            else
            {
                stobj.Name = _Build(node, start, end - start + 1) as IStName;
            }
            return stobj;
        }

        /// <summary>
        /// Finds the ArgVarDivider children at this level, then turns each piece into a named
        /// argument through _BuildCallInOut or, when the piece has no assignment or out-assignment
        /// token, into a plain expression. The two builders count differently: _BuildCallInOut gets
        /// count endline - startindex and uses child start + count as its closing bound, while
        /// _Build gets one more and uses child start + count - 1, so both stop at the same divider.
        /// </summary>
        protected IList<IStObject> _AnalyzeCall(ICodeTree node, int start, int count)
        {
            node.UpdateDelta();
            List<IStObject> list = new List<IStObject>();
            List<int> endlines = new List<int>();
            for (int i = start; i < start + count; i++)
            {
                ICodeTree subnode = node[i];
                if (subnode != null)
                {
                    if (subnode.Format?.E == Enum_CodeTreeFormat.ArgVarDivider) { endlines.Add(i); }
                }
            }
            // Each divider closes one argument and is skipped by the next, which starts at endline
            // + 1.
            int startindex = start;
            foreach (int endline in endlines)
            {
                IStObject stobj = _BuildCallInOut(node, startindex, endline - startindex);
                if (stobj == null) { stobj = _Build(node, startindex, endline - startindex + 1); }
                if (stobj != null) { list.Add(stobj); }
                startindex = endline + 1;
            }
            // The last piece runs up to child start + count. When the range is a whole bracket
            // node this is one past the last child, so the piece ends at the bracket's closing
            // edge. After no dividers at all this test still holds, so even an empty bracket
            // produces one item, built from blank text.
            if (startindex <= start + count)
            {
                IStObject stobj = _BuildCallInOut(node, startindex, start + count - startindex);
                if (stobj == null) { stobj = _Build(node, startindex, (start + count) - startindex + 1); }
                if (stobj != null) { list.Add(stobj); }
            }
            return list;
        }

        /// <summary>
        /// Splits the labels of one case, the children from after the previous statement end up to
        /// and including the Colon, at ArgVarDivider tokens. The loop stops before the range's last
        /// child, the Colon, which then serves as the end marker of the final label.
        /// </summary>
        protected IList<IStObject> _AnalyzeCase(ICodeTree node, int start, int count)
        {
            node.UpdateDelta();
            List<IStObject> list = new List<IStObject>();
            List<int> endlines = new List<int>();
            for (int i = start; i < start + count - 1; i++)
            {
                if (node[i].Format?.E == Enum_CodeTreeFormat.ArgVarDivider) { endlines.Add(i); }
            }
            // Example: a label list 2, 3 after an EndLine at 4, with a divider at 5 and the Colon
            // at 6, is called with start 5 and count 2; the first label is _Build(node, 5, 1), the
            // text between children 4 and 5, and the second is _Build(node, 6, 1), the text
            // between children 5 and 6.
            int startindex = start;
            foreach (int endline in endlines)
            {
                IStObject stobj = _Build(node, startindex, endline - startindex + 1);
                if (stobj != null) { list.Add(stobj); }
                startindex = endline + 1;
            }
            if (startindex < start + count + 1)
            {
                IStObject stobj = _Build(node, startindex, start + count - startindex);
                if (stobj != null) { list.Add(stobj); }
            }
            return list;
        }

        #endregion

        #region Build

        /// <summary>
        /// Builds one block or variable-group node from its own children. Ranges that start at
        /// child 0 or end at child Count reach the text before the first child or after the last
        /// one, bounded by the pair's keywords. A node with no Pair or with any other pair type
        /// gives null.
        /// </summary>
        protected IStObject _Build(ICodeTree node)
        {
            node.UpdateDelta();
            switch (node.Pair?.E)
            {
                case Enum_CodeTreePair.If:
                    {
                        // Example: children Then(0) EndLine(1) ElseIf(2) Then(3) EndLine(4)
                        // Else(5) EndLine(6) give a first condition from the text before child 0
                        // with the statement ending at child 1 as body, a second condition from
                        // the text between children 2 and 3 with the statement at 4, and an else
                        // branch holding the statement at 6.
                        StIf stobj = new StIf();
                        StIfCase stcur = null;
                        // case_en is the index of the Then that opened the current branch,
                        // case_across_en that of the last ElseIf and case_across_s that of the
                        // Else; -1 means not seen. stcur is the branch whose statements are still
                        // open.
                        int case_en = -1, case_across_en = -1, case_across_s = -1;
                        for (int i = 0; i < node.Count; i++)
                        {
                            ICodeTree subnode = node[i];
                            switch (subnode.Format?.E)
                            {
                                // A Then right after another open Then, or after the Else, is
                                // reported as MoreThen. Otherwise its condition is the text from
                                // just after the last ElseIf, or from the node start, up to this
                                // Then, and the branch's TextIndex is the ElseIf child's Index or
                                // the node's own Index.
                                case Enum_CodeTreeFormat.IfThen:
                                    if (case_en >= 0 || case_across_s >= 0)
                                    { _ReportError(subnode, Enum_StError.MoreThen); }
                                    else
                                    {
                                        int start0 = case_across_en + 1;
                                        int end0 = i;
                                        if (case_across_en < 0) { start0 = 0; }
                                        stcur = new StIfCase();
                                        stcur.TextIndex = start0 > 0 ? node[start0 - 1].Index : node.Index;
                                        stcur.Condition = _Build(node, start0, end0 - start0 + 1) as StObject;
                                        stobj.Cases.Add(stcur);
                                    }
                                    // The positions move on even after an error was reported, so
                                    // the next ElseIf or Else takes its body from after this Then.
                                    case_en = i; case_across_en = -1;
                                    continue;
                                // An ElseIf with no open Then is MissThen. Otherwise the open
                                // branch takes the statements from after its Then to the child
                                // before the ElseIf, plus the text right of that child, and its
                                // span ends where the ElseIf begins; stcur is cleared until the
                                // next Then opens a branch.
                                case Enum_CodeTreeFormat.ElseIf:
                                    if (case_en < 0)
                                    { _ReportError(subnode, Enum_StError.MissThen); }
                                    else if (case_across_en >= 0)
                                    { _ReportError(subnode, Enum_StError.MoreElsif); }
                                    else if (stcur != null)
                                    {
                                        int start0 = case_en + 1;
                                        int end0 = i - 1;
                                        foreach (StObject item in _Analyze(node, start0, end0 - start0 + 1))
                                        { stcur.Statements.Add(item); }
                                        stcur.TextLength = subnode.Index - stcur.TextIndex;
                                        stcur = null;
                                    }
                                    case_across_en = i; case_en = -1;
                                    continue;
                                // A second Else is reported as MoreElse, but the code below still
                                // adds a new branch. The open branch is closed as at ElseIf, and a
                                // branch with a null Condition starting at the Else is added, so
                                // that branch stands for the else part.
                                case Enum_CodeTreeFormat.Else:
                                    if (case_across_s >= 0)
                                    { _ReportError(subnode, Enum_StError.MoreElse); }
                                    else if (stcur != null)
                                    {
                                        int start0 = case_en + 1;
                                        int end0 = i - 1;
                                        foreach (StObject item in _Analyze(node, start0, end0 - start0 + 1))
                                        { stcur.Statements.Add(item); }
                                        stcur.TextLength = subnode.Index - stcur.TextIndex;
                                    }
                                    stcur = new StIfCase();
                                    stcur.TextIndex = subnode.Index;
                                    stcur.Condition = null;
                                    stobj.Cases.Add(stcur);
                                    case_across_s = i; case_en = -1;
                                    continue;
                            }
                        }
                        // With neither a Then nor an Else the whole block is MissThen. Otherwise
                        // the last open branch takes the statements after its Else, or after its
                        // Then when there is no Else, up to the end of the node, and its span ends
                        // at the node's end.
                        if (case_en < 0 && case_across_s < 0) { _ReportError(node, Enum_StError.MissThen); }
                        else if (stcur != null)
                        {
                            int startb2 = case_across_s + 1;
                            if (case_across_s < 0) { startb2 = case_en + 1; }
                            int end = node.Count - 1;
                            foreach (StObject item in _Analyze(node, startb2, end - startb2 + 1))
                            { stcur.Statements.Add(item); }
                            stcur.TextLength = node.Index + node.Length - stcur.TextIndex;
                        }
                        stobj.TextIndex = node.Index;
                        stobj.TextLength = node.Length;
                        return stobj;
                    }
                // The text before the first Do child is the condition, with the Do as end marker;
                // each later Do is MoreDo. Without any Do the body stays empty and MissDo marks
                // the whole node.
                case Enum_CodeTreePair.While:
                    {
                        StWhile stobj = new StWhile();
                        int case_condition = -1;
                        for (int i = 0; i < node.Count; i++)
                        {
                            ICodeTree subnode = node[i];
                            if (subnode.Format?.E == Enum_CodeTreeFormat.Do)
                            {
                                if (case_condition >= 0)
                                { _ReportError(subnode, Enum_StError.MoreDo); }
                                else
                                {
                                    case_condition = i;
                                    stobj.Condition = _Build(node, 0, i + 1) as StObject;
                                }
                            }
                        }
                        if (case_condition >= 0)
                        {
                            // The body range ends at child Count, one past the last child, so the
                            // text after the last child is read as that index's left text and
                            // belongs to the body.
                            foreach (StObject item in _Analyze(node, case_condition + 1, node.Count - case_condition))
                            { stobj.Statements.Add(item); }
                        }
                        else { _ReportError(node, Enum_StError.MissDo); }
                        stobj.TextIndex = node.Index;
                        stobj.TextLength = node.Length;
                        return stobj;
                    }
                case Enum_CodeTreePair.For:
                    {
                        StFor stobj = new StFor();
                        // case_assign, case_to and case_by hold the indexes of the OperAssign, To
                        // or DownTo, and By children, and endstatement that of the Do; -1 means
                        // not seen. Each header part is the text between two of these tokens.
                        int case_assign = -1, case_to = -1, case_by = -1, endstatement = -1;
                        for (int i = 0; i < node.Count; i++)
                        {
                            ICodeTree subnode = node[i];
                            switch (subnode.Format?.E)
                            {
                                case Enum_CodeTreeFormat.OperAssign:
                                    // Assignments after the Do belong to the body statements and
                                    // are ignored by the header scan.
                                    if (endstatement >= 0) { continue; }
                                    if (case_assign >= 0) { _ReportError(subnode, Enum_StError.MoreAssign); }
                                    else
                                    {
                                        case_assign = i;
                                        stobj.Iterator = _Build(node, 0, i + 1) as StObject;
                                    }
                                    continue;
                                case Enum_CodeTreeFormat.To:
                                case Enum_CodeTreeFormat.DownTo:
                                    if (case_assign < 0) { _ReportError(subnode, Enum_StError.MissAssign); }
                                    else if (case_to >= 0) { _ReportError(subnode, Enum_StError.MoreTo); }
                                    else
                                    {
                                        case_to = i;
                                        stobj.Start = _Build(node, case_assign + 1, i - case_assign) as StObject;
                                        if (subnode.Format.E == Enum_CodeTreeFormat.DownTo)
                                        {
                                            stobj.IsDownTo = true;
                                        }
                                    }
                                    continue;
                                case Enum_CodeTreeFormat.By:
                                    if (case_to < 0) { _ReportError(subnode, Enum_StError.MissTo); }
                                    else if (case_by >= 0) { _ReportError(subnode, Enum_StError.MoreBy); }
                                    else
                                    {
                                        int t1 = case_to + 1;
                                        int t2 = i;
                                        case_by = i;
                                        stobj.End = _Build(node, t1, t2 - t1 + 1) as StObject;
                                    }
                                    continue;
                                // Without a By the text between To and Do is End; with a By, End
                                // was set at the By and this text is Step. Example: OperAssign(0)
                                // To(1) By(2) Do(3) give Iterator before 0, Start between 0 and 1,
                                // End between 1 and 2 and Step between 2 and 3.
                                case Enum_CodeTreeFormat.Do:
                                    if (case_to < 0) { _ReportError(subnode, Enum_StError.MissTo); }
                                    else if (endstatement >= 0) { _ReportError(subnode, Enum_StError.MoreDo); }
                                    else
                                    {
                                        int t1 = case_by + 1;
                                        if (case_by < 0) { t1 = case_to + 1; }
                                        int t2 = i;
                                        endstatement = i;
                                        if (case_by < 0) { stobj.End = _Build(node, t1, t2 - t1 + 1) as StObject; }
                                        else { stobj.Step = _Build(node, t1, t2 - t1 + 1) as StObject; }
                                    }
                                    continue;
                            }
                        }
                        // As in the while case, the body runs from after the Do to child Count, so
                        // text after the last child is included; without a Do the body stays empty
                        // and MissDo marks the node.
                        if (endstatement >= 0)
                        {
                            foreach (StObject item in _Analyze(node, endstatement + 1, node.Count - endstatement))
                            { stobj.Statements.Add(item); }
                        }
                        else { _ReportError(node, Enum_StError.MissDo); }
                        stobj.TextIndex = node.Index;
                        stobj.TextLength = node.Length;
                        return stobj;
                    }
                // A repeat block: the statements before the first Until form the body and the text
                // after it the condition. A second Until is MoreUntil, and without any Until
                // neither is built and MissUntil marks the node.
                case Enum_CodeTreePair.Do:
                    {
                        StRepeat stobj = new StRepeat();
                        int condition_start = -1;
                        for (int i = 0; i < node.Count; i++)
                        {
                            ICodeTree subnode = node[i];
                            if (subnode.Format?.E == Enum_CodeTreeFormat.Until)
                            {
                                if (condition_start >= 0) { _ReportError(subnode, Enum_StError.MoreUntil); }
                                else
                                {
                                    // _Analyze(node, 0, i) reads children 0 to i - 1 and then the
                                    // text between child i - 1 and the Until, so the last
                                    // statement before the Until is part of the body.
                                    foreach (StObject item in _Analyze(node, 0, i))
                                    { stobj.Statements.Add(item); }
                                    condition_start = i;
                                }
                            }
                        }
                        // Count Count - condition_start ends at child Count, one past the last
                        // child, so the condition runs from the Until to the node's closing edge.
                        if (condition_start >= 0)
                        {
                            stobj.Condition = _Build(node, condition_start + 1, node.Count - condition_start) as StObject;
                        }
                        else { _ReportError(node, Enum_StError.MissUntil); }
                        stobj.TextIndex = node.Index;
                        stobj.TextLength = node.Length;
                        return stobj;
                    }
                case Enum_CodeTreePair.Case:
                    {
                        StCase stobj = new StCase();
                        StCaseOf stofcur = null;
                        // case_of_ennode is the Of child, case_iter_start the latest statement end
                        // since the last label, case_of_last_end the Colon of the current label
                        // and case_else_ennode the Else; -1 means not seen. stofcur is the case
                        // whose statements are still open.
                        int case_of_ennode = -1, case_iter_start = -1, case_of_last_end = -1, case_else_ennode = -1;
                        for (int i = 0; i < node.Count; i++)
                        {
                            ICodeTree subnode = node[i];
                            switch (subnode?.Format?.E)
                            {
                                case Enum_CodeTreeFormat.OF:
                                    if (case_of_ennode >= 0) { _ReportError(subnode, Enum_StError.RedundantCase); }
                                    else
                                    {
                                        case_of_ennode = i;
                                        // The selector is the text before OF. Count i + 1 makes OF
                                        // the end marker.
                                        stobj.EnterValue = _Build(node, 0, i + 1) as StObject;
                                    }
                                    continue;
                                // Each EndLine after the Of marks where the current case's
                                // statements may end; the next label begins right after the latest
                                // one. An EndLine before any Of is MissOf.
                                case Enum_CodeTreeFormat.EndLine:
                                    if (case_of_ennode < 0) { _ReportError(subnode, Enum_StError.MissOf); }
                                    else { case_iter_start = i; }
                                    continue;
                                // A Colon is an error before the Of, after the Else, or when a
                                // case is open but no statement end came since its label, since
                                // case_iter_start is reset to -1 at each label. Otherwise it
                                // closes the open case and starts a new one.
                                case Enum_CodeTreeFormat.Colon:
                                    if (case_of_ennode < 0) { _ReportError(subnode, Enum_StError.MissOf); }
                                    else if (case_else_ennode >= 0) { _ReportError(subnode, Enum_StError.MoreElse); }
                                    else if (stofcur != null && case_iter_start < 0)
                                    { _ReportError(subnode, Enum_StError.Unexpected); }
                                    else
                                    {
                                        if (stofcur != null)
                                        {
                                            foreach (StObject item in _Analyze(node, case_of_last_end + 1, case_iter_start - case_of_last_end))
                                            { stofcur.Statements.Add(item); }
                                            // The closed case's span ends where the child after
                                            // its last statement end begins, which is the first
                                            // child of the new label.
                                            stofcur.TextLength = node[case_iter_start + 1].Index - stofcur.TextIndex;
                                        }
                                        // The labels run from just after the latest statement end,
                                        // or from just after the Of for the first case, up to this
                                        // Colon.
                                        int t1 = case_iter_start + 1;
                                        if (case_iter_start < 0) { t1 = case_of_ennode + 1; }
                                        int t2 = i;
                                        var conditions = _AnalyzeCase(node, t1, t2 - t1 + 1);
                                        stofcur = new StCaseOf();
                                        stobj.Cases.Add(stofcur);
                                        stofcur.TextIndex = node[t1].Index;
                                        foreach (StObject subitem in conditions) { stofcur.Conditions.Add(subitem); }
                                        case_of_last_end = i; case_iter_start = -1;
                                    }
                                    continue;
                                // An Else closes the open case the way a label does and adds a
                                // case with no Conditions, which stands for the else branch; it
                                // has the same error checks as a Colon.
                                case Enum_CodeTreeFormat.Else:
                                    if (case_of_ennode < 0)
                                    { _ReportError(subnode, Enum_StError.MissOf); }
                                    else if (case_else_ennode >= 0)
                                    { _ReportError(subnode, Enum_StError.MoreElse); }
                                    else if (stofcur != null && case_iter_start < 0)
                                    { _ReportError(subnode, Enum_StError.Unexpected); }
                                    else
                                    {
                                        if (stofcur != null)
                                        {
                                            foreach (StObject item in _Analyze(node, case_of_last_end + 1, case_iter_start - case_of_last_end))
                                            { stofcur.Statements.Add(item); }
                                            stofcur.TextLength = subnode.Index - stofcur.TextIndex;
                                        }
                                        case_else_ennode = i;
                                        stofcur = new StCaseOf();
                                        stofcur.TextIndex = subnode.Index;
                                        stobj.Cases.Add(stofcur);
                                        case_else_ennode = i; case_iter_start = -1;
                                    }
                                    continue;
                            }
                            // Nested block children count as statement ends, so a case whose body
                            // ends with a nested block is accepted before the next label without
                            // an EndLine; before the Of they are MissOf.
                            switch (subnode?.Pair?.E)
                            {
                                case Enum_CodeTreePair.If:
                                case Enum_CodeTreePair.While:
                                case Enum_CodeTreePair.For:
                                case Enum_CodeTreePair.Do:
                                case Enum_CodeTreePair.Case:
                                    if (case_of_ennode < 0)
                                    { _ReportError(subnode, Enum_StError.MissOf); }
                                    else { case_iter_start = i; }
                                    continue;
                            }
                        }
                        // The last case, either the else case or the last labelled one, takes the
                        // statements from after the Else or its label's Colon up to the end of the
                        // node, and its span ends at the node's end.
                        if (stofcur != null)
                        {
                            int end_iter_start = case_else_ennode + 1;
                            if (case_else_ennode < 0) { end_iter_start = case_of_last_end + 1; }
                            foreach (StObject item in _Analyze(node, end_iter_start, node.Count - end_iter_start))
                            { stofcur.Statements.Add(item); }
                            stofcur.TextLength = node.Index + node.Length - stofcur.TextIndex;
                        }
                        stobj.TextIndex = node.Index;
                        stobj.TextLength = node.Length;
                        return stobj;
                    }
                // All ten variable-section pair types share one builder; only MainAttribute
                // depends on which one it is.
                case Enum_CodeTreePair.VarGlobal:
                case Enum_CodeTreePair.VarAccess:
                case Enum_CodeTreePair.VarConfig:
                case Enum_CodeTreePair.VarExternal:
                case Enum_CodeTreePair.VarIn:
                case Enum_CodeTreePair.VarInOut:
                case Enum_CodeTreePair.VarLocal:
                case Enum_CodeTreePair.VarOut:
                case Enum_CodeTreePair.VarTemp:
                case Enum_CodeTreePair.VarTrans:
                    {
                        StVariableGroup stobj = new StVariableGroup();
                        switch (node.Pair.E)
                        {
                            case Enum_CodeTreePair.VarGlobal: stobj.MainAttribute = Enum_CsVar.Global; break;
                            case Enum_CodeTreePair.VarAccess: stobj.MainAttribute = Enum_CsVar.A; break;
                            case Enum_CodeTreePair.VarConfig: stobj.MainAttribute = Enum_CsVar.Config; break;
                            case Enum_CodeTreePair.VarExternal: stobj.MainAttribute = Enum_CsVar.External; break;
                            case Enum_CodeTreePair.VarIn: stobj.MainAttribute = Enum_CsVar.I; break;
                            case Enum_CodeTreePair.VarInOut: stobj.MainAttribute = Enum_CsVar.IO; break;
                            case Enum_CodeTreePair.VarLocal: stobj.MainAttribute = Enum_CsVar.Local; break;
                            case Enum_CodeTreePair.VarOut: stobj.MainAttribute = Enum_CsVar.O; break;
                            case Enum_CodeTreePair.VarTemp: stobj.MainAttribute = Enum_CsVar.Temp; break;
                            case Enum_CodeTreePair.VarTrans: stobj.MainAttribute = Enum_CsVar.TR; break;
                        }
                        // case_iter_start is the child after which the next declaration begins.
                        // Retain, Persistent and Constant set their flag and move it past
                        // themselves, and each EndLine closes one declaration from there up to and
                        // including the EndLine, then moves it again. Text after the last EndLine
                        // is not built.
                        int case_iter_start = -1;
                        for (int i = 0; i < node.Count; i++)
                        {
                            var nodeformat = node[i]?.Format?.E;
                            switch (nodeformat)
                            {
                                case Enum_CodeTreeFormat.Retain:
                                    stobj.IsRetain = true;
                                    case_iter_start = i;
                                    continue;
                                case Enum_CodeTreeFormat.Persistent:
                                    stobj.IsPersistent = true;
                                    case_iter_start = i;
                                    continue;
                                case Enum_CodeTreeFormat.Constant:
                                    stobj.IsConstant = true;
                                    case_iter_start = i;
                                    continue;
                                case Enum_CodeTreeFormat.EndLine:
                                    // Example: children Constant(0) EndLine(1) EndLine(2) set
                                    // IsConstant and build two declarations,
                                    // _BuildVariableDeclear(node, 1, 1), the text between children
                                    // 0 and 1, and _BuildVariableDeclear(node, 2, 1), the text
                                    // between children 1 and 2.
                                    var vardeclear = _BuildVariableDeclear(node, case_iter_start + 1, i - case_iter_start);
                                    stobj.Variables.Add(vardeclear);
                                    case_iter_start = i;
                                    continue;
                            }
                        }
                        stobj.TextIndex = node.Index;
                        stobj.TextLength = node.Length;
                        return stobj;
                    }
            }
            return null;
        }
        /// <summary>
        /// Starts the priority descent at -1, the only level at which the range check below runs
        /// before the operator levels.
        /// </summary>
        protected IStObject _Build(ICodeTree node, int start, int count)
        {
            return _BuildAbovePriority(node, start, count, -1);
        }
        /// <summary>
        /// Builds the text between child start - 1 and child start + count - 1 as one expression.
        /// Operator levels are tried from priority upward, and levels earlier in
        /// StOper.EnumsWithPriority are split first, so they bind more loosely. Operands are built
        /// again from the level that split them, so they split only on that level or a later one.
        /// When no level splits, the range becomes an unwrapped bracket, a control word, a constant
        /// or a name.
        /// </summary>
        protected IStObject _BuildAbovePriority(ICodeTree node, int start, int count, int priority)
        {
            node.UpdateDelta();
            string text = null;
            int text_index = 0, text_end = 0;
            ICodeTree start0 = node[start - 1], end0 = node[start + count - 1];
            int i_start = start - 1, i_end = start + count - 1;
            // Children for which CanSpace is true and that have only blanks beside them are
            // dropped from both ends, so the slice below starts after the last such leading child
            // and ends before the first such trailing one.
            while (i_start < i_end - 1)
            {
                var tnode = node[i_start + 1];
                if (tnode == null || !tnode.CanSpace()) { break; }
                string ttext = node.CutLeft(codelist, i_start + 1);
                if (!string.IsNullOrEmpty(ttext)) { ttext = ttext.Trim(); }
                if (!string.IsNullOrEmpty(ttext)) { break; }
                i_start++; start0 = tnode;
            }
            while (i_start < i_end - 1)
            {
                var tnode = node[i_end - 1];
                if (tnode == null || !tnode.CanSpace()) { break; }
                string ttext = node.CutRight(codelist, i_end - 1);
                if (!string.IsNullOrEmpty(ttext)) { ttext = ttext.Trim(); }
                if (!string.IsNullOrEmpty(ttext)) { break; }
                i_end--; end0 = tnode;
            }
            // The slice runs from the end of the left neighbour to the character before the right
            // neighbour, both included. Example: a left neighbour at 10 with length 2 and a right
            // one at 20 give characters 12 to 19. Without a neighbour, the pair's left or right
            // text is left out of the slice.
            int start_length = start0 != null ? start0.Index + start0.Length : (node.Left + (node.Pair?.Left?.Text?.Length ?? 0));
            int end_length = end0 != null ? end0.Index : ((node.Right - (node.Pair?.Right?.Text?.Length ?? 0)) + 1);
            end_length--;
            StringBuilder stb = new StringBuilder();
            for (int i_length = start_length; i_length <= end_length; i_length++)
            {
                if (i_length >= codelist.Count()) { break; }
                stb.Append(codelist[i_length]);
            }
            text = stb.ToString();
            text_index = start_length;
            text_end = end_length;
            // Only at priority -1: two Dot children touching each other form a range such as a..b,
            // built as an Across group of the text before the first Dot and the text after the
            // second, each from level 0. Only the first such pair from the left is used.
            if (priority <= -1)
            {
                for (int i = start + 1; i < start + count - 1; i++)
                {
                    ICodeTree subnode = node[i];
                    if (subnode != null)
                    {
                        ICodeTree subnodebef = node[i - 1];
                        if (subnodebef != null)
                        {
                            if (subnode.Format?.E == Enum_CodeTreeFormat.Dot)
                            {
                                if (subnodebef.Format?.E == Enum_CodeTreeFormat.Dot
                                && subnode.Index == subnodebef.Index + subnodebef.Length)
                                {
                                    var expr0 = _BuildAbovePriority(node, start, i - start, 0);
                                    var expr1 = _BuildAbovePriority(node, i + 1, start + count - i - 1, 0);
                                    var group1 = new StExprGroup();
                                    var oper1 = new StOper(Enum_StOper.Across);
                                    group1.Oper = oper1;
                                    group1.Items.Add(expr0 as StExpr);
                                    group1.Items.Add(expr1 as StExpr);
                                    group1.TextIndex = expr0.TextIndex;
                                    group1.TextLength = expr1.TextIndex + expr1.TextLength - group1.TextIndex;
                                    return group1;
                                }
                            }
                        }
                    }
                }
            }
            // p_iter starts at the caller's level; the -1 step is skipped, so a top call tries
            // level 0 first.
            for (int p_iter = priority; p_iter < StOper.EnumsWithPriority.Count(); p_iter++)
            {
                if (p_iter >= 0)
                {
                    Enum_StOper[] enumsew = StOper.EnumsWithPriority[p_iter];
                    Enum_StOper enum_min = Enum_StOper.None;
                    List<int> split_min = new List<int>();
                    List<int> split_temp = new List<int>();
                    int split_other = -1;
                    // For each operator of this level, split_temp collects the child indexes where
                    // that operator could split the range. Only children before the range's last
                    // child, the end marker, are candidates.
                    foreach (Enum_StOper enum1 in enumsew)
                    {
                        // 获得单个Token
                        Enum_CodeTreeFormat? format1 = null; 
                        Enum_CodeTreeFormat? format2 = null; 
                        Enum_CodeTreeFormat? format3 = null; 
                        split_temp.Clear();
                        switch (enum1)
                        {
                            // 获取包含指定Token的串
                            case Enum_StOper.Add: format1 = Enum_CodeTreeFormat.OperAdd; break;
                            case Enum_StOper.Sub: format1 = Enum_CodeTreeFormat.OperSub; break;
                            case Enum_StOper.Mul: format1 = Enum_CodeTreeFormat.OperMul; break;
                            case Enum_StOper.Div: format1 = Enum_CodeTreeFormat.OperDiv; break;
                            case Enum_StOper.Mod: format1 = Enum_CodeTreeFormat.OperMod; break;
                            case Enum_StOper.Pow: format1 = Enum_CodeTreeFormat.OperPower; break;
                            case Enum_StOper.And: format1 = Enum_CodeTreeFormat.OperAnd; break;
                            case Enum_StOper.Or: format1 = Enum_CodeTreeFormat.OperOr; break;
                            case Enum_StOper.Xor: format1 = Enum_CodeTreeFormat.OperXor; break;
                            case Enum_StOper.Equ: format1 = Enum_CodeTreeFormat.OperEq; break;
                            case Enum_StOper.GrE: format1 = Enum_CodeTreeFormat.OperNotLe; break;
                            case Enum_StOper.LsE: format1 = Enum_CodeTreeFormat.OperNotGr; break;
                            case Enum_StOper.Lss: format1 = Enum_CodeTreeFormat.OperLs; break;
                            case Enum_StOper.Gre: format1 = Enum_CodeTreeFormat.OperGr; break;
                            case Enum_StOper.NtEqu: format1 = Enum_CodeTreeFormat.OperNotEq; break;
                            case Enum_StOper.SetTo: format1 = Enum_CodeTreeFormat.OperSetto; break;
                            case Enum_StOper.Ref: format1 = Enum_CodeTreeFormat.Dot; break;
                            case Enum_StOper.Assign: format1 = Enum_CodeTreeFormat.OperAssign; break;
                        }
                        if (enum1 == Enum_StOper.Neg) { format2 = Enum_CodeTreeFormat.OperSub; }
                        if (enum1 == Enum_StOper.Not) { format2 = Enum_CodeTreeFormat.OperNot; }
                        if (enum1 == Enum_StOper.Deref) { format3 = Enum_CodeTreeFormat.DerefOrAttr; }
                        // Index access: walks left from the last child before the end marker and
                        // collects PrioLevel1 bracket children with only blank text to their
                        // right. It stops at the first child that has text to its right, so only
                        // the run of brackets at the end of the range counts, gathered from right
                        // to left.
                        if (enum1 == Enum_StOper.Append) // Access
                        {
                            for (int i_length = start + count - 2; i_length >= start; i_length--)
                            {
                                ICodeTree l_tn_s = node[i_length];
                                if (l_tn_s != null)
                                {
                                    string l_tn_text = node.CutRight(codelist, i_length);
                                    if (!string.IsNullOrEmpty(l_tn_text)) { l_tn_text = l_tn_text.Trim(); }
                                    if (!string.IsNullOrEmpty(l_tn_text)) { break; }
                                    if (!l_tn_s.CanSpace() && l_tn_s.Pair?.E == Enum_CodeTreePair.PrioLevel1) { split_temp.Add(i_length); }
                                }
                            }
                        }
                        else if (enum1 == Enum_StOper.Call) // Call
                        {
                            // Call: the same walk as for index access, for PrioLevel0 bracket
                            // children, so only brackets at the end of the range are candidates,
                            // gathered from right to left.
                            for (int i_length = start + count - 2; i_length >= start; i_length--)
                            {
                                ICodeTree l_tn_s = node[i_length];
                                if (l_tn_s != null)
                                {
                                    string l_tn_text = node.CutRight(codelist, i_length);
                                    if (!string.IsNullOrEmpty(l_tn_text)) { l_tn_text = l_tn_text.Trim(); }
                                    if (!string.IsNullOrEmpty(l_tn_text)) { break; }
                                    if (!l_tn_s.CanSpace() && l_tn_s.Pair?.E == Enum_CodeTreePair.PrioLevel0) { split_temp.Add(i_length); }
                                }
                            }
                        }
                        else if (format1 != null)
                        {
                            // 找指定Token
                            for (int i_length = start; i_length < start + count - 1; i_length++)
                            {
                                ICodeTree l_tn = node[i_length];
                                if (l_tn != null && l_tn.Format?.E == format1) { split_temp.Add(i_length); }
                            }
                        }
                        else if (format2 != null) // Neg / Not
                        {
                            // Prefix operators: only the first non-space child with no text before
                            // it is examined, and it is a candidate only if it has the prefix
                            // format; the scan stops there either way.
                            for (int i_length = start; i_length < start + count - 1; i_length++)
                            {
                                ICodeTree l_tn_c = node[i_length];
                                if (l_tn_c != null && string.IsNullOrEmpty(node.CutLeft(codelist, i_length)) && !l_tn_c.CanSpace())
                                {
                                    if (l_tn_c.Format?.E == format2) { split_temp.Add(i_length); }
                                    break;
                                }
                            }
                        }
                        else if (format3 != null) // Deref
                        {
                            // Postfix dereference: only the last non-space child with no text
                            // after it is examined, and it is a candidate only if it is a
                            // DerefOrAttr token.
                            for (int i_length = start + count - 2; i_length >= start; i_length--)
                            {
                                ICodeTree l_tn_s = node[i_length];
                                if (l_tn_s != null && string.IsNullOrEmpty(node.CutRight(codelist, i_length)) && !l_tn_s.CanSpace())
                                {
                                    if (l_tn_s.Format?.E == format3) { split_temp.Add(i_length); }
                                    break;
                                }
                            }
                        }
                        // A minus that follows another operator, with only blanks between, is a sign and
                        // not a split of this level, e.g. the second one in "a + -b".
                        if (enum1 == Enum_StOper.Sub)
                        {
                            split_temp.RemoveAll(_i =>
                            {
                                int k = _i;
                                while (k > start && string.IsNullOrWhiteSpace(node.CutLeft(codelist, k)) && node[k - 1]?.CanSpace() == true) { k--; }
                                return k > start && string.IsNullOrWhiteSpace(node.CutLeft(codelist, k)) && node[k - 1]?.Pair == null;
                            });
                        }
                        if (split_temp.Count() > 0)
                        {
                            // The Reverse below puts indexing positions back into left-to-right
                            // order. Of several operators on one level the rightmost is split
                            // first, and only right of the others, so "a * b / c" is (a * b) / c.
                            if (split_min.Count() == 0 || split_temp.Max() > split_min.Max())
                            {
                                split_other = Math.Max(split_other, split_min.DefaultIfEmpty(-1).Max());
                                split_min.Clear();
                                split_min.AddRange(split_temp);
                                enum_min = enum1;
                            }
                            else { split_other = Math.Max(split_other, split_temp.Max()); }
                        }
                    }
                    // Positions left of split_other belong to the other operators of this level;
                    // they stay inside the left operand, which is split again when it is built
                    // from the same level. Example: for a + b + c both Add positions stay, and the
                    // group gets three items a, b and c.
                    split_min.RemoveAll(_i => _i < split_other);
                    if (split_min.Count() > 0)
                    {
                        int tsindex = start;
                        StExprGroup group1 = new StExprGroup();
                        StOper oper1 = new StOper(enum_min);
                        bool isnot = false;
                        group1.Oper = oper1;
                        // The head before the first bracket must be non-empty, or this level is
                        // dropped. Each bracket's content is then split at ArgVarDivider tokens
                        // and every non-empty index becomes an item, so a[1, 2][3] gives an Append
                        // group of a, 1, 2 and 3.
                        if (enum_min == Enum_StOper.Append)
                        {
                            split_min.Reverse();
                            int firstdot = split_min.FirstOrDefault();
                            if (tsindex <= firstdot)
                            {
                                StExpr head = _BuildAbovePriority(node, tsindex, firstdot - tsindex + 1, p_iter) as StExpr;
                                if (head != null && !head.IsEmpty()) { group1.Items.Add(head); }
                                else
                                {
                                    if (split_min.Count() != 1) { continue; }
                                    continue;
                                }
                            }
                            foreach (int i in split_min)
                            {
                                ICodeTree analysis = node[i];
                                List<int> across_0 = new List<int>();
                                for (int i_length = 0; i_length < analysis.Count; i_length++)
                                {
                                    ICodeTree l_tn = analysis[i_length]; // 参数分割
                                    if (l_tn != null && l_tn.Format?.E == Enum_CodeTreeFormat.ArgVarDivider) { across_0.Add(i_length); }
                                }
                                if (across_0.Count == 0)
                                {
                                    // Count + 1 reaches past the bracket's last child, so the
                                    // whole content up to its closing edge is one index.
                                    StExpr expr = _Build(analysis, 0, analysis.Count + 1) as StExpr;
                                    if (expr != null && !expr.IsEmpty()) { group1.Items.Add(expr); }
                                }
                                else
                                {
                                    int start_0 = 0;
                                    foreach (int item in across_0)
                                    {
                                        StExpr expr = _Build(analysis, start_0, item - start_0 + 1) as StExpr;
                                        if (expr != null && !expr.IsEmpty()) { group1.Items.Add(expr); }
                                        start_0 = item + 1;
                                    }
                                    if (start_0 < analysis.Count + 1)
                                    {
                                        StExpr expr = _Build(analysis, start_0, analysis.Count - start_0 + 1) as StExpr;
                                        if (expr != null && !expr.IsEmpty()) { group1.Items.Add(expr); }
                                    }
                                }
                            }
                        }
                        else if (enum_min == Enum_StOper.Call)
                        {
                            // Candidates were gathered right to left, so the last one is the
                            // leftmost bracket of the trailing run. The callee is the text before
                            // it, which must be non-empty, and the arguments come from that one
                            // bracket through _AnalyzeCall, keeping only non-empty StExpr items.
                            int lastdot = split_min.LastOrDefault();
                            if (tsindex <= lastdot)
                            {
                                StExpr head = _BuildAbovePriority(node, tsindex, lastdot - tsindex + 1, p_iter) as StExpr;
                                if (head == null || head.IsEmpty()) { continue; }
                                group1.Items.Add(head);
                            }
                            ICodeTree dottn = node[lastdot];
                            foreach (var item in _AnalyzeCall(dottn, 0, dottn.Count))
                            {
                                if (item is StExpr)
                                {
                                    StExpr expr = (StExpr)item;
                                    if (!expr.IsEmpty()) { group1.Items.Add(expr); }
                                }
                            }
                        }
                        else if (enum_min == Enum_StOper.Not || enum_min == Enum_StOper.Neg)
                        {
                            // Applies only to a single prefix candidate with nothing but blanks
                            // before it. The operand is the rest of the range after the operator,
                            // built from this same level, so a chain of prefixes nests.
                            if (split_min.Count != 1 || (tsindex < split_min[0] && !_IsBlank(node, tsindex, split_min[0] - tsindex + 1))) { continue; }
                            StExpr body = _BuildAbovePriority(node, split_min[0] + 1, start + count - split_min[0] - 1, p_iter) as StExpr;
                            if (body == null || body.IsEmpty()) { continue; }
                            group1.Items.Add(body);
                        }
                        else if (enum_min == Enum_StOper.Deref)
                        {
                            // The only operand is the text before the trailing dereference token,
                            // and it must be non-empty.
                            int firstdot = split_min.FirstOrDefault();
                            StExpr head = _BuildAbovePriority(node, start, firstdot - start + 1, p_iter) as StExpr;
                            if (head == null || head.IsEmpty()) { continue; }
                            group1.Items.Add(head);
                        }
                        else
                        {
                            // Walks the positions left to right. A Sub with only blanks between
                            // the previous split and itself is a sign: it flips isnot, and the
                            // next operand is wrapped in a Neg group. Example, where the Sub level
                            // splits -a - b with Sub children at 0 and 1: child 0 flips isnot,
                            // child 1 closes operand a as Neg(a), and b is the tail, giving
                            // Sub(Neg(a), b).
                            foreach (int item in split_min)
                            {
                                if (tsindex > item || (_IsBlank(node, tsindex, item - tsindex + 1)))
                                {
                                    ICodeTree analysis = node[item];
                                    if (analysis?.Format?.E == Enum_CodeTreeFormat.OperSub)
                                    {
                                        isnot = !isnot; tsindex = item + 1;
                                        continue;
                                    }
                                }
                                if (tsindex <= item)
                                {
                                    StExpr expr = _BuildAbovePriority(node, tsindex, item - tsindex + 1, p_iter) as StExpr;
                                    if (isnot)
                                    {
                                        StExprGroup expr_not = new StExprGroup();
                                        StOper oper_0 = new StOper(Enum_StOper.Neg);
                                        expr_not.Oper = oper_0;
                                        expr_not.Items.Add(expr);
                                        expr_not.TextIndex = expr.TextIndex;
                                        expr_not.TextLength = expr.TextLength;
                                        expr = expr_not;
                                    }
                                    if (expr != null) { group1.Items.Add(expr); }
                                }
                                isnot = false;
                                tsindex = item + 1;
                            }
                            if (tsindex < start + count)
                            {
                                StExpr expr = _BuildAbovePriority(node, tsindex, (start + count) - tsindex, p_iter) as StExpr;
                                if (isnot)
                                {
                                    StExprGroup expr_not = new StExprGroup();
                                    StOper oper_0 = new StOper(Enum_StOper.Neg);
                                    expr_not.Oper = oper_0;
                                    expr_not.Items.Add(expr);
                                    expr_not.TextIndex = expr.TextIndex;
                                    expr_not.TextLength = expr.TextLength;
                                    expr = expr_not;
                                }
                                if (expr != null) { group1.Items.Add(expr); }
                            }
                            // Fewer than two operands means the candidates were only signs or had
                            // nothing on one side, so the next level is tried instead.
                            if (group1.Count < 2) { continue; }
                        }
                        // A Dot split with a constant operand is dropped, so text whose dot
                        // separates constants goes on to later levels and may end up as a single
                        // constant.
                        if (enum_min == Enum_StOper.Ref)
                        {
                            if (group1.Items.FirstOrDefault(_item => _item is StConst) != null) { continue; }
                        }
                        // The group's span runs from the first operand's start to the last
                        // operand's end.
                        _TextLocateWithEndDivider(node, start, count, group1);
                        return group1;
                    }
                }
            }
            {
                // No level split the range. A range that is exactly one PrioLevel0 bracket is
                // unwrapped and its content built again from level -1; a range that is a lone
                // Return, Continue or Exit token becomes an StControl spanning that token.
                ICodeTree analysis = _GetSingleBrace(node, start, count, Enum_CodeTreePair.PrioLevel0);
                if (analysis != null)
                {
                    analysis.UpdateDelta();
                    return _Build(analysis, 0, analysis.Count + 1);
                }
                else
                {
                    ICodeTree analysis1 = _GetSingleControl(node, start, count);
                    if (analysis1 != null)
                    {
                        StControl stobj = new StControl();
                        stobj.TextIndex = analysis1.Index;
                        stobj.TextLength = analysis1.Length;
                        switch (analysis1.Format.E)
                        {
                            case Enum_CodeTreeFormat.Continue: stobj.E = Enum_StControl.Continue; break;
                            case Enum_CodeTreeFormat.Exit: stobj.E = Enum_StControl.Exit; break;
                            case Enum_CodeTreeFormat.Return: stobj.E = Enum_StControl.Return; break;
                        }
                        return stobj;
                    }
                    else
                    {
                        // Leading and trailing whitespace is cut from the slice, moving
                        // text_index2 forward and text_end2 back one step per character, so the
                        // span covers only the visible text. Example: a slice with two blanks, x
                        // and one blank at 12..15 gives text x at 14..14 with TextLength 1.
                        string text2 = text;
                        int text_index2 = text_index;
                        int text_end2 = text_end;
                        if (!string.IsNullOrEmpty(text2))
                        {
                            int head = 0;
                            int tail = text2.Length - 1;
                            for (; head < text2.Length; head++)
                            {
                                if (!char.IsWhiteSpace(text2[head])) { break; }
                                text_index2++;
                            }
                            for (; tail >= 0; tail--)
                            {
                                if (!char.IsWhiteSpace(text2[tail])) { break; }
                                text_end2--;
                            }
                            text2 = text2.SafeSubE(head, tail);
                        }
                        // Blank text still yields an StName with empty Text that keeps its
                        // position. Constants are tried before names, so text StConst.Parse
                        // accepts never becomes a name.
                        if (string.IsNullOrWhiteSpace(text2)) { return new StName() { Text = string.Empty, TextIndex = text_index2, TextLength = text_end2 - text_index2 + 1 }; }
                        else
                        {
                            StConst stconst = StConst.Parse(text2);
                            if (stconst != null)
                            {
                                stconst.TextIndex = text_index2;
                                stconst.TextLength = text_end2 - text_index2 + 1;
                                return stconst;
                            }
                            else { return new StName() { Text = text2, TextIndex = text_index2, TextLength = text_end2 - text_index2 + 1 }; }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Only a PrioLevel1 bracket gives an array; anything else gives null. Each
        /// divider-separated element goes through _BuildInitialValue, so an element may itself be
        /// an array, a member list or an expression.
        /// </summary>
        protected StInitialArray _BuildInitialArray(ICodeTree node)
        {
            if (node?.Pair?.E != Enum_CodeTreePair.PrioLevel1) { return null; }
            List<int> ends = new List<int>();
            for (int i = 0; i < node.Count; i++)
            {
                ICodeTree tnode = node[i];
                if (tnode != null && tnode.Format?.E == Enum_CodeTreeFormat.ArgVarDivider) { ends.Add(i); }
            }
            StInitialArray array1 = new StInitialArray();
            int start_0 = 0;
            array1.TextIndex = node.Index;
            array1.TextLength = node.Length;
            foreach (int end in ends)
            {
                var obj = _BuildInitialValue(node, start_0, end - start_0 + 1);
                if (obj != null) { array1.Items.Add(obj); }
                start_0 = end + 1;
            }
            // The last element is always attempted, even after a trailing divider or in an empty
            // bracket; its count reaches child Count, so its text ends at the bracket's closing
            // edge.
            if (start_0 < node.Count + 1)
            {
                var obj = _BuildInitialValue(node, start_0, node.Count - start_0 + 1);
                if (obj != null) { array1.Items.Add(obj); }
            }
            return array1;
        }
        /// <summary>
        /// The range is children start to start + count - 1, with child start + count as closing
        /// bound. The last assignment or out-assignment child in it splits the piece: In is the
        /// text before it, Out the text after, and E and Oper follow that token's format. Without
        /// such a child it returns null, and _AnalyzeCall falls back to a plain expression.
        /// </summary>
        protected IStObject _BuildCallInOut(ICodeTree node, int start, int count)
        {
            node.UpdateDelta();
            int case_dot = -1;
            for (int i = start; i < start + count; i++)
            {
                ICodeTree subnode = node[i];
                if (subnode != null)
                {
                    if (subnode.Format?.E == Enum_CodeTreeFormat.OperAssign) { case_dot = i; }
                    if (subnode.Format?.E == Enum_CodeTreeFormat.OperAssignOut) { case_dot = i; }
                }
            }
            if (case_dot >= 0)
            {
                ICodeTree dott = node[case_dot];
                StCallInOut stobj = new StCallInOut();
                if (dott.Format?.E == Enum_CodeTreeFormat.OperAssign) { stobj.E = Enum_StCallInOut.In; }
                if (dott.Format?.E == Enum_CodeTreeFormat.OperAssignOut) { stobj.E = Enum_StCallInOut.Out; }
                stobj.In = _Build(node, start, case_dot - start + 1) as StObject;
                stobj.Out = _Build(node, case_dot + 1, start + count - case_dot) as StObject;
                if (stobj.E == Enum_StCallInOut.In) { stobj.Oper = new StOper(Enum_StOper.AssignIn); }
                if (stobj.E == Enum_StCallInOut.Out) { stobj.Oper = new StOper(Enum_StOper.AssignOut); }
                _TextLocateWithRightContains(node, start, count, stobj);
                return stobj;
            }
            return null;
        }
        /// <summary>
        /// Reads one declaration ending with the EndLine child at start + count - 1. Names come
        /// first, then an optional address after At, then the Colon, the data type and an optional
        /// initial value after an assignment. Each part is the text between two of these tokens,
        /// and misplaced tokens are reported and skipped.
        /// </summary>
        protected StVariableDeclear _BuildVariableDeclear(ICodeTree node, int start, int count)
        {
            // Each variable holds the index of the last divider, At, Colon or assignment seen, -1
            // if none. Example with start 0: Divider(0) Colon(1) OperAssign(2) EndLine(3) give
            // names before 0 and between 0 and 1, the type between 1 and 2 and the initial value
            // between 2 and 3.
            int case_at = -1, case_colon = -1, case_assign = -1, case_comma_end = -1;
            StVariableDeclear stobj = new StVariableDeclear();
            for (int i = start; i < start + count; i++)
            {
                ICodeTree subnode = node[i];
                switch (subnode?.Format?.E)
                {
                    case Enum_CodeTreeFormat.ArgVarDivider:
                        // A divider after an At, a Colon or an assignment is VarNameEndError, so
                        // dividers may only separate the names before those tokens.
                        if (case_at >= 0 || case_colon >= 0 || case_assign >= 0)
                        { _ReportError(subnode, Enum_StError.VarNameEndError); continue; }
                        else
                        {
                            int t1 = case_comma_end >= 0 ? case_comma_end + 1 : start;
                            int t2 = i;
                            IStObject tstobj = _Build(node, t1, t2 - t1 + 1);
                            // A piece counts as a name only if it builds to an IStName for which
                            // CanBeVariable holds; otherwise IdentifierExpected marks the text of
                            // that piece.
                            if (tstobj is IStName _tstobj && _tstobj.CanBeVariable()) { stobj.Names.Add(_tstobj); }
                            else { _ReportError(node, t1, t2 - t1 + 1, Enum_StError.IdentifierExpected); }
                            case_comma_end = i;
                        }
                        continue;
                    // At closes the last name. An At after the Colon is VarNameEndError and a
                    // second At is MoreAt.
                    case Enum_CodeTreeFormat.At:
                        if (case_colon >= 0)
                        { _ReportError(subnode, Enum_StError.VarNameEndError); continue; }
                        else if (case_at >= 0)
                        { _ReportError(subnode, Enum_StError.MoreAt); continue; }
                        else
                        {
                            int t1 = case_comma_end >= 0 ? case_comma_end + 1 : start;
                            int t2 = i;
                            IStObject tstobj = _Build(node, t1, t2 - t1 + 1);
                            if (tstobj is IStName _tstobj && _tstobj.CanBeVariable()) { stobj.Names.Add(_tstobj); }
                            else { _ReportError(node, t1, t2 - t1 + 1, Enum_StError.IdentifierExpected); }
                            case_at = i;
                        }
                        continue;
                    // A second Colon is VarNameEndError. After At the text up to the Colon is the
                    // address, otherwise it is the last name; the Colon index is set in both
                    // cases.
                    case Enum_CodeTreeFormat.Colon:
                        if (case_colon >= 0)
                        { _ReportError(subnode, Enum_StError.VarNameEndError); continue; }
                        else if (case_at >= 0)
                        {
                            int t1 = case_at + 1;
                            int t2 = i;
                            IStAddress taddress = _BuildAddress(node, t1, t2 - t1 + 1);
                            stobj.Address = taddress;
                        }
                        else
                        {
                            int t1 = case_comma_end >= 0 ? case_comma_end + 1 : start;
                            int t2 = i;
                            IStObject tstobj = _Build(node, t1, t2 - t1 + 1);
                            if (tstobj is IStName _tstobj && _tstobj.CanBeVariable()) { stobj.Names.Add(_tstobj); }
                            else { _ReportError(node, t1, t2 - t1 + 1, Enum_StError.IdentifierExpected); }
                        }
                        case_colon = i;
                        continue;
                    // An assignment needs a Colon and at least one name before it; the text
                    // between the Colon and the assignment is the data type, and a second
                    // assignment is MoreAssign.
                    case Enum_CodeTreeFormat.OperAssign:
                        if (case_colon < 0 || stobj.Names.Count() == 0)
                        { _ReportError(subnode, Enum_StError.VarNameEndError); continue; }
                        else if (case_assign >= 0)
                        { _ReportError(subnode, Enum_StError.MoreAssign); continue; }
                        else
                        {
                            int t1 = case_colon + 1;
                            int t2 = i;
                            IStDataType tstobj = _BuildDataType(node, t1, t2 - t1 + 1);
                            stobj.DataType = tstobj;
                            case_assign = i;
                        }
                        continue;
                    // Without names the EndLine is VarNameEndError and without a Colon
                    // TypeShortMention. Otherwise the text before the EndLine is the initial value
                    // when an assignment came, or else the data type.
                    case Enum_CodeTreeFormat.EndLine:
                        if (stobj.Names.Count() == 0)
                        { _ReportError(subnode, Enum_StError.VarNameEndError); continue; }
                        else if (case_colon < 0) { _ReportError(subnode, Enum_StError.TypeShortMention); }
                        else if (case_assign >= 0)
                        {
                            int t1 = case_assign + 1;
                            int t2 = i;
                            IStInitialValue tstobj = _BuildInitialValue(node, t1, t2 - t1 + 1);
                            stobj.InitialValue = tstobj;
                        }
                        else
                        {
                            int t1 = case_colon + 1;
                            int t2 = i;
                            IStDataType tstobj = _BuildDataType(node, t1, t2 - t1 + 1);
                            stobj.DataType = tstobj;
                        }
                        continue;
                }
            }
            // The declaration's span is the text between the range's left neighbour and its last
            // child, the EndLine, which is not included.
            ICodeTree start0 = node[start - 1], end0 = node[start + count - 1];
            int start_length = start0 != null ? start0.Index + start0.Length : (node.Left + (node.Pair?.Left?.Text?.Length ?? 0));
            int end_length = end0 != null ? end0.Index : ((node.Right - (node.Pair?.Right?.Text?.Length ?? 0)) + 1);
            end_length--;
            stobj.TextIndex = start_length;
            stobj.TextLength = end_length - start_length + 1;
            return stobj;
        }
        /// <summary>
        /// Within the address text the LocateAt child must come first, with only blanks before it,
        /// or VarNameEndError is reported. The first child after it that is neither a Dot nor a
        /// LocateAt, stored as case_base, ends the address text; Dot children stay inside it.
        /// </summary>
        protected IStAddress _BuildAddress(ICodeTree node, int start, int count)
        {
            int case_address = -1, case_base = -1, case_bit = -1;
            StAddress stobj = new StAddress();
            for (int i = start; i < start + count; i++)
            {
                ICodeTree subnode = node[i];
                switch (subnode?.Format?.E)
                {
                    case Enum_CodeTreeFormat.LocateAt:
                        if (case_address >= 0)
                        { _ReportError(subnode, Enum_StError.MoreAddressStart); continue; }
                        else
                        {
                            int t1 = start;
                            int t2 = i;
                            if (!_IsBlank(node, t1, t2 - t1 + 1))
                            {
                                _ReportError(node, t1, t2 - t1 + 1, Enum_StError.VarNameEndError);
                                continue;
                            }
                            case_address = i;
                        }
                        continue;
                    case Enum_CodeTreeFormat.Dot:
                        if (case_bit >= 0) { continue; }
                        case_bit = i;
                        continue;
                    default:
                        if (case_address >= 0 && case_base < 0) { case_base = i; }
                        continue;
                }
            }
            // The span runs from the LocateAt child to the end of the case_base child, or to the
            // node's end when there is none.
            if (case_address >= 0 && node[case_address] != null)
            {
                stobj.TextIndex = node[case_address].Index;
                if (case_base >= 0 && node[case_base] != null) { stobj.TextLength = node[case_base].Index + node[case_base].Length - stobj.TextIndex; }
                else { stobj.TextLength = node.Index + node.Length - stobj.TextIndex; }
            }
            if (case_address >= 0 && node[case_address] != null)
            {
                // Rebuilds the text after the LocateAt token from its right text, then each
                // following child's Format text and right text, up to case_base or the node's last
                // child, and trims it.
                StringBuilder stb = new StringBuilder();
                for (int i = case_address; i < node.Count; i++)
                {
                    if (case_base >= 0 && i >= case_base) { break; }
                    if (i != case_address) { stb.Append(node[i]?.Format?.Text ?? string.Empty); }
                    stb.Append(node.CutRight(codelist, i));
                }
                string text = stb.ToString().Trim();
                string text_base = null;
                int text_offset = -1, text_bit = -1;
                int ttemp = 0, ttemp_start = 0;
                // State 0 skips to the first digit, so all text before it is Base. State 1 reads
                // digits into Offset, and a '.' right after them switches to state 3, which reads
                // Bit; state 2 ignores the rest. The newline at index Length ends a number still
                // being read. Example: XY12.3 gives Base XY, Offset 12, Bit 3; XY12 leaves Bit -1.
                // Missing or unparsable numbers give -1, and text without digits leaves Base null.
                for (int i = 0; i < text.Length + 1; i++)
                {
                    char tchar = i < text.Length ? text[i] : '\n';
                    switch (ttemp)
                    {
                        case 0:
                            if (!char.IsDigit(tchar)) { continue; }
                            text_base = text.SafeSub(ttemp_start, i - ttemp_start);
                            ttemp = 1; ttemp_start = i; continue;
                        case 1:
                            if (char.IsDigit(tchar)) { continue; }
                            if (!int.TryParse(text.SafeSub(ttemp_start, i - ttemp_start), out text_offset)) { text_offset = -1; }
                            ttemp = 2;
                            ttemp_start = i;
                            if (tchar == '.') { ttemp = 3; ttemp_start = i + 1; }
                            continue;
                        case 3:
                            if (char.IsDigit(tchar)) { continue; }
                            if (!int.TryParse(text.SafeSub(ttemp_start, i - ttemp_start), out text_bit)) { text_bit = -1; }
                            ttemp = 2;
                            ttemp_start = i;
                            continue;
                    }
                }
                stobj.Base = text_base;
                stobj.Offset = text_offset;
                stobj.Bit = text_bit;
            }
            return stobj;
        }
        /// <summary>
        /// Tries an array type first, then a pointer type, and otherwise takes the range's text as
        /// a plain type name.
        /// </summary>
        protected IStDataType _BuildDataType(ICodeTree node, int start, int count)
        {
            // Records the first ArrayOf child, the first PrioLevel1 bracket and the first OF child
            // in the range.
            int case_array = -1, case_range = -1, case_array_of = -1;
            for (int i = start; i < start + count; i++)
            {
                ICodeTree subnode = node[i];
                switch (subnode?.Format?.E)
                {
                    case Enum_CodeTreeFormat.ArrayOf:
                        if (case_array < 0) { case_array = i; }
                        break;
                    case Enum_CodeTreeFormat.OF:
                        if (case_array_of < 0) { case_array_of = i; }
                        break;
                }
                if (subnode?.Pair?.E == Enum_CodeTreePair.PrioLevel1) { if (case_range < 0) { case_range = i; } }
            }
            // Array
            if (case_array >= 0 && case_range >= 0 && case_array_of >= 0 && case_array < case_range && case_range < case_array_of
                && _IsBlank(node, start, case_array - start + 1) && _IsBlank(node, case_array + 1, case_range - case_array) && _IsBlank(node, case_range + 1, case_array_of - case_range))
            {
                // Array form: ArrayOf, bracket and OF in that order, with only blanks before and
                // between them. Each pair of touching Dot children inside the bracket is one
                // dimension. Example: bracket children Dot(0) Dot(1) Divider(2) Dot(3) Dot(4) give
                // the ranges (text before 0, text between 1 and 2) and (text between 2 and 3, text
                // after 4).
                StDataTypeArray stobj = new StDataTypeArray();
                ICodeTree subnode = node[case_range];
                List<int> across_0 = new List<int>();
                for (int i = 0; i < subnode.Count; i++)
                {
                    ICodeTree tnode = subnode[i]; // 参数分割
                    if (tnode != null && tnode.Format?.E == Enum_CodeTreeFormat.ArgVarDivider) { across_0.Add(i); }
                }
                for (int i = 0; i < subnode.Count - 1; i++)
                {
                    ICodeTree tsubnode = subnode[i];
                    ICodeTree tsubnode_0 = subnode[i + 1];
                    string ttext = subnode.CutRight(codelist, i);
                    if (tsubnode?.Format?.E == Enum_CodeTreeFormat.Dot && tsubnode_0?.Format?.E == Enum_CodeTreeFormat.Dot && string.IsNullOrEmpty(ttext))
                    {
                        int diffstart = -1, ddiffstart = i, ddiffend = -1;
                        foreach (int ti in across_0)
                        {
                            if (ti < ddiffstart) { diffstart = ti; }
                            if (ti > ddiffstart + 1 && ddiffend <= 0) { ddiffend = ti; }
                        }
                        if (ddiffend < 0) { ddiffend = subnode.Count; }
                        // diffstart is the last divider before the first Dot, or -1, and ddiffend
                        // the first divider after the second Dot, or Count, so Min and Max are the
                        // texts on either side of the two dots within one dimension.
                        IStExpr min = _Build(subnode, diffstart + 1, ddiffstart - diffstart) as IStExpr;
                        IStExpr max = _Build(subnode, ddiffstart + 2, ddiffend - ddiffstart - 1) as IStExpr;
                        StDataTypeArrayRange array_range = new StDataTypeArrayRange();
                        array_range.Min = min; array_range.Max = max;
                        stobj.Ranges.Add(array_range);
                    }
                }
                // The element type is the rest after OF, built recursively, so it may itself be an
                // array or a pointer. The span runs from the ArrayOf child to the element type's
                // end, and is 0 when the element type is not an StDataType.
                stobj.Of = _BuildDataType(node, case_array_of + 1, start + count - case_array_of - 1) as StDataType;
                ICodeTree start0 = node[case_array];
                int start1 = start0 != null ? start0.Index : node.Index;
                stobj.TextIndex = start1;
                stobj.TextLength = 0;
                if (stobj.Of != null) { stobj.TextLength = stobj.Of.TextIndex + stobj.Of.TextLength - start1; }
                return stobj;
            }
            // Records the first PointerTo child and the first To child in the range.
            int case_pointer_sign = -1, case_pointer = -1;
            for (int i = start; i < start + count; i++)
            {
                switch (node[i]?.Format?.E)
                {
                    case Enum_CodeTreeFormat.PointerTo:
                        if (case_pointer_sign >= 0) { continue; }
                        case_pointer_sign = i;
                        continue;
                    case Enum_CodeTreeFormat.To:
                        if (case_pointer >= 0) { continue; }
                        case_pointer = i;
                        continue;
                }
            }
            // Pointer
            if (case_pointer_sign >= 0 && case_pointer >= 0 && case_pointer_sign < case_pointer
                && _IsBlank(node, start, case_pointer_sign - start + 1) && _IsBlank(node, case_pointer_sign + 1, case_pointer - case_pointer_sign))
            {
                // Pointer form: PointerTo then To with only blanks before and between. The target
                // type is the rest after To, built recursively, and the span runs from PointerTo
                // to the target's end.
                StDataTypePointer stobj = new StDataTypePointer();
                ICodeTree start0 = node[case_pointer_sign];
                int start1 = start0 != null ? start0.Index : node.Index;
                stobj.To = _BuildDataType(node, case_pointer + 1, start + count - case_pointer - 1) as StDataType;
                stobj.TextIndex = start1;
                stobj.TextLength = 0;
                if (stobj.To != null) { stobj.TextLength = stobj.To.TextIndex + stobj.To.TextLength - start1; }
                return stobj;
            }
            // var_type
            StDataType stobj0 = new StDataType();
            // Plain type: the slice between the neighbours, ending before the right neighbour,
            // with the pair's left or right text removed where the range touches the node's edge.
            // Text is trimmed, but TextIndex and TextLength keep the untrimmed slice.
            ICodeTree start0_ = node[start - 1], end0_ = node[start + count - 1];
            int start_length = start0_ != null ? start0_.Index + start0_.Length : node.Index;
            int end_length = end0_ != null ? end0_.Index : node.Index + node.Length;
            if (start0_ == null && node.Pair != null) { start_length += node.Pair.Left.Text.Length; }
            if (end0_ == null && node.Pair != null) { end_length -= node.Pair.Right.Text.Length; }
            StringBuilder stb = new StringBuilder();
            for (int i = start_length; i < end_length; i++)
            {
                if (i >= codelist.Count()) { break; }
                stb.Append(codelist[i]);
            }
            string typeText = stb.ToString();
            if (!string.IsNullOrEmpty(typeText)) { typeText = typeText.Trim(); }
            stobj0.Text = typeText;
            stobj0.TextIndex = start_length;
            stobj0.TextLength = end_length - start_length;
            return stobj0;
        }
        /// <summary>
        /// A range that is only a PrioLevel1 bracket becomes an array initialiser; anything that is
        /// neither kind of single bracket becomes one expression.
        /// </summary>
        protected IStInitialValue _BuildInitialValue(ICodeTree node, int start, int count)
        {
            ICodeTree analysis = _GetSingleBrace(node, start, count, Enum_CodeTreePair.PrioLevel1);
            if (analysis != null)
            {
                return _BuildInitialArray(analysis);
            }
            // A range that is only a PrioLevel0 bracket becomes a member list. Each argument with
            // an input assignment gives a member named by its left side; out-assignments and plain
            // arguments are dropped.
            ICodeTree analysis1 = _GetSingleBrace(node, start, count, Enum_CodeTreePair.PrioLevel0);
            if (analysis1 != null)
            {
                var cballs = _AnalyzeCall(analysis1, 0, analysis1.Count);
                StInitialRound round = new StInitialRound();
                foreach (var item in cballs)
                {
                    if (item is StCallInOut)
                    {
                        StCallInOut stobj = (StCallInOut)item;
                        if (stobj.E != Enum_StCallInOut.Out)
                        {
                            StInitialMember member = new StInitialMember();
                            member.Name = stobj.In as StName;
                            member.Expr = stobj.Out as StExpr;
                            round.Items.Add(member);
                        }
                    }
                }
                return round;
            }
            return new StInitialValue() { Expr = _Build(node, start, count) as StExpr };
        }
        /// <summary>
        /// With more than one operand the span runs from the first operand's start to the last
        /// operand's end. Otherwise it runs from child start's Index to the Index of child start +
        /// count - 1. Example: operands at 5 with length 1 and at 9 with length 2 give TextIndex 5
        /// and TextLength 9 + 2 - 5 = 6.
        /// </summary>
        protected void _TextLocateWithEndDivider(ICodeTree node, int start, int count, IStObject stobject)
        {
            if (stobject is IStExpr _stobject && _stobject.Count > 1)
            {
                var f = _stobject[0];
                var l = _stobject[_stobject.Count - 1];
                stobject.TextIndex = f != null ? f.TextIndex : node.Index;
                stobject.TextLength = l != null ? l.TextIndex + l.TextLength : node.Index + node.Length;
                stobject.TextLength -= stobject.TextIndex;
            }
            else
            {
                ICodeTree start0 = node[start], end0 = node[start + count - 1];
                stobject.TextIndex = start0 != null ? start0.Index : node.Index;
                stobject.TextLength = end0 != null ? end0.Index : node.Index + node.Length;
                stobject.TextLength -= stobject.TextIndex;
            }
        }
        /// <summary>
        /// The span runs from child start to the start of child start + count, the closing bound of
        /// the argument ranges that _BuildCallInOut gets.
        /// </summary>
        protected void _TextLocateWithRightContains(ICodeTree node, int start, int count, IStObject stobject)
        {
            ICodeTree start0 = node[start], end0 = node[start + count];
            stobject.TextIndex = start0 != null ? start0.Index : node.Index;
            stobject.TextLength = end0 != null ? end0.Index : node.Index + node.Length;
            stobject.TextLength -= stobject.TextIndex;
        }
        /// <summary>
        /// True when the range holds no non-blank text and every child but the last is space-like;
        /// the last child is the end marker and may be anything. For a missing child, the text
        /// right of the child before it is checked instead. So _IsBlank(node, s, i - s + 1) asks
        /// whether only blanks lie between child s - 1 and child i.
        /// </summary>
        protected bool _IsBlank(ICodeTree node, int start, int count)
        {
            for (int i = start; i < start + count; i++)
            {
                ICodeTree subnode = node[i];
                string text = node.CutLeft(codelist, i);
                if (subnode == null) { text = node.CutRight(codelist, i - 1); }
                if (!string.IsNullOrEmpty(text)) { text = text.Trim(); }
                if (!string.IsNullOrEmpty(text)) { return false; }
                if (subnode != null && i < start + count - 1 && !subnode.CanSpace()) { return false; }
            }
            return true;
        }
        /// <summary>
        /// Returns the first child of the given pair type with only blanks on both sides of it in
        /// the range, so the range consists of that one bracket; otherwise null.
        /// </summary>
        protected ICodeTree _GetSingleBrace(ICodeTree node, int start, int count, Enum_CodeTreePair brace)
        {
            for (int i = start; i < start + count - 1; i++)
            {
                ICodeTree subnode = node[i];
                if (subnode != null && subnode.Pair != null && subnode.Pair.E == brace
                && _IsBlank(node, start, i - start + 1) && _IsBlank(node, i + 1, start + count - i - 1))
                {
                    return subnode;
                }
            }
            return null;
        }
        /// <summary>
        /// The same test for a lone Return, Continue or Exit token; the check to its right is given
        /// count - i - 1 children from i + 1.
        /// </summary>
        protected ICodeTree _GetSingleControl(ICodeTree node, int start, int count)
        {
            for (int i = start; i < start + count - 1; i++)
            {
                ICodeTree subnode = node[i];
                if (subnode != null && subnode.Format != null)
                {
                    if (subnode.Format.E == Enum_CodeTreeFormat.Return || subnode.Format.E == Enum_CodeTreeFormat.Continue || subnode.Format.E == Enum_CodeTreeFormat.Exit)
                    {
                        if (_IsBlank(node, start, i - start + 1) && _IsBlank(node, i + 1, count - i - 1))
                        {
                            return subnode;
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Marks the whole node, from its Index for its Length.
        /// </summary>
        protected void _ReportError(ICodeTree node, Enum_StError enumerror)
        {
            StError error = new StError(enumerror);
            error.Index = node.Index;
            error.Length = node.Length;
            errors.Add(error);
        }
        /// <summary>
        /// Marks the same slice the range builders read, the text between the range's neighbours,
        /// with the pair's edge text removed where a neighbour is missing. Example: a left
        /// neighbour at 10 with length 2 and a right one at 20 give Index 12 and Length 20 - 12 =
        /// 8.
        /// </summary>
        protected void _ReportError(ICodeTree node, int start, int count, Enum_StError enumerror)
        {
            ICodeTree start0 = node[start - 1], end0 = node[start + count - 1];
            StError error = new StError(enumerror);
            error.Index = start0 != null ? start0.Index + start0.Length : node.Index;
            error.Length = end0 != null ? end0.Index : node.Index + node.Length;
            if (start0 == null && node.Pair != null) { error.Index += node.Pair.Left.Text.Length; }
            if (end0 == null && node.Pair != null) { error.Length -= node.Pair.Right.Text.Length; }
            error.Length -= error.Index;
            errors.Add(error);
        }
        #endregion

    }
}
