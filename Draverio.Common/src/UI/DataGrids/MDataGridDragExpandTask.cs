/*
 * Holds the state of one drag-expand operation on a grid. The column, first row and number of
 * selected cells are fixed at construction, while the drag offset and text can change.
 */
namespace Draverio.Common.UI.DataGrids
{
   /// <summary>
   ///  拉伸表格任務
   /// </summary>
   public class MDataGridDragExpandTask
   {
      private int column;

      private int start;

      private int count;

      private int expand;

      private string text;


      public MDataGridDragExpandTask(int _column, int _start, int _count)
      {
         this.column = _column;
         this.start = _start;
         this.count = _count;
         // Expand starts at zero; Text stays null until it is assigned.
         this.expand = 0;
      }

      /// <summary>
      ///  從屬列
      /// </summary>
      public int Column
      {
         get
         {
            return column;
         }
      }

      /// <summary>
      ///  開始行
      /// </summary>
      public int Start
      {
         get
         {
            return start;
         }
      }

      /// <summary>
      ///  所選取的格數
      /// </summary>
      public int Count
      {
         get
         {
            return count;
         }
      }

      /// <summary>
      ///  拉拽偏差值
      /// </summary>
      public int Expand
      {
         // Column, Start and Count are read-only after construction; only Expand and Text can
         // change.
         get
         {
            return expand;
         }

         set
         {
            expand = value;
         }
      }

      public string Text
      {
         get
         {
            return text;
         }

         set
         {
            text = value;
         }
      }
   }
}
