/*
 * Holds the data behind one row of a printed help catalog and keeps that row's table cells in step
 * with it. Each setting is a dependency property whose static change callback forwards to a
 * virtual per-property hook. The hooks for Level, PageNumber, Params and FinalRow call Update,
 * while Item and NumberPath only store their value. Update indents the first cell by level and
 * writes the page number into the second. The paginator in this folder finds instances through
 * element Tag values and sets PageNumber once pages are counted, which fills in the printed
 * numbers.
 */
using System;
using System.Linq;

using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using Draverio.View.Mains.HelpTrees;


namespace Draverio.Printers.HelpDocs
{
    /// <summary>
    /// Deriving from DependencyObject routes every property change through the registered callbacks
    /// below, so the row is reformatted whenever a layout-relevant value is set.
    /// </summary>
    class HDCatalogView : DependencyObject
    {
        public static readonly DependencyProperty ItemProperty = DependencyProperty.Register(
            "Item",                                     typeof(HelpTreeItem),                       typeof(HDCatalogView),
            new PropertyMetadata(null, OnPropertyChanged_Item));
        public static readonly DependencyProperty NumberPathProperty = DependencyProperty.Register(
            "NumberPath",                               typeof(string),                             typeof(HDCatalogView),
            new PropertyMetadata(string.Empty, OnPropertyChanged_NumberPath));
        public static readonly DependencyProperty LevelProperty = DependencyProperty.Register(
            "Level",                                    typeof(int),                                typeof(HDCatalogView),
            new PropertyMetadata(0, OnPropertyChanged_Level));
        /// <summary>
        /// PageNumber defaults to 0, so until the paginator assigns a number the second cell reads
        /// "0" whenever Update gets far enough to write it.
        /// </summary>
        public static readonly DependencyProperty PageNumberProperty = DependencyProperty.Register(
            "PageNumber",                               typeof(int),                                typeof(HDCatalogView),
            new PropertyMetadata(0, OnPropertyChanged_PageNumber));
        public static readonly DependencyProperty ParamsProperty = DependencyProperty.Register(
            "Params",                                   typeof(HDCatalogParams),                    typeof(HDCatalogView),
            new PropertyMetadata(null, OnPropertyChanged_Params));
        /// <summary>
        /// FinalRow is the row this object formats: Update needs at least two cells, the first
        /// holding the entry text and the second starting with a Paragraph whose first inline is a
        /// Run for the page number.
        /// </summary>
        public static readonly DependencyProperty FinalRowProperty = DependencyProperty.Register(
            "FinalRow",                                 typeof(TableRow),                           typeof(HDCatalogView),
            new PropertyMetadata(null, OnPropertyChanged_FinalRow));


        public HelpTreeItem Item
        {
            get { return  (HelpTreeItem)GetValue(ItemProperty); }
            set { SetValue(ItemProperty, value); } 
        }
        /// <summary>
        /// Each property uses the same pattern: the static callback checks the type, then hands the
        /// change to an instance method that derived types can override.
        /// </summary>
        private static void OnPropertyChanged_Item(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is HDCatalogView)
                ((HDCatalogView)d).OnItemChanged(e);
        }
        /// <summary>
        /// The Item hook is empty, so changing Item never touches the row; NumberPath behaves the
        /// same way.
        /// </summary>
        protected virtual void OnItemChanged(DependencyPropertyChangedEventArgs e)
        {
        }


        public string NumberPath
        {
            get { return  (string)GetValue(NumberPathProperty); }
            set { SetValue(NumberPathProperty, value); } 
        }
        private static void OnPropertyChanged_NumberPath(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is HDCatalogView)
                ((HDCatalogView)d).OnNumberPathChanged(e);
        }
        protected virtual void OnNumberPathChanged(DependencyPropertyChangedEventArgs e)
        {
        }


        public int Level
        {
            get { return  (int)GetValue(LevelProperty); }
            set { SetValue(LevelProperty, value); } 
        }
        private static void OnPropertyChanged_Level(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is HDCatalogView)
                ((HDCatalogView)d).OnLevelChanged(e);
        }
        /// <summary>
        /// Re-running Update on each of these changes lets the four properties be set in any order,
        /// because Update returns early until Params and FinalRow are both present.
        /// </summary>
        protected virtual void OnLevelChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Update();
        }


        public int PageNumber
        {
            get { return  (int)GetValue(PageNumberProperty); }
            set { SetValue(PageNumberProperty, value); }
        }
        private static void OnPropertyChanged_PageNumber(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is HDCatalogView)
                ((HDCatalogView)d).OnPageNumberChanged(e);
        }
        protected virtual void OnPageNumberChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Update();
        }


        public HDCatalogParams Params
        {
            get { return  (HDCatalogParams)GetValue(ParamsProperty); }
            set { SetValue(ParamsProperty, value); }
        }
        private static void OnPropertyChanged_Params(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is HDCatalogView)
                ((HDCatalogView)d).OnParamsChanged(e);
        }
        protected virtual void OnParamsChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Update();
        }


        public TableRow FinalRow
        {
            get { return  (TableRow)GetValue(FinalRowProperty); }
            set { SetValue(FinalRowProperty, value); }
        }
        private static void OnPropertyChanged_FinalRow(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is HDCatalogView)
                ((HDCatalogView)d).OnFinalRowChanged(e);
        }
        protected virtual void OnFinalRowChanged(DependencyPropertyChangedEventArgs e)
        {
            this.Update();

        }


        /// <summary>
        /// Each early return leaves the row partly or wholly unchanged instead of throwing: no
        /// Params or FinalRow, fewer than two cells, an empty first cell, or a second cell not
        /// starting with a Paragraph whose first inline is a Run.
        /// </summary>
        public void Update()
        {
            if (this.Params == null)
                return;
            if (this.FinalRow == null)
                return;
            if (this.FinalRow.Cells.Count() < 2)
                return;

            TableCell tc0 = this.FinalRow.Cells[0];
            TableCell tc1 = this.FinalRow.Cells[1];
            
            // Top-level entries get a 2-unit black rule above and below plus 2-unit padding on
            // both cells. This runs before the content checks below, so the rule is applied even
            // when those checks return early. Rows at other levels are not restyled here.
            if (this.Level == 0)
            {
                tc0.BorderBrush = tc1.BorderBrush = Brushes.Black;
                tc0.BorderThickness = tc1.BorderThickness = new Thickness(0.0, 2.0, 0.0, 2.0);
                tc0.Padding = tc1.Padding = new Thickness(2.0);
            }
            Block block0 = tc0.Blocks.FirstOrDefault();
            Paragraph paragraph1 = tc1.Blocks.FirstOrDefault() as Paragraph;

            if (block0 == null)
                return;
            if (paragraph1 == null)
                return;

            Run run1 = paragraph1.Inlines.FirstOrDefault() as Run;

            if (run1 == null)
                return;

            // The left margin grows linearly with depth: with Span 12, level 0 gives 2 and level 2
            // gives 12 * 2 + 2 = 26. Right stays 2, top and bottom 1.
            block0.Margin = new Thickness(
                this.Params.Span * this.Level + 2, 1.0,
                2.0,   1.0);
            // Writes the number exactly as assigned; the paginator assigns the zero-based page
            // index plus one.
            run1.Text = this.PageNumber.ToString();
        }
    }
}
