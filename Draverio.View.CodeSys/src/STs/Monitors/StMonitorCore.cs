/*
 * Splits a POU's source text into lines and builds, for each line, the ST objects that overlap it,
 * keyword highlight ranges and value windows. It then exposes one display row per line to a
 * virtualizing stack. The constructor first runs Initialize, which cuts Code at each '\n' and
 * calls CreateLine per line, and then InitializeShowLines, which wraps each line in a one-line
 * StMonitorShowLine. StMonitorLine.Gather walks the ST object tree recursively. It keeps objects
 * whose text range meets the line and places a value window after each name bound to a variable.
 * The stack reads rows through GetItem and CreateView, and IvChange raises Changed for its
 * listeners.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Monitors;
using Draverio.Common.Programs.CodeSys.STs;
using Draverio.Common.UI.Fonts;
using Draverio.Common.UI.VirStacks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

namespace Draverio.View.CodeSys.STs.Monitors
{
    public class StMonitorCore : Common.Programs.CodeSys.STs.IStMonitorCore, Common.UI.VirStacks.IMVirStackItemProvider
    {
        // ----------------
        // メンバの宣言と初期化

        #region Members

        // 親

        private IPou pou;

        // 行表示情報
        
        private List<StMonitorLine> lines;
        /// <summary>
        /// Rows handed to the stack; as built by InitializeShowLines, row y covers line y alone.
        /// </summary>
        private List<StMonitorShowLine> showlines;

        #endregion

        // ----------------
        // コンストラクタによる初期化

        #region Constructors

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public StMonitorCore(IPou _pou)
        {
            this.pou = _pou;

            this.lines = new List<StMonitorLine>();
            this.showlines = new List<StMonitorShowLine>();

            // Order matters: InitializeShowLines makes one row per entry in lines, so lines must
            // already be filled.
            this.Initialize();
            this.InitializeShowLines();
        }

        #endregion

        // ----------------
        // プロパティ

        #region Properties

        /// <summary>
        /// 親を取得します。
        /// </summary>
        public IPou Pou
        {
            get { return this.pou; }
        }

        /// <summary>
        /// 行を取得します。
        /// </summary>
        public IList<StMonitorLine> Lines
        {
            get { return this.lines; }
        }

        /// <summary>
        /// 表示行を取得します。
        /// </summary>
        public IList<StMonitorShowLine> ShowLines
        {
            get { return this.showlines; }
        }

        /// <summary>
        /// 表示列数
        /// </summary>
        public int XCount
        {
            // A single column, which is why GetItem ignores x.
            get { return 1; }
        }

        /// <summary>
        /// 表示行数
        /// </summary>
        public int YCount
        {
            // One stack row per show line.
            get { return this.showlines.Count(); }
        }

        /// <summary>
        /// 表示幅固定フラグ
        /// </summary>
        public bool IsItemWidthUniform
        {
            get { return false; }
        }

        /// <summary>
        /// 表示高さ固定フラグ
        /// </summary>
        public bool IsItemHeightUniform
        {
            get { return false; }
        }

        /// <summary>
        /// 表示幅
        /// </summary>
        public double ItemWidth
        {
            get { return 320; }
        }

        /// <summary>
        /// 表示高さ
        /// </summary>
        public double ItemHeight
        {
            get { return 15; }
        }

        #endregion

        // ----------------
        // メソッド

        #region Methods

        /// <summary>
        /// 表示要素を取得する処理
        /// </summary>
        public object GetItem(int x, int y)
        {
            // Out-of-range rows yield null instead of throwing.
            if (y < 0) { return null; }
            if (y >= this.showlines.Count()) { return null; }
            return this.showlines[y];
        }

        /// <summary>
        /// 表示の作成
        /// </summary>
        public UIElement CreateView()
        {
            // Each call returns a new line view, which builds its content once its DataContext is
            // set to a StMonitorShowLine.
            return new StMonitorLineView();
        }

        /// <summary>
        /// 表示の変更通知
        /// </summary>
        public void NotifyView(UIElement view, int x, int y)
        {
        }

        /// <summary>
        /// 表示の破棄
        /// </summary>
        public void DisposeView(UIElement view)
        {
        }

        #endregion

        // ----------------
        // イベント

        #region Events

        /// <summary>
        /// 表示要素の数が変化したときに発生するイベントです。
        /// </summary>
        public event MVirStackEventHandler Changed;

        /// <summary>
        /// 表示要素の数を変更したことを通知する処理
        /// </summary>
        public void IvChange()
        {
            // Raised only when there are subscribers, since invoking a null delegate would throw.
            if (this.Changed != null)
            {
                this.Changed(this, new MVirStackEventArgs());
            }
        }      

        #endregion

        // ----------------
        // 初期化

        #region Initialize

        protected void Initialize()
        {
            // Cuts Code at each '\n' into spans that exclude the newline. For example, "A\nBC"
            // gives spans (0,1) and (2,2). A trailing newline adds no empty last line, "\n\n"
            // yields zero-length lines, and empty code yields none.
            string code = this.pou.Code;
            int start = 0;
            // Starts empty so that the line numbers CreateLine assigns begin at 0.
            this.lines.Clear();
            for (int i = 0; i < code.Length; i++)
            {
                if (code[i] == '\n')
                {
                    CreateLine(start, i - start);
                    start = i + 1;
                }
            }
            if (start < code.Length)
            {
                CreateLine(start, code.Length - start);
            }
        }

        /// <summary>
        /// コードそのままの表示を初期化します。
        /// </summary>
        protected void InitializeShowLines()
        {
            this.showlines.Clear();
            for (int y = 0; y < this.lines.Count(); y++)
            {
                // Row y starts at line y with count 1; StMonitorLineView and the viewport only
                // draw or read value windows for rows whose count is 1.
                StMonitorShowLine showline = new StMonitorShowLine(this, y, 1);
                this.showlines.Add(showline);
            }
        }

        /// <summary>
        /// Builds the StMonitorLine for the span [index, index+length) of Code, lets Gather attach
        /// overlapping ST objects and value windows, and adds keyword highlights. All positions
        /// stored are absolute offsets into Code, not offsets within the line.
        /// </summary>
        protected void CreateLine(int index, int length)
        {
            StMonitorLine line = new StMonitorLine(
                this,
                this.lines.Count(),
                index,
                length);

            // The line's own text, used only for the keyword scan below.
            string code = this.pou.Code.SafeSub(index, length);
            StringBuilder sb = new StringBuilder();
            // tind is the absolute Code offset where the word being collected in sb began.
            int tind = index;

            // Added before gathering; its LineNumber was already fixed from the count before this
            // add.
            this.lines.Add(line);

            // Every top-level ST object is offered, and Gather drops those that don't meet this
            // line.
            foreach (IStObject st in this.pou.StObjects)
            {
                line.Gather(st);
            }

            // Letters, digits and '_' form a word; any other character ends it, and the word is
            // upper-cased before lookup, so keyword matching ignores case. For example, if IF and
            // THEN are in the set, "IF x THEN" at offset 10 gives highlights (10,2) and (15,4).
            for (int i = 0; i < code.Length; i++)
            {
                if (char.IsLetterOrDigit(code[i]) || code[i] == '_')
                {
                    sb.Append(code[i]);
                }
                else
                {
                    if (PouView.ST_Keywords.Contains(sb.ToString().ToUpper()))
                    {
                        StHighlight hl = new StHighlight(tind, sb.Length);
                        hl.Foreground = PouView.ST_KeywordForeground;
                        hl.FontWeight = PouView.ST_KeywordFontWeight;
                        line.HlList.Add(hl);
                    }
                    sb.Clear();
                    // The next word begins just after the separator; adding index turns the loop
                    // position into an absolute offset.
                    tind = index + i + 1;
                }
            }
            // A word that reaches the end of the line has no separator after it, so it is checked
            // once more here.
            if (PouView.ST_Keywords.Contains(sb.ToString().ToUpper()))
            {
                StHighlight hl = new StHighlight(tind, sb.Length);
                hl.Foreground = PouView.ST_KeywordForeground;
                hl.FontWeight = PouView.ST_KeywordFontWeight;
                line.HlList.Add(hl);
            }
        }

        #endregion
    }

    /// <summary>
    /// One source line's span in Code plus what is drawn on it: overlapping ST objects, keyword
    /// highlights and value windows. The lists are filled by StMonitorCore.CreateLine and then read
    /// by StMonitorLineView and the viewport.
    /// </summary>
    public class StMonitorLine
    {
        // ----------------
        // メンバの宣言と初期化

        #region Members

        // 親

        private StMonitorCore parent;

        // 解析情報

        private int linenumber;
        /// <summary>
        /// Absolute offset in Code of the line's first character; length excludes the '\n'.
        /// </summary>
        private int index;
        private int length;
        private List<IStObject> stlist;
        private List<StHighlight> hllist;
        /// <summary>
        /// Value windows in the order Gather reaches names; StMonitorLineView walks this list in
        /// order, drawing the text up to each window's Index before the window.
        /// </summary>
        private List<StMonitorValueWindow> vwlist;

        #endregion

        // ----------------
        // コンストラクタ

        #region Constructors

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public StMonitorLine(StMonitorCore _parent, int _linenumber, int _index, int _length)
        {
            this.parent = _parent;
            this.linenumber = _linenumber;
            this.index = _index;
            this.length = _length;

            this.stlist = new List<IStObject>();
            this.hllist = new List<StHighlight>();
            this.vwlist = new List<StMonitorValueWindow>();
        }

        #endregion

        // ----------------
        // プロパティ

        #region Properties

        /// <summary>
        /// 親を取得します。
        /// </summary>
        public StMonitorCore Parent
        {
            get { return this.parent; }
        }

        /// <summary>
        /// 行番号
        /// </summary>
        public int LineNumber
        {
            get { return this.linenumber; }
        }

        /// <summary>
        /// 添字
        /// </summary>
        public int Index
        {
            get { return this.index; }
        }

        /// <summary>
        /// 文字列長さ
        /// </summary>
        public int Length
        {
            get { return this.length; }
        }

        /// <summary>
        /// IStを取得します。
        /// </summary>
        public IList<IStObject> StList
        {
            get { return this.stlist; }
        }

        /// <summary>
        /// ハイライトリストを取得します。
        /// </summary>
        public IList<StHighlight> HlList
        {
            get { return this.hllist; }
        }

        /// <summary>
        /// 表示ウインドウリストを取得します。
        /// </summary>
        public IList<StMonitorValueWindow> VwList
        {
            get { return this.vwlist; }
        }

        #endregion

        // ----------------
        // メソッド

        #region Methods

        /// <summary>
        /// ST要素を集める処理
        /// </summary>
        public void Gather(IStObject stobject)
        {
            // Null is ignored, so the branches below pass parts such as Condition or Step without
            // checking.
            if (stobject == null) { return; }

            // この範囲外のときは収集しない。
            if (stobject.TextIndex > this.index + this.length - 1) { return; }
            // With the check above, this keeps an object only if the inclusive ranges meet. For
            // example, a line at (10,5) covers 10..14, so an object at 14 of length 3 is kept and
            // one at 15 is not.
            if (stobject.TextIndex + stobject.TextLength - 1 < this.index) { return; }
            // A parent is added before its children, and each child is filtered on its own, so a
            // statement spanning several lines contributes only its parts that touch this line.
            this.stlist.Add(stobject);

            // Parts are visited in the order they appear in ST text: REPEAT's body comes before
            // its UNTIL condition, and FOR's iterator, start, end and step come before its body.
            // This puts value windows in left-to-right order.
            if (stobject is IStIf)
            {
                IStIf stif = (IStIf)stobject;
                for (int i = 0; i < stif.Count; i++)
                {
                    this.Gather(stif[i]);
                }
            }
            else if (stobject is IStIfCase)
            {
                IStIfCase stifcase = (IStIfCase)stobject;
                this.Gather(stifcase.Condition);
                for (int i = 0; i < stifcase.Count; i++)
                {
                    this.Gather(stifcase[i]);
                }
            }
            else if (stobject is IStWhile)
            {
                IStWhile stwhile = (IStWhile)stobject;
                this.Gather(stwhile.Condition);
                for (int i = 0; i < stwhile.Count; i++)
                {
                    this.Gather(stwhile[i]);
                }
            }
            else if (stobject is IStRepeat)
            {
                IStRepeat strepeat = (IStRepeat)stobject;
                for (int i = 0; i < strepeat.Count; i++)
                {
                    this.Gather(strepeat[i]);
                }
                this.Gather(strepeat.Condition);
            }
            else if (stobject is IStFor)
            {
                IStFor stfor = (IStFor)stobject;
                this.Gather(stfor.Iterator);
                this.Gather(stfor.Start);
                this.Gather(stfor.End);
                this.Gather(stfor.Step);
                for (int i = 0; i < stfor.Count; i++)
                {
                    this.Gather(stfor[i]);
                }
            }
            else if (stobject is IStCase)
            {
                IStCase stcase = (IStCase)stobject;
                this.Gather(stcase.EnterValue);
                for (int i = 0; i < stcase.Count; i++)
                {
                    this.Gather(stcase[i]);
                }
            }
            else if (stobject is IStCaseOf)
            {
                IStCaseOf stcaseof = (IStCaseOf)stobject;
                for (int i = 0; i < stcaseof.Conditions.Count; i++)
                {
                    this.Gather(stcaseof.Conditions[i]);
                }
                for (int i = 0; i < stcaseof.Count; i++)
                {
                    this.Gather(stcaseof[i]);
                }
            }
            else if (stobject is IStName)
            {
                // Tested before IStExpr, because a name is also an IStExpr (it is passed as one to
                // the window) and would otherwise never get a window. A bound name at 20 of length
                // 3 gets a window at 23; unbound names get none.
                IStName sta = (IStName)stobject;
                if (sta.Variable != null)
                {
                    ICsMonitorObject mon = sta.Variable.Monitor;
                    StMonitorValueWindow vw = new StMonitorValueWindow(
                        sta.TextIndex + sta.TextLength,
                        sta,
                        mon);
                    this.vwlist.Add(vw);
                }
            }
            else if (stobject is IStExpr)
            {
                // Other expressions are walked through their operands; object types with no branch
                // here are kept in StList but not walked.
                IStExpr stexpr = (IStExpr)stobject;
                for (int i = 0; i < stexpr.Count; i++)
                {
                    this.Gather(stexpr[i]);
                }
            }
        }

        #endregion
    }
}
