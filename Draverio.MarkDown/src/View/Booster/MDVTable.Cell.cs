/*
 * Lays out and draws one group of data rows: a row plus the rows its RowSpan covers. It uses the
 * same two modes as the caption code: a null DrawingContext measures and grows rect's height, and
 * a real one paints and consumes rect. RenderData builds a grid of CellRect entries indexed by row
 * offset × column count + column, and every slot of a merged cell points at one shared CellRect
 * found through GetCellSpan. RenderDataInternal lays out each cell's content. Rows are then sized
 * to their tallest finished cell and stored in datarow_heights. The drawing pass uses those stored
 * heights to shade alternate rows, then draws the bottom and right border of every cell.
 */
using Draverio.MarkDown.Core;

using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.MarkDown.View.Booster
{
    public partial class MDVTable
    {
        /// <summary>
        /// Returns false for an empty rect, a row index out of range, too little width, or, when
        /// drawing, no cells laid out. Only a group whose last row ends the table gets the table's
        /// bottom margin.
        /// </summary>
        public virtual bool RenderData( System.Windows.Media.DrawingContext ctx , int row , ref System.Windows.Rect rect )
        {
            if ( rect.IsEmpty ) return false;
            if ( row < 0 ) return false;
            if ( row >= rows.Count ) return false;

            var now_row = rows[ row ];
            var row_span = now_row.RowSpan;
            bool is_last_row_of_table = row + row_span >= rows.Count;
            var margin_row = this.MarginLine( false , is_last_row_of_table );
            if ( is_last_row_of_table )
                margin_row.Bottom += margin.Bottom;
            margin_row.Left += margin.Left;
            margin_row.Right += margin.Right;

            var list_rects = new System.Collections.Generic.List<CellRect>( );
            double render_y = rect.Y;
            double render_x = rect.X + margin_row.Left;
            double render_xmax = rect.Right - margin_row.Right;

            // 如果寫入區域寬度不足，返回渲染失敗
            if ( render_x >= render_xmax ) return false;

            if ( ctx != null )
            {
                // 偶數行背景顏色填入!!!
                for ( int r1 = row ; r1 < row + row_span ; r1++ )
                {
                    double r1_y1 = render_y;
                    if ( this.datarow_heights.Count > r1 )
                    {
                        var height = this.datarow_heights[ r1 ];
                        if ( height.HasValue )
                            r1_y1 += height.Value;
                    }
                    if ( r1_y1 > render_y && ( r1 & 1 ) != 0 )
                    {
                        ctx.DrawRectangle( ContentAlterBackground , null , new Rect( render_x , render_y , render_xmax - render_x , r1_y1 - render_y ) );
                    }
                    render_y = r1_y1;
                }
                // render_y is reset because the shading loop moved it down through the group.
                render_y = rect.Y;
            }// ctx != null

            // 使column的寬度成功應上最新的設置
            this.MeasureColumns( render_xmax - render_x , false );

            for ( int r1 = row ; r1 < row + row_span ; r1++ )
            {
                if ( ctx != null )
                    if ( rect.Height <= Padding.Top + Padding.Bottom ) break;

                now_row = rows[ r1 ];
                render_x = rect.X + margin_row.Left;

                for ( int c1 = 0 ; c1 < columns.Count ; c1++ )
                {
                    if ( c1 >= now_row.Items.Count ) break;
                    var now_item = now_row.Items[ c1 ];
                    var now_column = columns[ c1 ];

                    int cell_index = ( r1 - row ) * columns.Count + c1;
                    // A slot that is already filled belongs to a merged cell started at an earlier
                    // row or column of this group, so only the x position advances.
                    if ( list_rects.Count > cell_index && list_rects[ cell_index ] != null )
                    {
                        // 這一個Cell已經渲染過咯~
                        render_x += now_column.ActualWidth;
                        continue;
                    }

                    var rectc = new CellRect( );
                    rectc.Rect = System.Windows.Rect.Empty;
                    // Example: a cell spanning columns 1 to 2 of the group's first two rows gets
                    // Span (1, row, 2, 2), and with three columns its CellRect fills slots 1, 2, 4
                    // and 5.
                    rectc.Span = this.GetCellSpan( r1 , c1 );

                    // Every covered slot gets the same CellRect instance, so stretching it later
                    // updates the whole merged area. The list is padded with nulls up to each
                    // slot.
                    for ( int r2 = rectc.Span.Y ; r2 < rectc.Span.Y + rectc.Span.Height ; r2++ )
                    {
                        for ( int c2 = rectc.Span.X ; c2 < rectc.Span.X + rectc.Span.Width ; c2++ )
                        {
                            cell_index = ( r2 - row ) * columns.Count + c2;
                            while ( list_rects.Count <= cell_index )
                                list_rects.Add( null );
                            list_rects[ cell_index ] = rectc;
                        }
                    }

                    // The width sums all merged columns. A cell no wider than the horizontal
                    // padding keeps an empty Rect and draws nothing.
                    var cell_width = 0d;
                    for ( int c2 = rectc.Span.X ; c2 < rectc.Span.X + rectc.Span.Width ; c2++ )
                        cell_width += columns[ c2 ].ActualWidth;

                    // 如果因為過窄，導致無法渲染！
                    if ( cell_width <= this.Padding.Left + this.Padding.Right )
                    {
                        render_x += now_column.ActualWidth;
                        continue;
                    }

                    if ( ctx == null ) // neither ctx is now available.
                    {
                        // Measuring lays the content into a zero-height rect that
                        // RenderDataInternal grows; the cell's height is that height plus padding.
                        var rect_step2 = new Rect( render_x + this.Padding.Left ,
                                                   render_y + this.Padding.Top ,
                                                   cell_width - this.Padding.Left - this.Padding.Right ,
                                                   0 );
                        this.RenderDataInternal( null , now_item.Content , ref rect_step2 );
                        double rect_step2_height = rect_step2.Height + Padding.Top + Padding.Bottom;
                        // 先寫入
                        rectc.Rect = new Rect( render_x , render_y , cell_width , rect_step2_height );
                    }
                    else // has ctx ← 寫入~
                    {
                        var rect_step2 = new Rect( render_x + this.Padding.Left ,
                                                   render_y + this.Padding.Top ,
                                                   cell_width - this.Padding.Left - this.Padding.Right ,
                                                   rect.Height - this.Padding.Top - this.Padding.Bottom );
                        // RenderDataInternal moves rect_step2 down as lines are drawn. If it comes
                        // back empty, the cell is taken to fill down to rect's bottom; otherwise
                        // the cell ends at the new top plus the bottom padding.
                        this.RenderDataInternal( ctx , now_item.Content , ref rect_step2 );
                        double rect_step2_height;
                        if ( rect_step2.IsEmpty )
                            rect_step2_height = rect.Bottom - render_y;
                        else
                            rect_step2_height = rect_step2.Y + Padding.Bottom - render_y;
                        rectc.Rect = new Rect( render_x , render_y , cell_width , rect_step2_height );
                    }

                    render_x += now_column.ActualWidth;
                }// for c1->num of columns

                // A row's height is the largest bottom, measured from this row's top, among the
                // cells whose span ends on this row. A cell that started in an earlier row
                // therefore puts all its remaining height into its last row. An empty Rect's
                // Bottom is negative infinity, so skipped cells do not count.
                double row_height = 0;
                for ( int c1 = 0 ; c1 < columns.Count ; c1++ )
                {
                    int cell_index = ( r1 - row ) * columns.Count + c1;
                    if ( cell_index >= list_rects.Count ) break;
                    var now_cell_rectc = list_rects[ cell_index ];
                    if ( now_cell_rectc == null ) continue;
                    if ( r1 == now_cell_rectc.Span.Y + now_cell_rectc.Span.Height - 1 )
                        row_height = Math.Max( row_height , now_cell_rectc.Rect.Bottom - render_y );
                }
                while ( this.datarow_heights.Count <= r1 ) this.datarow_heights.Add( null );
                // Stored per row so that a later drawing pass can shade rows before laying them
                // out.
                this.datarow_heights[ r1 ] = row_height;
                render_y += row_height;

                // Cells ending on this row are stretched to the row's bottom so they all share one
                // bottom edge, which lets the border pass draw each row's line at a single y.
                for ( int c1 = 0 ; c1 < columns.Count ; c1++ )
                {
                    int cell_index = ( r1 - row ) * columns.Count + c1;
                    if ( cell_index >= list_rects.Count ) break;
                    var now_cell_rectc = list_rects[ cell_index ];
                    if ( now_cell_rectc == null || now_cell_rectc.Rect.IsEmpty ) continue;
                    if ( r1 == now_cell_rectc.Span.Y + now_cell_rectc.Span.Height - 1 )
                        now_cell_rectc.Rect.Height = render_y - now_cell_rectc.Rect.Y;
                }

            }// for r1->num of rows

            if ( ctx == null )
            {
                // The last slot is the bottom-right one of the group. After stretching, its bottom
                // is the group's bottom, and the distance down to it becomes the added height.
                var last_one_rect = list_rects.LastOrDefault( );
                if ( last_one_rect != null )
                    rect.Height += last_one_rect.Rect.Bottom - rect.Y;
                return true;
            }

            // 渲染上線
            for ( int r1 = row ; r1 < row + row_span ; r1++ )
            {
                double? sx = null;
                double? sy = null;
                for ( int c1 = 0 ; c1 < columns.Count ; c1++ )
                {
                    int cell_index = ( r1 - row ) * columns.Count + c1;
                    if ( cell_index >= list_rects.Count ) break;
                    var now_cell_rectc = list_rects[ cell_index ];
                    if ( now_cell_rectc == null ) continue;
                    if ( r1 != now_cell_rectc.Span.Y + now_cell_rectc.Span.Height - 1 )
                    {
                        if ( sx.HasValue && sy.HasValue )
                        {
                            ctx.DrawLine( borderpen , new Point( sx.Value , sy.Value ) , new Point( now_cell_rectc.Rect.X , sy.Value ) );
                            sx = null;
                            sy = null;
                        }
                        continue;
                    }

                    if ( !sx.HasValue && !sy.HasValue )
                    {
                        sx = now_cell_rectc.Rect.X;
                        sy = now_cell_rectc.Rect.Bottom;
                    }

                    if ( c1 + 1 >= columns.Count )
                    {
                        ctx.DrawLine( borderpen , new Point( sx.Value , sy.Value ) , new Point( now_cell_rectc.Rect.Right , sy.Value ) );
                        sx = null;
                        sy = null;
                        continue;
                    }
                }
            }
            // 渲染左線
            for ( int c1 = 0 ; c1 < columns.Count ; c1++ )
            {
                double? sx = null;
                double? sy = null;
                for ( int r1 = row ; r1 < row + row_span ; r1++ )
                {
                    int cell_index = ( r1 - row ) * columns.Count + c1;
                    if ( cell_index >= list_rects.Count ) break;
                    var now_cell_rectc = list_rects[ cell_index ];
                    if ( now_cell_rectc == null ) continue;
                    if ( c1 != now_cell_rectc.Span.X + now_cell_rectc.Span.Width - 1 )
                    {
                        if ( sx.HasValue && sy.HasValue )
                        {
                            ctx.DrawLine( borderpen , new Point( sx.Value , sy.Value ) , new Point( sx.Value , now_cell_rectc.Rect.Y ) );
                            sx = null;
                            sy = null;
                        }
                        continue;
                    }

                    if ( !sx.HasValue && !sy.HasValue )
                    {
                        sx = now_cell_rectc.Rect.Right;
                        sy = now_cell_rectc.Rect.Y;
                    }

                    if ( r1 + 1 >= row + row_span )
                    {
                        ctx.DrawLine( borderpen , new Point( sx.Value , sy.Value ) , new Point( sx.Value , now_cell_rectc.Rect.Bottom ) );
                        sx = null;
                        sy = null;
                        continue;
                    }
                }
            }

            // rect is consumed down to the bottom of the last slot so the next group starts below
            // this one.
            if ( list_rects.Count > 0 )
            {
                var last_one_rect = list_rects.LastOrDefault( );
                if ( last_one_rect != null )
                    this.ConsumeRect( ref rect , last_one_rect.Rect.Bottom );
                return true;
            }
            else return false;
        }
        /// <summary>
        /// Renders content line by line from its first leaf until NextLine reports no more lines;
        /// with a null ctx the lines only grow rect's height.
        /// </summary>
        public virtual void RenderDataInternal( System.Windows.Media.DrawingContext ctx , MDVElement content , ref System.Windows.Rect rect )
        {
            var p = new MDVElementPointer( content.FirstLeaf( ) , 0 );
            do
            {
                p.RenderLine( ctx , ref rect );
            } while ( p.NextLine( content ) );
        }
        /// <summary>
        /// Returns the merged block containing (row, col) as an Int32Rect of column, row, width and
        /// height, or Int32Rect.Empty when either index is out of range. It climbs up while the
        /// item is MergeUp, moves left while the item on that top row is MergeLeft, then extends
        /// right over following MergeLeft items and down over rows whose item in the rightmost
        /// column is MergeUp. Example: if only rows[2].Items[1], rows[1].Items[2] (MergeLeft) and
        /// rows[2].Items[2] are merged, GetCellSpan(2, 1) gives (1, 1, 2, 2).
        /// </summary>
        public virtual System.Windows.Int32Rect GetCellSpan( int row , int col )
        {
            if ( row < 0 || row >= rows.Count ) return System.Windows.Int32Rect.Empty;
            if ( col < 0 || col >= columns.Count ) return System.Windows.Int32Rect.Empty;

            var row1 = rows[ row ];

            while ( row1.Items.Count > col && row1.Items[ col ].MergeUp )
            {
                if ( row <= 0 ) break;
                row--;
                row1 = rows[ row ];
            }

            while ( row1.Items.Count > col && row1.Items[ col ].MergeLeft )
            {
                if ( col <= 0 ) break;
                col--;
            }

            int row0 = row;
            int col0 = col;

            while ( row1.Items.Count > col + 1 && row1.Items[ col + 1 ].MergeLeft )
            {
                if ( columns.Count <= col + 1 ) break;
                col++;
            }

            while ( rows.Count > row + 1 )
            {
                row1 = rows[ row + 1 ];
                if ( row1.Items.Count <= col ) break;
                if ( !row1.Items[ col ].MergeUp ) break;
                row++;
            }

            return new Int32Rect( col0 , row0 , col - col0 + 1 , row - row0 + 1 );
        }

        public override bool ExistBackground( )
        {
            return true;
        }
        /// <summary>
        /// Fills rect with ContentBackground and draws a border line one unit left of rect's left
        /// edge.
        /// </summary>
        public override void RenderBackground( DrawingContext ctx , Rect rect , bool topside , bool bottomside )
        {
            ctx.DrawRectangle( ContentBackground , null , rect );
            ctx.DrawLine( BorderPen , rect.TopLeft - new Vector( 1 , 0 ) , rect.BottomLeft - new Vector( 1 , 0 ) );
        }

        /// <summary>
        /// Layout of one cell, shared by reference among all grid slots its span covers; Rect stays
        /// Empty until the cell is laid out.
        /// </summary>
        class CellRect
        {
            public Rect Rect;
            public Int32Rect Span;

            public CellRect( ) { }
        }
    }
}
