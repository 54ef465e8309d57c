/*
 * Lays out and draws the table's caption row. The same calls serve two passes: with a null
 * DrawingContext they only measure and grow the given rect's height, and with a real context they
 * draw into the rect and consume the space used. RenderCaptions wraps the caption band in line
 * margins and hands the inner area to RenderCaptionsInternal. That method walks the captions left
 * to right and joins each caption with the MergeLeft captions that follow it into one wider cell.
 * The measuring pass stores caption_height, and the drawing pass needs it before it paints the
 * band background and the separators, so a measuring call must come first.
 */
using System.Windows;

namespace Draverio.MarkDown.View.Booster
{
    public partial class MDVTable
    {
        /// <summary>
        /// Height of the caption band from the last measuring pass. It stays null until
        /// RenderCaptionsInternal has run with a null context, and while it is null no band
        /// background or separator lines are drawn.
        /// </summary>
        private double? caption_height = null;

        /// <summary>
        /// Returns false without touching rect when rect is empty or too narrow for the margins,
        /// or, when drawing, too short for them. The margins are MarginLine's values plus the
        /// table's own top, left and right margin; the bottom margin comes from MarginLine alone.
        /// </summary>
        public virtual bool RenderCaptions( System.Windows.Media.DrawingContext ctx , ref System.Windows.Rect rect )
        {
            if ( rect.IsEmpty ) return false;
            var margin_line = this.MarginLine( true , false );
            margin_line.Top += margin.Top;
            margin_line.Left += margin.Left;
            margin_line.Right += margin.Right;

            if ( rect.Width <= margin_line.Left + margin_line.Right ) return false;

            // ctx is null indicates that we are concluing the size of caption currently.
            if ( ctx == null )
            {
                // The inner rect starts at height zero so RenderCaptionsInternal can grow it to
                // the tallest caption. rect.Height then grows by that height plus both margins;
                // for example, a 24-high caption with top and bottom margins of 4 and 2 adds 30.
                Rect rect2 = new Rect( rect.X + margin_line.Left , rect.Y + margin_line.Top , rect.Width - margin_line.Left - margin_line.Right , 0 );
                RenderCaptionsInternal( null , ref rect2 );
                rect.Height += rect2.Height;
                rect.Height += margin_line.Top;
                rect.Height += margin_line.Bottom;
                return true;
            }
            if ( rect.Height <= margin_line.Top + margin_line.Bottom ) return false;
            {   // ctx != null

                // render !
                Rect rect2 = new Rect( rect.X + margin_line.Left , rect.Y + margin_line.Top , rect.Width - margin_line.Left - margin_line.Right , rect.Height - margin_line.Top - margin_line.Bottom );
                this.RenderCaptionsInternal( ctx , ref rect2 );
                // rect is consumed down to the caption's end plus the bottom margin, so the
                // caller's next block starts below the captions.
                this.ConsumeRect( ref rect , rect2.Y + margin_line.Bottom );
                return true;

            }
        }
        public virtual void RenderCaptionsInternal( System.Windows.Media.DrawingContext ctx , ref System.Windows.Rect rect )
        {
            var pen = borderpen;
            double render_xmax = rect.X;
            // rect2 keeps the incoming rect, so every caption column draws from the same top even
            // after ConsumeRect has moved rect for an earlier column. It is also the baseline for
            // caption_height.
            Rect rect2 = rect;

            // The band background uses the measured caption height, not rect's height.
            if ( ctx != null && caption_height.HasValue && ctx != null )
            {
                ctx.DrawRectangle( this.captionbackground , pen , new Rect( rect.X , rect.Y , rect.Width , this.caption_height.Value ) );
            }

            for ( int i = 0 ; i < this.captions.Count ; i++ )
            {
                var captionelement = this.captions[ i ];

                // A vertical separator is drawn at the left edge of each caption after the first,
                // and only once a measured height is known.
                if ( i > 0 && caption_height.HasValue && ctx != null )
                {
                    ctx.DrawLine( pen , new Point( render_xmax , rect.Y ) , new Point( render_xmax , rect.Y + this.caption_height.Value ) );
                }//end if ( ctx != null ) {

                // colspan counts this caption plus each caption directly after it that is marked
                // MergeLeft. For captions A, B(MergeLeft), C, A gets colspan 2 and i then jumps
                // past B.
                int colspan = 1;
                for ( ; captions.Count > i + colspan && captions[ i + colspan ].MergeLeft ; colspan++ )
                    ;//end for 0

                // Get column's true width
                double column_width = 0;
                for ( int j = i ; j < i + colspan ; j++ )
                    column_width += columns[ j ].ActualWidth;

                // render content of caption element in range between render_xmax and new rendermax !
                if ( captionelement.Content != null )
                {
                    // Content is laid out only when the merged width exceeds the horizontal
                    // padding; otherwise the cell stays blank but still takes up its width.
                    if ( column_width > padding.Left + padding.Right )
                    {
                        var pointerx = new MDVElementPointer( captionelement.Content.FirstLeaf( ) , 0 );
                        if ( ctx == null )
                        {
                            var rect3 = new Rect(
                                render_xmax + padding.Left ,			// X
                                rect.Y + padding.Top ,				// Y
                                column_width - padding.Left - padding.Right ,		// Width
                                0											// Height
                                );
                            // Each line is measured with a null context into a zero-height rect
                            // that grows as lines are added; the tallest padded cell sets
                            // rect.Height.
                            do
                            {
                                pointerx.RenderLine( null , ref rect3 );
                            } while ( pointerx.NextLine( captionelement.Content ) );
                            rect3.Height += padding.Top;
                            rect3.Height += padding.Bottom;
                            if ( rect.Height < rect3.Height )
                                rect.Height = rect3.Height;
                        }
                        else
                        {
                            // Drawing happens only if the original area is taller than the
                            // vertical padding. Afterwards rect is consumed to this cell's last
                            // line plus the bottom padding.
                            if ( rect2.Height > padding.Top + padding.Bottom )
                            {
                                var rect3 = new Rect(
                                    render_xmax + padding.Left ,		// X
                                    rect2.Y + padding.Top ,				// Y
                                    column_width - padding.Left - padding.Right ,		// Width
                                    rect2.Height - padding.Top - padding.Bottom 		// Height
                                    );
                                do
                                {
                                    pointerx.RenderLine( ctx , ref rect3 );
                                } while ( pointerx.NextLine( captionelement.Content ) );
                                this.ConsumeRect( ref rect , rect3.Y + padding.Bottom );
                            }
                        }// ctx != null ← caption_height
                    }//end if ( column_width > padding.Left + padding.Right )
                }// captionelement.Content != null

                render_xmax += column_width;
                // Stops once the next caption would start at or past the right edge. Otherwise i
                // += colspan - 1, together with the loop's i++, skips the merged captions.
                if ( render_xmax >= rect.Right ) break;
                i += colspan - 1;

            }// for 0->num of captions

            if ( ctx == null )
            {
                // rect2 holds the incoming rect, so this is the height gained while measuring.
                // When called from RenderCaptions, which passes height zero, it equals the tallest
                // padded caption cell.
                this.caption_height = rect.Bottom - rect2.Bottom;
            }
        }
    }
}
