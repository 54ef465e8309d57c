/*
 * Places a small drag-expand handle over the bottom-right corner of the grid's current selection,
 * and recomputes its position on every selection change. Update hides the handle when there is
 * nothing to expand from. Otherwise it hit-tests the selection's last cell and moves the handle
 * onto the grid's cover canvas.
 */
using Draverio.Common.UI.VirStacks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Draverio.Common.UI.DataGrids
{
   /// <summary>
   /// 此互动逻辑
   /// </summary>
   public partial class MDataGridDragExpandButton : UserControl
   {
      #region 逻辑从属性------------------------------------------------

      /// <summary>
      ///  列对象
      /// </summary>
      MDataGrid parent;


      #endregion


      #region 构造函数，解析函数--------------------------------

      public MDataGridDragExpandButton( MDataGrid _parent )
      {
         this.parent = _parent;

         InitializeComponent();

         Update();

         parent.SelectionChanged += OnSelectionChanged;

         this.Cursor = MCursors.Add;
      }

      #endregion

      #region 功能函数--------------------------------------------

      public void Update()
      {
         // Hidden when expanding is off, the selection is inverted, or its last row is out of
         // range or is a new-line row.
         if ( parent == null || !parent.CanDragExpand ||
            parent.SelectedRect.X0 > parent.SelectedRect.X1 ||
            parent.SelectedRect.Y0 > parent.SelectedRect.Y1 ||
            parent.SelectedRect.Y1 >= parent.Items.Count  ||
            parent.Items[parent.SelectedRect.Y1] is MDataGridNewline)
         {
            this.Visibility = Visibility.Hidden;
            return;
         }
         int x = parent.SelectedRect.X1;
         int y = parent.SelectedRect.Y1;
         // When the grid has a left row, the column index is shifted down by one before
         // hit-testing.
         if ( parent.HasLeftRow() )
         {
            x--;
         }

         MVirStackHitTestReport hitReport = parent.HitLogic( x, y );
         if ( hitReport.HitUI == null )
         {
            this.Visibility = Visibility.Hidden;
            return;
         }
         // Gives the cell origin in cover-canvas coordinates; adding the cell size minus half the
         // handle size centres the handle on the cell's bottom-right corner.
         Point mousePoint = hitReport.HitUI.TranslatePoint( new Point( 0, 0 ), parent.CoverCanvas );
         if ( hitReport.HitUI is FrameworkElement )
         {
            FrameworkElement element = (FrameworkElement)hitReport.HitUI;
            mousePoint.X += element.ActualWidth - this.ActualWidth / 2;
            mousePoint.Y += element.ActualHeight - this.ActualHeight / 2;
         }
         Canvas.SetLeft( this, mousePoint.X );
         Canvas.SetTop( this, mousePoint.Y );
         this.Visibility = Visibility.Visible;
      }

      #endregion

      #region 事件处理函数 --------------------------------------

      private void OnSelectionChanged( object sender, MDataGridSelectionChangedEventArgs e )
      {
         Update();
      }


      #endregion






   }
}
