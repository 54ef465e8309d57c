/*
 * Wraps an existing DocumentPaginator to add page headers and footers and to fill in catalog page
 * numbers before printing. Size, count and source queries pass straight through to the wrapped
 * paginator. The first time page 0 is requested, MarkPageAll pulls every page from the wrapped
 * paginator and walks each page's content tree through MarkPage and MarkPageDown. That walk finds
 * the page on which each catalog view's element is first reached, and the numbers are written back
 * to the views. GetPage then stacks an optional header visual, the original page visual and an
 * optional footer visual, with texts taken from the layout settings after macro expansion in
 * GetText and MacroPass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

using System.Threading;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

using Draverio.Common;
using Draverio.Common.Properties;
using Draverio.Common.UI.Fonts;

using Draverio.Common.Printers.HelpDocs;


namespace Draverio.Printers.HelpDocs
{
    public class HDDocumentPaginator : DocumentPaginator
    {

        /// <summary>
        /// The wrapped paginator; every page and layout query is forwarded to it.
        /// </summary>
        private DocumentPaginator
            origin;
        private HDPrinter
            printer;
        private HDParams
            hdparams;
        /// <summary>
        /// pagemarked makes the marking pass, which overwrites element Tags, run only once per
        /// paginator; markedpagecount is the number of pages that pass collected and stays 0 until
        /// then.
        /// </summary>
        private bool
            pagemarked;
        private int
            markedpagecount;

        /// <summary>
        /// A single static 1-unit black pen draws the header and footer rules for every paginator.
        /// </summary>
        public static Pen
            LinePen = new Pen(Brushes.Black, 1.0);


        /// <summary>
        /// _printer may be null, since MarkPageAll checks it before use; _hdparams is read in
        /// GetPage and the header and footer builders without a null check.
        /// </summary>
        public HDDocumentPaginator(
            DocumentPaginator _origin,
            HDPrinter _printer,
            HDParams _hdparams)
        {
            this.origin = _origin;
            this.printer = _printer;
            this.hdparams = _hdparams;
            this.pagemarked = false;
        }



        public override bool IsPageCountValid
        {
            get { return this.origin.IsPageCountValid; }
        }
        public override int PageCount
        {
            get { return this.origin.PageCount; }
        }
        public override Size PageSize
        {
            get { return this.origin.PageSize; }
            // Setting the size changes the wrapped paginator directly, as this class keeps no
            // layout of its own.
            set { this.origin.PageSize = value; }
        }
        public override IDocumentPaginatorSource Source
        {
            get { return this.origin.Source; }
        }



        /// <summary>
        /// Resets progress before the wrapped paginator counts pages; when App.Waitor is null no
        /// progress is shown.
        /// </summary>
        public override void ComputePageCount()
        {
            App.Waitor?.ChangeProgressValue(0.0);
            App.Waitor?.ChangeMessage("正在计算纸张数量。");
            this.origin.ComputePageCount();
        }
        public override DocumentPage GetPage(int pagenumber)
        {
            // Progress is computed before marking, so the very first request for page 0 reports 0;
            // afterwards, with 40 marked pages, index 9 reports (9 + 1) * 100 / 40 = 25.
            App.Waitor?.ChangeProgressValue(this.markedpagecount > 0 ? (pagenumber + 1) * 100.0 / this.markedpagecount : 0.0);
            App.Waitor?.ChangeMessage(string.Format(Resources.Format_PrintPage_0PageNumber_1PageCount, pagenumber, this.markedpagecount));
            
            // Marking runs on the first page-0 request because every catalog number must be known
            // before any catalog page is rendered; later requests skip it through pagemarked.
            if (pagenumber == 0 && !this.pagemarked)
                this.MarkPageAll();

            DocumentPage
                dp_origin   = this.origin.GetPage(pagenumber);
            ContainerVisual
                contaner    = new ContainerVisual();
            HDLayoutParams
                hdlayout = this.hdparams.Layout;

            // Visuals are added header, original, footer, and the result keeps the original size,
            // bleed box and content box, so the header and footer drawn just outside the content
            // box fall in the page margins.
            if (hdlayout.UsedPageTop)
            {
                Visual pagetop  = this.GetPageTop(pagenumber, dp_origin);
                contaner.Children.Add(pagetop);
            }

            //原页面
            contaner.Children.Add(dp_origin.Visual);

            if (hdlayout.UsedPageBottom)
            {
                Visual pagebottom   = this.GetPageBottom(pagenumber, dp_origin);
                contaner.Children.Add(pagebottom);
            }
            return new DocumentPage(contaner, dp_origin.Size, dp_origin.BleedBox, dp_origin.ContentBox);
        }



        /// <summary>
        /// Pulls pages by increasing index until one has a null Visual, treating that as the end.
        /// Any exception while collecting, including the one raised when a 1001st page arrives, is
        /// caught and shown as an error, and marking continues with the pages gathered so far.
        /// Pages are marked in ascending order. Because MarkPageDown keeps the first number stored
        /// for each view, each catalog view ends with the earliest page its element was reached on.
        /// </summary>
        protected void MarkPageAll()
        {
            List<DocumentPage>
                pages = new List<DocumentPage>();
            Dictionary<HDCatalogView, int>
                levelsets = new Dictionary<HDCatalogView, int>();

            try
            {
                while (true)
                {
                    int count = pages.Count();

                    App.Waitor?.ChangeMessage(string.Format(Resources.Format_MarkPage_0PageNumber, count));
                    DocumentPage dp = this.origin.GetPage(count);

                    // 最后一页，必然被填充为空页面
                    if (dp.Visual == null)
                        break;

                    if (pages.Count() >= 1000)
                        throw new Exception(Resources.Message_MaxinumPageCount);

                    pages.Add(dp);
                }
            }
            catch (Exception ex)
            {
                App.MW.ShowUnder(ex.Message, Common.MessageBoxs.Enum_MessageBoxIcon.Error);
            }


            for(int i=0; i<pages.Count(); i++)
                this.MarkPage(i, pages[i], levelsets);

            // Assigning PageNumber triggers HDCatalogView.Update, which writes the number into the
            // catalog row; doing it after all pages are walked sets each view once.
            foreach (KeyValuePair<HDCatalogView, int> kvp in levelsets)
                kvp.Key.PageNumber = kvp.Value;

            // The printer is notified only after the catalog numbers are in place.
            if (this.printer != null)
                this.printer.MarkDirectoryPage();

            this.pagemarked = true;
            this.markedpagecount = pages.Count();
        }
        /// <summary>
        /// 在DocumentPage对象中获取DependentMax并标记目录页码。
        /// </summary>
        /// <param name="pagenumber">当前页码。</param>
        /// <param name="page">页实体。</param>
        /// <param name="levelsets">将标记指向目录的视图。</param>
        internal void MarkPage(int pagenumber, DocumentPage page, Dictionary<HDCatalogView, int> levelsets)
        {
            // DependentMax is not a public member of DocumentPage, so it is looked up by name
            // among the runtime properties of the page's concrete type. If no such property
            // exists, or it holds no TextPointer, the page contributes nothing.
            foreach (PropertyInfo pi in page.GetType().GetRuntimeProperties())
            {
                if (pi.Name.Equals("DependentMax"))
                {
                    TextPointer
                        tmax    = pi.GetValue(page) as TextPointer;

                    if (tmax == null)
                        return;

                    // The walk starts at the root FlowDocument and uses tmax as a cutoff: content
                    // starting after it is left for later pages.
                    FlowDocument fd = tmax.Parent.FindAncestor<FlowDocument>();

                    this.MarkPageDown(pagenumber, fd, tmax, false, levelsets);
                    break;
                }
            }

        }
        /// <summary>
        /// 向下递归标记第一个出现于列表中的视图
        /// </summary>
        /// <param name="pagenumber">当前页码</param>
        /// <param name="fce">正在递归到的FCE</param>
        /// <param name="tp">TextPointer对象，作为谓词。</param>
        /// <param name="isfull">确定是否正在全部向下递归，否则正在以谓词作为判断条件向下递归。</param>
        /// <param name="levelsets">用于存储设置页码的对象</param>
        /// <returns>此值返回 true 时退出递归。只有谓词已经向下递归完毕才允许退出递归。</returns>
        internal bool MarkPageDown(int pagenumber, FrameworkContentElement fce, TextPointer tp, bool isfull, Dictionary<HDCatalogView, int> levelsets)
        {
            // Walks a container from right to left up to tp. Children starting after tp are
            // skipped, the child holding tp is walked in partial mode, and the children before it
            // are walked in full mode, which tags each visited element as handled. Returns true
            // only on meeting an element tagged on an earlier page, so the caller stops because
            // everything before it was handled then. Only Paragraph, Section and FlowDocument are
            // descended; other elements are recorded or tagged but their contents are not visited.
            if (fce == null)
                return false;

            // An element tagged by an earlier page's full walk ends this branch and tells the
            // caller to stop.
            if (fce.Tag is HDDocumentPageMarkHandled)
                return true;

            // Only the first page to reach a view is stored; a view met again in partial mode on a
            // later page keeps its earlier number.
            if (fce.Tag is HDCatalogView)
            {
                HDCatalogView
                    hdcview = (HDCatalogView)fce.Tag;

                if (!levelsets.ContainsKey(hdcview))
                    levelsets.Add(hdcview, pagenumber + 1);
            }
            // Tagging comes after the view check, so a view held in Tag is recorded before the Tag
            // is replaced. Elements visited in partial mode stay untagged because they continue
            // onto the next page.
            if (isfull)
                fce.Tag = new HDDocumentPageMarkHandled();

            // 判断
            if (fce is Paragraph)
            {
                Paragraph par = (Paragraph)fce;
                int count = par.Inlines.Count;
                bool mark = true;


                // Example with five inlines and tp inside the third: inlines 0 to 2 start at or
                // before tp and inline 3 starts after it, so the scan stops at count 3. The loop
                // below then visits index 2 partially and indices 1 and 0 fully. In full mode
                // count stays at Inlines.Count and every inline is visited.
                if (!isfull)
                    // 先找到谓词位于哪一个Inline上
                    for (count = 0; count < par.Inlines.Count; count++)
                        if (par.Inlines.ElementAt(count).ContentStart.GetOffsetToPosition(tp) < 0)
                            break;

                for (count--; count >= 0; count--)
                {
                    Inline inline = par.Inlines.ElementAt(count);

                    //如果是签入检测则：;如果已经签入且mark为真，说明当前的Inline已经首先签入检测，即谓词已完结，停止向下递归
                    //如果是完全向下递归检测，则：;如果已经签入，mark必然为假，此时检测所有Inline，忽视mark
                    if (this.MarkPageDown(pagenumber, inline, tp, isfull || !mark, levelsets))
                        break;

                    // mark is true only for the first child visited, the one holding tp; after it,
                    // isfull || !mark sends every earlier child down in full mode.
                    mark = false;
                }

            }
            else if (fce is Section)
            {
                Section sec = (Section)fce;
                int count = sec.Blocks.Count;
                bool mark = true;


                if (!isfull)
                    // 先找到谓词位于哪一个Block上
                    for (count = 0; count < sec.Blocks.Count; count++)
                        if (sec.Blocks.ElementAt(count).ContentStart.GetOffsetToPosition(tp) < 0)
                            break;

                // A true result from a block means it was handled on an earlier page, so the
                // blocks before it need no visit.
                for (count--; count >= 0; count--)
                {
                    Block block = sec.Blocks.ElementAt(count);

                    //如果是签入检测则：;如果已经签入且mark为真，说明当前的Block已经首先签入检测，即谓词已完结，停止向下递归
                    //如果是完全向下递归检测，则：;如果已经签入，mark必然为假，此时检测所有Block，忽视mark
                    if (this.MarkPageDown(pagenumber, block, tp, isfull || !mark, levelsets))
                        break;

                    mark = false;
                }

            }
            else if (fce is FlowDocument)
            {
                FlowDocument doc = (FlowDocument)fce;
                int count = doc.Blocks.Count;
                bool mark = true;


                // Same scan as for sections, applied to the document's top-level blocks.
                if (!isfull)
                    // 先找到谓词位于哪一个Block上
                    for (count = 0; count < doc.Blocks.Count; count++)
                        if (doc.Blocks.ElementAt(count).ContentStart.GetOffsetToPosition(tp) < 0)
                            break;

                for (count--; count >= 0; count--)
                {
                    Block block = doc.Blocks.ElementAt(count);

                    //如果是签入检测则：;如果已经签入且mark为真，说明当前的Block已经首先签入检测，即谓词已完结，停止向下递归
                    //如果是完全向下递归检测，则：;如果已经签入，mark必然为假，此时检测所有Block，忽视mark
                    if (this.MarkPageDown(pagenumber, block, tp, isfull || !mark, levelsets))
                        break;

                    mark = false;
                }
            }

            // Reached after walking, or at once for element types not handled above; false lets
            // the caller go on with earlier siblings.
            return false;
        }



        /// <summary>
        /// 生成页顶部分视图
        /// </summary>
        /// <param name="pagenumber">页码</param>
        /// <param name="page">页实体</param>
        /// <returns>生成的视图</returns>
        protected Visual GetPageTop(int pagenumber, DocumentPage page)
        {
            // Draws the header upward from a rule 4 units above the content box: the row of 1
            // texts sits just above the rule and the row of 0 texts above that. A row is drawn
            // only if its left or right text is non-empty, so an empty row 1 lets row 0 sit
            // directly on the rule. Example: content top 96 and text height 16 put the rule at 92,
            // row 1 at 74 and row 0 at 56.
            DrawingVisual dv = new DrawingVisual();
            HDLayoutParams layout = this.hdparams.Layout;

            double x = page.ContentBox.Left;
            double y = page.ContentBox.Top - 4.0;

            using (DrawingContext dc = dv.RenderOpen())
            {
                dc.DrawLine(HDDocumentPaginator.LinePen,
                    new Point(x, y),
                    new Point(page.ContentBox.Right, y));

                if (!string.IsNullOrEmpty(layout.PageTopLeftText1) || !string.IsNullOrEmpty(layout.PageTopRightText1))
                {
                    FormattedText left = this.GetText(pagenumber, page, layout.PageTopLeftText1);
                    FormattedText right = this.GetText(pagenumber, page, layout.PageTopRightText1);

                    // Both texts start at the content box's left edge and span its full width, so
                    // alignment alone places one on the left and one on the right; the one-line
                    // cap keeps long text from wrapping.
                    left.TextAlignment = TextAlignment.Left;
                    left.MaxTextWidth = page.ContentBox.Width;
                    left.MaxLineCount = 1;
                    right.TextAlignment = TextAlignment.Right;
                    right.MaxTextWidth = page.ContentBox.Width;
                    right.MaxLineCount = 1;

                    dc.DrawText(left, new Point(x, y - left.Height - 2.0));
                    dc.DrawText(right, new Point(x, y - right.Height - 2.0));

                    y = y - Math.Max(left.Height, right.Height) - 2.0;
                }

                if (!string.IsNullOrEmpty(layout.PageTopLeftText0) || !string.IsNullOrEmpty(layout.PageTopRightText0))
                {
                    FormattedText left = this.GetText(pagenumber, page, layout.PageTopLeftText0);
                    FormattedText right = this.GetText(pagenumber, page, layout.PageTopRightText0);

                    left.TextAlignment = TextAlignment.Left;
                    left.MaxTextWidth = page.ContentBox.Width;
                    left.MaxLineCount = 1;
                    right.TextAlignment = TextAlignment.Right;
                    right.MaxTextWidth = page.ContentBox.Width;
                    right.MaxLineCount = 1;

                    dc.DrawText(left, new Point(x, y - left.Height - 2.0));
                    dc.DrawText(right, new Point(x, y - right.Height - 2.0));

                    y = y - Math.Max(left.Height, right.Height) - 2.0;
                }

            }

            return dv;
        }
        /// <summary>
        /// 生成页底部分视图
        /// </summary>
        /// <param name="pagenumber">页码</param>
        /// <param name="page">页实体</param>
        /// <returns>生成的视图</returns>
        protected Visual GetPageBottom(int pagenumber, DocumentPage page)
        {
            // The footer mirrors the header: a rule 4 units below the content box and one row of
            // left, centred and right text 2 units under it. Unlike the header rows, this row is
            // always drawn, and empty texts simply show nothing.
            DrawingVisual dv = new DrawingVisual();
            HDLayoutParams layout = this.hdparams.Layout;

            double x = page.ContentBox.Left;
            double y = page.ContentBox.Bottom + 4.0;

            using (DrawingContext dc = dv.RenderOpen())
            {
                dc.DrawLine(HDDocumentPaginator.LinePen,
                    new Point(x, y),
                    new Point(page.ContentBox.Right, y));

                FormattedText left = this.GetText(pagenumber, page, layout.PageBottomLeftText);
                FormattedText middle = this.GetText(pagenumber, page, layout.PageBottomMiddleText);
                FormattedText right = this.GetText(pagenumber, page, layout.PageBottomRightText);

                left.TextAlignment = TextAlignment.Left;
                left.MaxTextWidth = page.ContentBox.Width;
                left.MaxLineCount = 1;
                middle.TextAlignment = TextAlignment.Center;
                middle.MaxTextWidth = page.ContentBox.Width;
                middle.MaxLineCount = 1;
                right.TextAlignment = TextAlignment.Right;
                right.MaxTextWidth = page.ContentBox.Width;
                right.MaxLineCount = 1;

                dc.DrawText(left, new Point(x, y + 2.0));
                dc.DrawText(middle, new Point(x, y + 2.0));
                dc.DrawText(right, new Point(x, y + 2.0));
            }

            return dv;
        }
        /// <summary>
        /// 根据指定的字符串并执行宏的解释，以取得最后一级的可输出字符串
        /// </summary>
        /// <param name="pagenumber">页码</param>
        /// <param name="page">页实体</param>
        /// <param name="text">字符串</param>
        /// <returns>输出字符串</returns>
        protected FormattedText GetText(int pagenumber, DocumentPage page, string text)
        {
            // Null becomes empty so MacroPass can index the string; the font is the application's
            // print header and footer setting, shaped with the current UI culture.
            if (text == null)
                text = string.Empty;

            text        = this.MacroPass(pagenumber, page, text);

            Common.UI.Fonts.FontUnit
                fu      = App.FS[
                    Enum_FontUsage.PrintHeaderAndTailer, 
                    Enum_FontStatus.Normal];
            FormattedText
                result  = new FormattedText(
                    text,
                    Thread.CurrentThread.CurrentUICulture,
                    FlowDirection.LeftToRight,
                    fu.Typeface,
                    fu.FontSize,
                    fu.Foreground);

            return result;
        }

        /// <summary>
        /// 通过宏替换
        /// </summary>
        /// <param name="pagenumber">页面码</param>
        /// <param name="page">页面实体</param>
        /// <param name="text">页面文本</param>
        /// <returns>替换后文本</returns>
        protected string MacroPass(int pagenumber, DocumentPage page, string text)
        {
            // Copies text while expanding <%Name%> macros: "<%" switches into macro mode,
            // characters collect in macro, and "%>" ends it and appends the expansion. Only
            // PageNumber is expanded, as the zero-based index plus one; any other name expands to
            // nothing, so "<%Title0%>" yields an empty string in this method. Example: "Page
            // <%PageNumber%>" at index 4 gives "Page 5". A macro still open at the end is dropped
            // along with its "<%".
            StringBuilder
                result  = new StringBuilder();
            StringBuilder
                macro   = new StringBuilder();
            bool
                mode    = false;

            for (int i = 0; i < text.Length; i++)
            {
                // Both markers need a following character, so a '<' or '%' in the last position is
                // always copied as an ordinary character.
                if ((i + 1) < text.Length)
                {
                    // The mode checks make a "<%" inside a macro part of the name rather than a
                    // new opener, and a "%>" outside a macro plain text.
                    if (text[i] == '<' && text[i + 1] == '%' && !mode)
                    {
                        mode = true;
                        i++;
                        continue;
                    }
                    if (text[i] == '%' && text[i + 1] == '>' && mode)
                    {
                        switch (macro.ToString())
                        {
                            case "PageNumber":
                                result.Append(pagenumber + 1);
                                break;
                        }

                        mode = false;
                        i++;
                        macro.Clear();
                        continue;
                    }
                }

                (mode ? macro : result).Append(text[i]);
            }

            return result.ToString();
        }
    }
    /// <summary>
    /// Stored in an element's Tag once MarkPageDown has fully walked it; only its type carries
    /// meaning, so it has no members.
    /// </summary>
    public class HDDocumentPageMarkHandled
    {
        public HDDocumentPageMarkHandled()
        { }
    }
}
