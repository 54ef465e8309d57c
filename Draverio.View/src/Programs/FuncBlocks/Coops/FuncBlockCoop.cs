/*
 * Supplies editing hooks for an AvalonEdit-based function block editor: auto-closing and skipping
 * brackets, and expanding a one-line brace block when Enter is pressed inside it. Both InsertText
 * overloads read the caret offset and text from View and find code tree nodes through Core.Tree.
 * They do nothing unless Core and View are both set. When a hook changes the input it returns a
 * CoopInsertObject, which GetCaretOffsetAfterInsert turns into a caret offset counted from the
 * start of the inserted text.
 */
using ICSharpCode.AvalonEdit.Users;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.FuncBlocks.Trees;
using System;

namespace Draverio.View.Programs.FuncBlocks.Coops
{
    /// <summary>
    /// AvalonEditのフック。
    /// </summary>
    public class FuncBlockCoop : IAvalonEditCoop
    {
        /// <summary>
        /// 編集対象。
        /// </summary>
        private IFuncBlock core;
        /// <summary>
        /// 編集対象。
        /// </summary>
        public IFuncBlock Core { get { return core; } set { _SetCore(value); } }

        /// <summary>
        /// ビューの参照。参照先のOnCoop***でビューからこっちを操作する。
        /// </summary>
        private IFuncBlockView view;
        /// <summary>
        /// ビューの参照。参照先のOnCoop***でビューからこっちを操作する。
        /// </summary>
        public IFuncBlockView View { get { return view; } set { _SetView(value); } }

        protected void _SetCore(IFuncBlock value)
        {
            core = value;
        }

        protected void _SetView(IFuncBlockView value)
        {
            this.view = value;
        }

        public bool IsNewline(string text)
        {
            // Each line ending counts only when it is the whole inserted text; text that merely
            // contains a newline is not treated as one.
            if (text.Equals("\n"))
                return true;
            if (text.Equals("\r"))
                return true;
            if (text.Equals("\r\n"))
                return true;

            return false;
        }

        public string GetLeftBracket(string left)
        {
            // Maps a closing bracket to its opening one; any other text, including multi-character
            // text, gives null.
            switch (left)
            {
                case "}":
                    return "{";
                case ")":
                    return "(";
                case "]":
                    return "[";
                default:
                    return null;
            }
        }

        public string GetRightBracket(string left)
        {
            // Maps an opening bracket to its closing one, or null for anything else.
            switch (left)
            {
                case "{":
                    return "}";
                case "(":
                    return ")";
                case "[":
                    return "]";
                default:
                    return null;
            }
        }

        public object InsertText(ref string inserttext)
        {
            if (core == null || view == null)
                return null;
            if (string.IsNullOrEmpty(inserttext))
                return null;

            var index = 0;
            var istack = default(ICodeTree);
            var istackr = default(ICodeTree);

            index = view.CaretOffset;
            istack = core.Tree.Search(index - 1);
            // The node at the caret decides both bracket cases below.
            istackr = core.Tree.Search(index);
            var rightbracket = GetRightBracket(inserttext);
            var leftbracket = GetLeftBracket(inserttext);

            if (!string.IsNullOrEmpty(rightbracket))
            {
                // Typing an opening bracket appends its closing partner unless the node at the
                // caret finds that closing text at this offset; with no node at the caret the null
                // comparison also appends. Example: "(" becomes "()" and caret offset 1 places the
                // caret between them.
                if ((istackr?.SearchFace(rightbracket, index)) == default(ICodeTree))
                {
                    inserttext = string.Format("{0}{1}", inserttext, rightbracket);
                    return new CoopInsertObject(Enum_CoopInsertObject.BracketCompletion, inserttext.Length - 1);
                }
            }

