/*
 * Holds the view side of a table: columns, captions and data rows built from an MMDTable core,
 * plus their styling, column widths and navigation through the cells. Build creates columns, then
 * captions, then data rows. The order matters because captions and items are styled only when a
 * view column exists for their index. BuildData works incrementally and turns only complete rows
 * of core texts into MDVTableRow objects; each column's character counts then set its WidthPower
 * weight, and MeasureColumns splits the available width. FirstLeaf, LastLeaf, NextLineOfChild and
 * GetListOfChildren expose the cell contents for line walking, captions first and then rows.
 */
using Draverio.MarkDown.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.MarkDown.View.Booster
{
    public partial class MDVTable : MDVElement
    {
        /// <summary>
        /// The table model this view mirrors; each Build step returns early while it is null.
        /// </summary>
        private MMDTable core;

        // 子系
        private readonly List<MDVTableColumn> columns = new List<MDVTableColumn>( ); // 表格的列 接 表格.列 的资讯
        private readonly List<MDVTableCaption> captions = new List<MDVTableCaption>( ); // 顶行表格 接 表头的资讯
        private readonly List<MDVTableRow> rows = new List<MDVTableRow>( ); // 数据行 接 表格.字的资讯

        /// <summary>
        /// Table margin added on top of MarginLine's values by the rendering code. Left and right
        /// apply to every band, top only to captions, and bottom only to the table's last row.
        /// </summary>
        private Thickness margin = new Thickness( 4 , 2 , 4 , 2 );
        private Pen borderpen = BorderPen_Default;

        private Brush captionbackground = MMDTable.Background_Caption;
        private Brush captionforeground = MMDTable.Foreground_Caption;

        private Brush contentbackground = MMDTable.Background_Content0;
        private Brush contentforeground = MMDTable.Foreground_Content0;

        private Brush contentalterbackground = MMDTable.Background_Content1;
        private Brush contentalterforeground = MMDTable.Foreground_Content1;

        /// <summary>
        /// Height of each data row from its last layout, indexed by row, or null for rows not yet
        /// laid out; read by the alternate-row shading.
        /// </summary>
        private readonly List<double?> datarow_heights = new List<double?>( );

        /// <summary>
        /// Total width the last MeasureColumns call distributed; it stays 1000 until a render
        /// supplies the real width.
        /// </summary>
        private double columns_sumwidth = 1000;

        public static Pen BorderPen_Default;

        /// <summary>
        /// The shared default pen is frozen, which makes it unmodifiable, so one static instance
        /// can be handed to every table.
        /// </summary>
        static MDVTable( )
        {
            BorderPen_Default = new Pen( Brushes.Gray , 1 );
            BorderPen_Default.Freeze( );
        }

        public MDVTable( MMDTable _core )
        {
            core = _core;
        }
        public MMDTable Core { get { return core; } }
        public override MMDInline Inline { get { return core; } }
        public List<MDVTableColumn> Columns { get { return columns; } }
        public List<MDVTableCaption> Captions { get { return captions; } }
        public List<MDVTableRow> Rows { get { return rows; } }
        public Thickness Margin { get { return margin; } }
        /// <summary>
        /// Returns a new 4,2,4,2 Thickness on every read, so padding is the same for all tables.
        /// </summary>
        private Thickness padding { get { return new Thickness( 4 , 2 , 4 , 2 ); } }
        public Thickness Padding { get { return padding; } }
        public Pen BorderPen { get { return this.borderpen; } }
        public Brush CaptionBackground { get { return captionbackground; } }
        public Brush CaptionForeground { get { return captionforeground; } }
        public Brush ContentBackground { get { return contentbackground; } }
        public Brush ContentForeground { get { return contentforeground; } }
        public Brush ContentAlterBackground { get { return this.contentalterbackground; } }
        public Brush ContentAlterForeground { get { return this.contentalterforeground; } }

        public override MDVFlowDocumentReader Reader
        {
            get { return reader; }
            // Besides the table itself, the new reader is pushed to every caption and item content
            // so nested elements see the same reader.
            set
            {
                base.Reader = value;
                foreach ( var caption in captions )
                {
                    if ( caption.Content == null ) continue;
                    caption.Content.Reader = value;
                }
                foreach ( var row in rows )
                {
                    foreach ( var item in row.Items )
                    {
                        if ( item.Content == null ) continue;
                        item.Content.Reader = value;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first leaf found in caption order and then row by row, left to right;
        /// returns the table itself when no content has a leaf.
        /// </summary>
        public override MDVElement FirstLeaf( )
        {
            foreach ( var caption in captions )
            {
                if ( caption.Content == null ) continue;
                var e = caption.Content.FirstLeaf( );
                if ( e != null ) return e;
            }
            foreach ( var row in rows )
            {
                foreach ( var item in row.Items )
                {
                    if ( item.Content == null ) continue;
                    var e = item.Content.FirstLeaf( );
                    if ( e != null ) return e;
                }
            }

            return this;
        }
        /// <summary>
        /// Searches in reverse: rows from last to first, items right to left, then captions, and
        /// falls back to the base result.
        /// </summary>
        public override MDVElement LastLeaf( )
        {
            foreach ( var row in Enumerable.Reverse( this.rows ) )
            {
                foreach ( var item in Enumerable.Reverse( row.Items ) )
                {
                    if ( item.Content == null ) continue;
                    var e = item.Content.LastLeaf( );
                    if ( e != null ) return e;
                }
            }

            foreach ( var caption in Enumerable.Reverse( this.captions ) )
            {
                if ( caption.Content == null ) continue;
                var e = caption.Content.LastLeaf( );
                if ( e != null ) return e;
            }
            return base.LastLeaf( );
        }
        public override bool NextLineOfChild( ref MDVElementPointer p , MDVElement root , MDVElement child )
        {
            // Focus on DataRow
            if ( columns.Count > 0 )
            {
                // The child's index is read in GetListOfChildren's layout, where the first
                // Columns.Count entries are captions and each later block of Columns.Count is one
                // row. Dividing and subtracting one gives the data row; for example, with three
                // columns index 7 gives row 1, and any caption index gives -1, whose next row is
                // 0.
                int rowindex = child.IndexOfParent / Columns.Count - 1;
                int rowspan = 1;
                MDVTableRow row = null;
                if ( rowindex >= 0 && rowindex < Rows.Count )
                {
                    row = Rows[ rowindex ];
                    rowspan = row.RowSpan;
                }
                // Skips the rest of the child's row group, then points at the start of the first
                // later row that has any item with content. Rows without content are stepped over
                // by their RowSpan.
                rowindex += rowspan;
                while ( rowindex >= 0 && rowindex < Rows.Count )
                {
                    row = Rows[ rowindex ];
                    if ( row != null )
                    {
                        var item = row.Items.FirstOrDefault( _item => _item.Content != null );
                        if ( item != null )
                        {
                            p = new MDVElementPointer( item.Content , 0 );
                            return true;
                        }
                    }
                    rowindex += row?.RowSpan ?? 1;
                }
            }

            // With no columns, or no later row holding content, the base class decides.
            return base.NextLineOfChild( ref p , root , child );
        }

        public override void Build( )
        {
            BuildColumns( );
            BuildCaptions( );
            BuildData( );
        }
        protected void BuildColumns( )
        {
            // Only core columns beyond those already wrapped get a view column, so repeated calls
            // add just the new ones, and widths are re-measured only if something was added.
            if ( core == null ) return;
            bool valid = false;

            while ( columns.Count < core.Columns.Count )
            {
                var column = new MDVTableColumn( core.Columns[ columns.Count ] );
                columns.Add( column );
                valid = true;
            }

            if ( valid ) MeasureColumns( );
        }
        protected void MeasureColumns( )
        {
            MeasureColumns( columns_sumwidth , true );
        }
        /// <summary>
        /// Unless forced, a width within 0.1 of the last one is ignored. Absolute columns get their
        /// fixed width, and the rest, clamped at zero, is shared among the other columns in
        /// proportion to WidthPower, or evenly when every weight is zero. Example: 1000 wide, one
        /// absolute 200 column and auto weights 2 and 3 give 200, 320 and 480.
        /// </summary>
        protected void MeasureColumns( double _new_column_sumwidth , bool _force = false )
        {
            if ( !_force && Math.Abs( _new_column_sumwidth - columns_sumwidth ) < 0.1 ) return;
            this.columns_sumwidth = _new_column_sumwidth;
            double sum_of_sumwidth = columns_sumwidth;

            sum_of_sumwidth = Math.Max( 2 , sum_of_sumwidth );  // At least 2 marginum !

            // 處理絕對寬度的column
            foreach ( var col in this.columns )
                if ( col.Width.IsAbsolute )
                {
                    col.ActualWidth = col.Width.Value;
                    sum_of_sumwidth -= col.Width.Value;
                }

            // 宽度比例的计算公式，统计活动宽度
            double sumcount = 0;
            int num_of_column_active = 0;
            sum_of_sumwidth = Math.Max( sum_of_sumwidth , 0 );
            // 计算总活动宽度
            foreach ( var col in this.columns )
                if ( !col.Width.IsAbsolute )
                {
                    num_of_column_active++;
                    sumcount += col.WidthPower;
                }
            // 平均分配活动宽度
            foreach ( var col in this.columns )
                if ( !col.Width.IsAbsolute )
                {
                    col.ActualWidth = sumcount > 0 ?
                        sum_of_sumwidth * col.WidthPower / sumcount :
                        sum_of_sumwidth / num_of_column_active;
                }
        }
        /// <summary>
        /// MeasureDataMaxChars calls this before MeasureColumns so the fresh weights are used.
        /// </summary>
        protected void MeasureColumnsWidthPower( )
        {
            // Base-4 log of the longest content, counted as at least 2 chars: 16 chars → 2,
            // 64 → 3, 0 to 2 → 0.5. Only auto columns are weighted.
            foreach ( var column in columns ) if ( column.Width.IsAuto )
                    column.WidthPower = Math.Log( Math.Max( column.MaxChars , 2 ) , 4 );
        }


        /// <summary>
        /// Adds one caption per core column not yet covered and styles its content when a matching
        /// view column exists.
        /// </summary>
        protected void BuildCaptions( )
        {
            if ( core == null ) return;

            while ( captions.Count < core.Columns.Count )
            {
                var column = core.Columns[ captions.Count ];
                var caption = new MDVTableCaption( this , column , captions.Count );
                this.captions.Add( caption );

                if ( caption.Content != null && caption.Index < columns.Count )
                {
                    this.StylizeCaptionContent( column , caption.Content );
                }
            }
        }
        /// <summary>
        /// Recursively strips paragraph border, background, margin and padding so caption text sits
        /// directly in the cell. Each text line then gets the caption foreground and the column's
        /// alignment; alignments other than left, right and center keep the text's own alignment.
        /// </summary>
        protected void StylizeCaptionContent( MMDTableColumn column , MDVElement content )
        {
            if ( content is MDVParagraph )
            {
                var paragraph = (MDVParagraph)content;
                paragraph.BorderPen = null;
                paragraph.Background = null;
                paragraph.Margin = new Thickness( 0 );
                paragraph.Padding = new Thickness( 0 );
                foreach ( var subinline in paragraph.Children )
                {
                    this.StylizeCaptionContent( column , subinline );
                }
            }
            else if ( content is MDVTextLine )
            {
                var textline = (MDVTextLine)content;
                textline.Margin = new Thickness( 0 );
                if ( textline.Text != null )
                {
                    textline.Text.SetForegroundBrush( this.CaptionForeground );
                    if ( column != null ) switch ( column.Alignment )
                        {
                            case Enum_Alignment.Left:
                                textline.Text.TextAlignment = TextAlignment.Left;
                                break;
                            case Enum_Alignment.Right:
                                textline.Text.TextAlignment = TextAlignment.Right;
                                break;
                            case Enum_Alignment.Center:
                                textline.Text.TextAlignment = TextAlignment.Center;
                                break;
                            default:
                                break;
                        }
                }

            }// not ( content is MDVParagraph ) && ( content is MDVTextLine )
        }


        protected void BuildData( )
        {
            if ( core == null ) return;

            // _subDoneIndex holds how many core texts have already become rows. Texts are consumed
            // only in whole rows: with 3 columns and 8 texts, render_index is 6, so two rows are
            // built and the last two texts wait for a later call.
            int done_index = this._subDoneIndex;
            int render_index = core.Texts.Count( );
            render_index /= core.Columns.Count( );
            render_index *= core.Columns.Count( );
            this._subDoneIndex = render_index;


            // rowindex marks the first new row so that only new rows are counted for characters.
            int rowindex = rows.Count;
            for ( int c = done_index ; c < render_index ; c += core.Columns.Count( ) )
            {
                var row = new MDVTableRow( this , rows.Count );
                rows.Add( row );

                for ( int col = c ; col < c + core.Columns.Count ; col++ )
                {
                    // Each text becomes an item at its position within the row, styled with its
                    // view column's core when such a column exists.
                    var item = new MDVTableItem( row , core.Texts[ col ] , col - c );
                    row.Items.Add( item );

                    if ( item.Content != null && item.Index < columns.Count )
                    {
                        var column = this.columns[ item.Index ];
                        this.StylizeContent( column.Core , item.Content );
                    }
                }// for col->every mulitnum of columns

                // 如果row 内部 有 任何單元格有合併內容...
                if ( row.Items.Any( _item => _item.MergeUp ) )
                {
                    // When the new row has any MergeUp item, each row above it, back to the first
                    // row without MergeUp items (or row 0), gets its RowSpan incremented. Example:
                    // if rows 1 and 2 both have MergeUp items, adding row 1 increments row 0, and
                    // adding row 2 increments rows 1 and 0.
                    if ( row.Index > 0 )
                    {
                        int row_start = row.Index - 1;
                        while ( row_start > 0 && rows[ row_start ].Items.Any( _item => _item.MergeUp ) )
                            row_start--;
                        for ( int r2 = row_start ; r2 < row.Index ; r2++ )
                            rows[ r2 ].RowSpan++;
                    }
                }
            }// for-> c

            if ( rowindex < rows.Count )
            {
                this.MeasureDataMaxChars( rowindex , rows.Count - rowindex );
            }
        }
        /// <summary>
        /// Starting at row 0 resets every column's MaxChars first, so a full rebuild can shrink
        /// widths; otherwise the counts only grow. Any change recomputes the weights and forces a
        /// re-measure.
        /// </summary>
        protected void MeasureDataMaxChars( int row_start , int row_count )
        {
            bool is_updated = false;

            if ( row_start == 0 )
            {
                foreach ( var column in this.columns )
                    column.MaxChars = 0;
                is_updated = true;
            }

            for ( int r = row_start ; r < row_start + row_count ; r++ )
            {
                if ( r < 0 ) continue;
                if ( r >= this.rows.Count ) break;
                var row = this.rows[ r ];

                for ( int c = 0 ; c < columns.Count ; c++ )
                {
                    if ( c >= row.Items.Count ) break;
                    var column = this.columns[ c ];
                    var item = row.Items[ c ];

                    if ( item.Content != null )
                    {
                        var maxchars = this.GetMaxChars( item.Content );
                        if ( column.MaxChars < maxchars )
                        {
                            column.MaxChars = maxchars;
                            is_updated = true;
                        }
                    }
                }
            }

            if ( is_updated )
            {
                MeasureColumnsWidthPower( );
                MeasureColumns( );
            }
        }

        /// <summary>
        /// Counts a cell's characters as a total across all its lines and runs, not the length of
        /// its longest line. Elements other than text lines and paragraphs count zero.
        /// </summary>
        protected int GetMaxChars( MDVElement ele )
        {
            if ( ele is MDVTextLine )
            {
                var textline = ( (MDVTextLine)ele ).Core;
                return this.GetMaxChars( textline );
            }
            if ( ele is MDVParagraph )
            {
                var paragraph = (MDVParagraph)ele;
                if ( paragraph.Children.Count == 0 ) return 0;
                return paragraph.Children.Sum( _sub => this.GetMaxChars( _sub ) );
            }
            return 0;
        }
        /// <summary>
        /// Same count on the core model: a text line counts its own text plus all its runs, and a
        /// paragraph counts the sum of its items.
        /// </summary>
        protected int GetMaxChars( MMDInline inl )
        {
            if ( inl is MMDTextLine )
            {
                var textline = (MMDTextLine)inl;
                int sum = 0;
                if ( textline.Text != null ) sum += textline.Text.Length;
                if ( textline.Runs.Count > 0 )
                    sum += textline.Runs.Sum( _run => this.GetMaxChars( _run ) );
                return sum;
            }
            if ( inl is MMDParagraph )
            {
                var paragraph = (MMDParagraph)inl;
                if ( paragraph.Items.Count == 0 ) return 0;
                return paragraph.Items.Sum( _sub => this.GetMaxChars( _sub ) );
            }
            return 0;
        }


        /// <summary>
        /// Same styling as StylizeCaptionContent, but data items get the content foreground.
        /// </summary>
        protected void StylizeContent( MMDTableColumn column , MDVElement content )
        {
            if ( content is MDVParagraph )
            {
                var paragraph = (MDVParagraph)content;
                paragraph.BorderPen = null;
                paragraph.Background = null;
                paragraph.Margin = new Thickness( 0 );
                paragraph.Padding = new Thickness( 0 );
                foreach ( var subinline in paragraph.Children )
                {
                    this.StylizeContent( column , subinline );
                }
            }
            else if ( content is MDVTextLine )
            {
                var textline = (MDVTextLine)content;
                textline.Margin = new Thickness( 0 );
                if ( textline.Text != null )
                {
                    textline.Text.SetForegroundBrush( this.ContentForeground );
                    if ( column != null ) switch ( column.Alignment )
                        {
                            case Enum_Alignment.Left:
                                textline.Text.TextAlignment = TextAlignment.Left;
                                break;
                            case Enum_Alignment.Right:
                                textline.Text.TextAlignment = TextAlignment.Right;
                                break;
                            case Enum_Alignment.Center:
                                textline.Text.TextAlignment = TextAlignment.Center;
                                break;
                            default:
                                break;
                        }
                }

            }// not ( content is MDVParagraph ) && ( content is MDVTextLine )
        }


        /// <summary>
        /// Flat list of child contents: Columns.Count caption slots, then Columns.Count slots per
        /// row, with null where a caption or item is missing. This keeps positions aligned with the
        /// column count that NextLineOfChild divides by.
        /// </summary>
        public override List<MDVElement> GetListOfChildren( )
        {
            var ret = new List<MDVElement>( );
            for ( int i = 0 ; i < columns.Count ; i++ )
            {
                if ( i >= captions.Count )
                    ret.Add( null );
                else
                    ret.Add( this.captions[ i ].Content );
            }
            foreach ( var row in rows )
            {
                for ( int i = 0 ; i < columns.Count ; i++ )
                {
                    if ( i >= row.Items.Count )
                        ret.Add( null );
                    else
                        ret.Add( row.Items[ i ].Content );
                }
            }
            return ret;
        }
    }
}
