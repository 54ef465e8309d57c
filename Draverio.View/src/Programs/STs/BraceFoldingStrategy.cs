/*
 * Builds AvalonEdit fold regions from the parsed structured-text objects an StEditor holds, rather
 * than from brace characters in the document. CreateNewFoldings walks each top-level object of the
 * editor's Core and hands it to GatherFoldings, which recurses through all children and adds one
 * folding per block-like object. The result is cached in lastresult and returned unchanged on
 * later calls until InvalidateLastResult clears it, so a caller must invalidate after the parse
 * changes for the folds to follow it.
 */
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Folding;
using Draverio.Common.Programs.STs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.View.Programs.STs
{
    /// <summary>
    /// コードの行折りたたみ表示機能を提供します。
    /// </summary>
    public class BraceFoldingStrategy : ICSharpCode.AvalonEdit.Folding.AbstractFoldingStrategy, IDisposable
    {
        private StEditor editor = null;
        /// <summary>
        /// Cached scan result; null means the next CreateNewFoldings call rescans.
        /// </summary>
        private List<NewFolding> lastresult = null;
        /// <summary>
        /// コンストラクター
        /// </summary>
        public BraceFoldingStrategy(StEditor _editor)
        {
            this.editor = _editor;
        }
        public void Dispose()
        {
            this.editor = null;
        }
        /// <summary>
        /// 直前のスキャン結果をクリアします
        /// </summary>
        public void InvalidateLastResult()
        {
            this.lastresult = null;
        }
        /// <summary>
        /// 構文ブロックごとに折りたたみを生成します
        /// </summary>
        /// <param name="document">折りたたみ対象</param>
        /// <param name="firstErrorOffset">常に-1を出力します</param>
        /// <returns>Collections.Generic.IEnumerable(Of NewFolding).</returns>
        public override IEnumerable<NewFolding> CreateNewFoldings(TextDocument document, out int firstErrorOffset)
        {
            firstErrorOffset = -1;
            if (this.lastresult != null) { return this.lastresult; }
            // This empty result and the one for a null Core are not cached, so a later call with a
            // Core present still scans.
            if (this.editor == null) { return new List<NewFolding>(); }
            var core = this.editor.Core;
            var chars = this.editor.CharList;
            if (core == null) { return new List<NewFolding>(); }
            this.lastresult = new List<NewFolding>();
            for (int iL = 0; iL < core.Objects.Count; iL++)
                this.GatherFoldings(this.lastresult, chars, core.Objects[iL]);
            return this.lastresult;
        }

        /// <summary>
        /// Children are visited for every object, foldable or not, so a block nested inside any
        /// object still gets its own folding, added after its parent's.
        /// </summary>
        protected void GatherFoldings(IList<NewFolding> list, IList<char> charlist, IStObject obj)
        {
            if (obj is IStIf || obj is IStWhile || obj is IStFor || obj is IStCase || obj is IStVariableGroup || obj is IStClass || obj is IStMethod)
            {
                var fld = new NewFolding();
                var sb = new StringBuilder();
                // The fold title is the object's text up to its first CR or LF, also stopped at
                // the end of charlist; for example "IF x THEN\r\n  y := 1;" gives "IF x THEN".
                for (int iL = obj.TextIndex; iL < obj.TextIndex + obj.TextLength && iL < charlist.Count; iL++)
                {
                    var c = charlist[iL];
                    if (c == '\r' || c == '\n') { break; }
                    sb.Append(c);
                }
                fld.StartOffset = obj.TextIndex;
                fld.EndOffset = obj.TextIndex + obj.TextLength;
                fld.Name = sb.ToString();
                list.Add(fld);
            }
            obj.ForEach((_sub) =>
            {
                this.GatherFoldings(list, charlist, _sub);
            });
        }
    }
}
