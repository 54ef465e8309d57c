using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Draverio.Common.Printers.HelpDocs;
using Draverio.MarkDown.Core;

namespace Draverio.MarkDown.View
{
    /// <summary>
    /// Writes a translated MMDParagraph tree into a FlowDocument as blocks: sections for quotes
    /// and headed paragraphs, paragraphs for text lines, tables, code boxes (line by line, so a
    /// box can be continued as its lines arrive), images and program views from the Provider.
    /// </summary>
    public class MMDPrinter : IDisposable
    {
        /// <summary>
        /// Font size of a heading by its level (1 to 4); deeper levels take the last.
        /// </summary>
        public static double[] Capital_FontSizes = new double[] { 24.0, 20.0, 17.0, 15.0 };

        private IHDParams para;
        // How many lines of each code box are already in its table.
        private Dictionary<MMDCodeBox, int> subdones = new Dictionary<MMDCodeBox, int>();

        /// <summary>
        /// A printer for help documents, laid out by the print parameters.
        /// </summary>
        public MMDPrinter(IHDParams _para)
        {
            this.para = _para;
        }

        /// <summary>
        /// A printer for the page of a markdown view: the view's provider, and its file's folder for
        /// relative images.
        /// </summary>
        public MMDPrinter(MMarkDown view)
        {
            this.Provider = view.Provider;
            if (!string.IsNullOrEmpty(view.Url)) this.CurrentDirectory = Path.GetDirectoryName(view.Url);
        }

        public IHDParams Para { get { return para; } }

        /// <summary>
        /// Set by the AI chats' panes: the document is an answer of the chats.
        /// </summary>
        public bool IsAIChats { get; set; }

        /// <summary>
        /// Makes the tables of EXCEL macros and the views of program blocks.
        /// </summary>
        public IMMarkDownProvider Provider { get; set; }

        /// <summary>
        /// Set as Tag of the first block the next Convert writes (the catalog entry of the topic,
        /// which the paginator looks for), then cleared.
        /// </summary>
        public object TitleTag { get; set; }

        /// <summary>
        /// Folder that relative image paths start from.
        /// </summary>
        public string CurrentDirectory { get; set; }

        public void Dispose()
        {
            subdones.Clear();
            this.Provider = null;
            this.TitleTag = null;
        }

        /// <summary>
        /// Writes the items of paragraph into blocks, or into the document's own blocks when
        /// blocks is null.
        /// </summary>
        public void Convert(FlowDocument flowdoc, MMDParagraph paragraph, BlockCollection blocks)
        {
            if (paragraph == null) return;
            blocks = blocks ?? flowdoc.Blocks;
            foreach (var item in paragraph.Items.ToList())
            {
                Block block = ConvertItem(flowdoc, item);
                if (block == null) continue;
                if (TitleTag != null)
                {
                    block.Tag = TitleTag;
                    TitleTag = null;
                }
                blocks.Add(block);
            }
        }

        /// <summary>
        /// The block of one item, or null when it writes nothing.
        /// </summary>
        protected Block ConvertItem(FlowDocument flowdoc, MMDInline item)
        {
            if (item is MMDParagraph)
                return ConvertParagraph(flowdoc, (MMDParagraph)item);
            if (item is MMDTable)
                return ConvertTable((MMDTable)item);
            if (item is MMDCodeBox)
            {
                var table = new Table();
                LoadParams(flowdoc, (MMDCodeBox)item, table);
                ContinueCodeBox(flowdoc, (MMDCodeBox)item, table);
                return table;
            }
            if (item is MMDImage)
                return ConvertImage(flowdoc, (MMDImage)item);
            if (item is MMDProg)
                return Provider?.GetLadView((MMDProg)item, para != null ? Enum_MMarkDownAttributes.PrinterMaps : Enum_MMarkDownAttributes.None);
            if (item is MMDSeperator)
                return new Paragraph() { BorderBrush = Brushes.Gray, BorderThickness = new Thickness(0, 0, 0, 1), Margin = new Thickness(0, 4, 0, 4) };
            if (item is MMDParagraphInterval)
                return new Paragraph() { Margin = new Thickness(0, 4, 0, 4) };
            if (item is MMDTPObject)
                return ConvertTPObject(flowdoc, (MMDTPObject)item);
            if (item is MMDTextLine)
                return ConvertTextLine((MMDTextLine)item);
            return null;
        }