            if (!string.IsNullOrEmpty(leftbracket))
            {
                if (istackr != null)
                {
                    // A closing bracket is skipped when it equals the right side of the caret
                    // node's pair and the caret sits exactly on that closing text: nothing is
                    // inserted and the caret moves one place. Example: node "(a)" at Index 10,
                    // Length 3; caret 12 equals 10 + 3 - 1, so typing ")" steps over the existing
                    // one.
                    if (istackr.Pair?.Right?.Text?.Equals(inserttext) == true
                        && index == istackr.Index + istackr.Length - inserttext.Length)
                    {
                        inserttext = string.Empty;
                        return new CoopInsertObject(Enum_CoopInsertObject.BracketSkip, 1);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// テキスト操作。
        /// </summary>
        /// <param name="inserttext">入力テキスト。</param>
        /// <param name="insertstart">入力位置。</param>
        /// <param name="replacetext">置換テキスト。</param>
        /// <param name="replacestart">置換開始位置。</param>
        /// <param name="replacelength">置換文字列長。</param>
        /// <returns>入力オブジェクト。</returns>
        public object InsertText(string inserttext, int insertstart, out string replacetext, out int replacestart, out int replacelength)
        {
            // Defaults describe a plain insertion that replaces nothing, so callers can apply the
            // outputs even when null is returned.
            replacetext = inserttext;
            replacestart = insertstart;
            replacelength = 0;
            if (core == null || view == null)
                return null;

            var index = 0;
            var istack = default(ICodeTree);
            var istackr = default(ICodeTree);

            index = view.CaretOffset;
            istack = core.Tree.Search(index - 1);
            istackr = core.Tree.Search(index);

            if (IsNewline(inserttext))
            {
                // When the node before the caret has no pair, the nearest enclosing pair is tried:
                // first the parent of that node, then the parent of the node at the caret.
                if (istack?.Pair == null)
                {
                    if (istack?.Parent?.Pair != null)
                    {
                        istack = istack.Parent;
                    }
                    else if (istackr?.Parent?.Pair != null)
                    {
                        istack = istackr.Parent;
                    }
                }

                if (istack != null)
                {
                    if (istack.Pair?.Left?.E == Enum_CodeTreeFormat.FlowerLeft && istack.IsOneline())
                    {
                        var ht = istack.GetTabHeight();
                        var tabs = new string('\t', ht);

                        // The scan goes back from just before the opening brace over tabs and
                        // spaces; loc becomes true only if a newline is reached, and stays false
                        // at the document start or on any other character.
                        var loc = false;

                        // \tが始まる直前の\nを探す
                        for (var i = istack.Index - 1; i >= 0 && i < view.CharList.Count; i--)
                        {
                            var ch = view.CharList[i];

                            if (ch == '\t')
                                continue;
                            if (ch == ' ')
                                continue;
                            if (ch != '\n')
                                break;

                            loc = true;

                            break;
                        }

                        replacestart = istack.Index;
                        replacelength = istack.Length;
                        // Inner text between the braces, dropping the first and last character of
                        // the block.
                        replacetext = view.Text.SafeSub(replacestart + 1, replacelength - 2);

                        // Rebuilds the block across three lines at the block's tab height.
                        // Example: "{x=1;}" with height 1 becomes "{\n\t\tx=1;\n\t}", 11
                        // characters.
                        replacetext = string.Format("{{\n{0}\t{1}\n{0}}}", tabs, replacetext);

                        if (!loc)
                        {
                            // A brace that did not start its own line is first moved onto a new
                            // line at the same indentation.
                            replacetext = string.Format("\n{0}{1}", tabs, replacetext);
                        }

                        // The caret goes before the last newline, tabs and closing brace, which is
                        // the end of the inner text; in the example 11 - 1 - 2 = 8, right after
                        // "x=1;".
                        return new CoopInsertObject(Enum_CoopInsertObject.BracketNewline, replacetext.Length - ht - 2);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 入力後のカーソルの位置。
        /// </summary>
        /// <param name="insertedtext">入力されたテキスト。</param>
        /// <param name="insertobject">入力オブジェクト。</param>
        /// <returns>入力後のカーソル位置。</returns>
        public int GetCaretOffsetAfterInsert(string insertedtext, object insertobject)
        {
            // Without a CoopInsertObject the caret goes to the end of the inserted text.
            if (!(insertobject is CoopInsertObject))
                return insertedtext.Length;

            return ((CoopInsertObject)insertobject).NextCaret;
        }
    }

    /// <summary>
    /// 入力オブジェクト。
    /// </summary>
    public class CoopInsertObject
    {
        /// <summary>
        /// オブジェクト種別。
        /// </summary>
        private Enum_CoopInsertObject e;
        /// <summary>
        /// カーソルの位置。
        /// </summary>
        private int nextcaret;

        /// <summary>
        /// 入力オブジェクトのインスタンスを作成する。
        /// </summary>
        /// <param name="_e">オブジェクト種別。</param>
        /// <param name="_nextcaret">カーソルの位置。</param>
        public CoopInsertObject(Enum_CoopInsertObject _e, int _nextcaret)
        {
            this.e = _e;
            this.nextcaret = _nextcaret;
        }

        /// <summary>
        /// オブジェクト種別。
        /// </summary>
        public Enum_CoopInsertObject E { get { return this.e; } }
        /// <summary>
        /// カーソルの位置。
        /// </summary>
        public int NextCaret { get { return this.nextcaret; } }
    }
}