        /// <summary>
        /// A quote deeper than its parent gets the quote border and background.
        /// </summary>
        protected Block ConvertParagraph(FlowDocument flowdoc, MMDParagraph paragraph)
        {
            var section = new Section();
            if (paragraph.Reference > (paragraph.Parent?.GetReferenceLevel() ?? 0))
            {
                section.BorderBrush = MMDParagraph.Reference_BorderBrush;
                section.BorderThickness = MMDParagraph.Reference_BorderThickness;
                section.Background = MMDParagraph.Reference_Background;
                section.Padding = MMDParagraph.Reference_Padding;
            }
            else
            {
                section.BorderBrush = MMDParagraph.Paragraph_BorderBrush;
                section.BorderThickness = MMDParagraph.Paragraph_BorderThickness;
                section.Background = MMDParagraph.Paragraph_Background;
                section.Padding = MMDParagraph.Paragraph_Padding;
            }
            Convert(flowdoc, paragraph, section.Blocks);
            return section;
        }

        /// <summary>
        /// A heading is bold at its level's size; a numbered line starts "3. ", a bullet "• ".
        /// </summary>
        protected Block ConvertTextLine(MMDTextLine line)
        {
            var p = new Paragraph() { Margin = new Thickness(0, 2, 0, 2) };
            if (line.Capital > 0)
            {
                p.FontSize = Capital_FontSizes[Math.Min(line.Capital, Capital_FontSizes.Length) - 1];
                p.FontWeight = FontWeights.Bold;
                p.Margin = new Thickness(0, 8, 0, 4);
            }
            if (line.Number > 0) p.Inlines.Add(new Run(string.Format("{0}. ", line.Number)));
            else if (line.Number < 0) p.Inlines.Add(new Run("• "));
            var alignment = line.GetAlignmentDownward();
            if (alignment.HasValue) p.TextAlignment = alignment.Value;
            AddInlines(p.Inlines, line);
            return p;
        }

        /// <summary>
        /// Adds the runs of line, with their styles, to inlines.
        /// </summary>
        public void AddInlines(InlineCollection inlines, MMDTextLine line)
        {
            if (line is MMDHyperlink)
            {
                var link = new MMDHyperlinkView() { Core = (MMDHyperlink)line };
                foreach (var run in line.Runs.OfType<MMDTextLine>()) AddInlines(link.Inlines, run);
                inlines.Add(link);
                return;
            }
            if (!string.IsNullOrEmpty(line.Text))
            {
                var r = new Run(line.Text);
                if ((line.TextStyle & Enum_TextStyle.Bold) != 0) r.FontWeight = FontWeights.Bold;
                if ((line.TextStyle & Enum_TextStyle.Itatic) != 0) r.FontStyle = FontStyles.Italic;
                if ((line.TextStyle & Enum_TextStyle.Underline) != 0) r.TextDecorations.Add(TextDecorations.Underline);
                if ((line.TextStyle & Enum_TextStyle.DeleteLine) != 0) r.TextDecorations.Add(TextDecorations.Strikethrough);
                if (line.Color != null) r.Foreground = line.Color;
                if (line.FontSize > 0) r.FontSize = line.FontSize;
                if (!string.IsNullOrEmpty(line.FontFamily)) r.FontFamily = new FontFamily(line.FontFamily);
                if (line.Reference > 0) r.Background = MMDParagraph.Reference_Background;
                inlines.Add(r);
            }
            foreach (var run in line.Runs.OfType<MMDTextLine>()) AddInlines(inlines, run);
        }

        /// <summary>
        /// Caption row and content rows, striped, with the columns' alignments.
        /// </summary>
        protected Block ConvertTable(MMDTable mtable)
        {
            MMDTable.InitializeResources();
            var table = new Table() { CellSpacing = 0 };
            var group = new TableRowGroup();
            table.RowGroups.Add(group);
            int count = mtable.Columns.Count;
            if (count == 0) return table;
            foreach (var col in mtable.Columns)
                table.Columns.Add(new TableColumn() { Width = new GridLength(col.Width * 20, GridUnitType.Pixel) });
            var caption = new TableRow();
            foreach (var col in mtable.Columns)
                caption.Cells.Add(_Cell(col.Caption, col.Alignment, MMDTable.Background_Caption, MMDTable.Foreground_Caption));
            group.Rows.Add(caption);
            for (int i = 0; i + count <= mtable.Texts.Count; i += count)
            {
                var row = new TableRow();
                bool odd = (i / count & 1) == 1;
                for (int j = 0; j < count; j++)
                    row.Cells.Add(_Cell(mtable.Texts[i + j], mtable.Columns[j].Alignment,
                        odd ? MMDTable.Background_Content1 : MMDTable.Background_Content0,
                        odd ? MMDTable.Foreground_Content1 : MMDTable.Foreground_Content0));
                group.Rows.Add(row);
            }
            return table;
        }

        private TableCell _Cell(MMDTextLine line, Enum_Alignment alignment, Brush background, Brush foreground)
        {
            var p = new Paragraph() { Margin = new Thickness(4, 2, 4, 2) };
            if (line != null) AddInlines(p.Inlines, line);
            var cell = new TableCell(p)
            {
                BorderBrush = MMDTable.BorderBrush_Caption,
                BorderThickness = new Thickness(0.75),
                Background = background,
                Foreground = foreground,
            };
            cell.TextAlignment = alignment == Enum_Alignment.Center ? TextAlignment.Center
                : alignment == Enum_Alignment.Right ? TextAlignment.Right : TextAlignment.Left;
            return cell;
        }

        /// <summary>
        /// The image from its url (a relative one from CurrentDirectory), at most as wide as the
        /// page allows; its label when the file can't be read.
        /// </summary>
        protected Block ConvertImage(FlowDocument flowdoc, MMDImage mimage)
        {
            string url = mimage.Url ?? string.Empty;
            if (!Path.IsPathRooted(url) && !string.IsNullOrEmpty(CurrentDirectory))
                url = Path.Combine(CurrentDirectory, url);
            try
            {
                var bmp = new BitmapImage();
                bmp.BeginInit();
                bmp.CacheOption = BitmapCacheOption.OnLoad;
                bmp.UriSource = new Uri(Path.GetFullPath(url));
                bmp.EndInit();
                bmp.Freeze();
                var image = new Image() { Source = bmp, Stretch = Stretch.Uniform, StretchDirection = StretchDirection.DownOnly };
                if (!string.IsNullOrEmpty(mimage.Tooltip)) image.ToolTip = mimage.Tooltip;
                BindingOperations.SetBinding(image, FrameworkElement.MaxWidthProperty,
                    new Binding("PageWidth") { Source = flowdoc, Converter = new MMDImageMaxWidthConverter() });
                return new BlockUIContainer(image);
            }
            catch (Exception)
            {
                var p = new Paragraph();
                if (mimage.Label != null) AddInlines(p.Inlines, mimage.Label);
                return p;
            }
        }

        /// <summary>
        /// A plug-in object draws itself; it is handed this printer and the document first when it
        /// asks for them.
        /// </summary>
        protected Block ConvertTPObject(FlowDocument flowdoc, MMDTPObject tpo)
        {
            if (tpo is IMMDTPObject_GiveMePrinter) ((IMMDTPObject_GiveMePrinter)tpo).SetPrinter(this);
            if (tpo is IMMDTPObject_GiveMeFlowDocument) ((IMMDTPObject_GiveMeFlowDocument)tpo).SetFlowDocument(flowdoc);
            int sub;
            TextElement te = tpo.CreateUIElement(out sub);
            if (te is Block) return (Block)te;
            if (te is Inline) return new Paragraph((Inline)te);
            return null;
        }

        /// <summary>
        /// Prepares table for codebox: a line number column and the code column, and no line
        /// written yet.
        /// </summary>
        public void LoadParams(FlowDocument flowdoc, MMDCodeBox codebox, Table table)
        {
            MMDCodeBox.InitializeResources();
            table.CellSpacing = 0;
            table.FontFamily = new FontFamily("Consolas");
            table.Columns.Clear();
            table.Columns.Add(new TableColumn() { Width = new GridLength(40, GridUnitType.Pixel) });
            table.Columns.Add(new TableColumn() { Width = new GridLength(1, GridUnitType.Star) });
            table.RowGroups.Clear();
            table.RowGroups.Add(new TableRowGroup());
            subdones[codebox] = 0;
        }

        /// <summary>
        /// Adds the lines of codebox not yet in table, one row each, numbered from 1.
        /// </summary>
        public void ContinueCodeBox(FlowDocument flowdoc, MMDCodeBox codebox, Table table)
        {
            if (table.RowGroups.Count == 0) LoadParams(flowdoc, codebox, table);
            int done = SubDoneIndex(codebox);
            var group = table.RowGroups[0];
            for (; done < codebox.Lines.Count; done++)
            {
                var number = new TableCell(new Paragraph(new Run((done + 1).ToString())) { Margin = new Thickness(2, 0, 4, 0) })
                {
                    Background = MMDCodeBox.Background_LineNumber,
                    TextAlignment = TextAlignment.Right,
                };
                var code = new Paragraph() { Margin = new Thickness(4, 0, 2, 0) };
                codebox.RealTimePrinting(codebox.Lines[done], done + 1, (word, fg, weight) =>
                {
                    var r = new Run(word) { FontWeight = weight };
                    if (fg != null) r.Foreground = fg;
                    code.Inlines.Add(r);
                });
                var row = new TableRow() { Background = (done & 1) == 0 ? MMDCodeBox.Background_Line0 : MMDCodeBox.Background_Line1 };
                row.Cells.Add(number);
                row.Cells.Add(new TableCell(code));
                group.Rows.Add(row);
            }
            subdones[codebox] = done;
        }

        /// <summary>
        /// How many lines of codebox are written.
        /// </summary>
        public int SubDoneIndex(MMDCodeBox codebox)
        {
            int done;
            return subdones.TryGetValue(codebox, out done) ? done : 0;
        }
    }
}
