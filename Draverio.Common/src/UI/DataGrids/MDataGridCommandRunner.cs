/*
 * Applies grid edit commands (create, insert, remove and the four moves) directly to a list, then
 * reselects the moved rows on the grid. Execute freezes the grid, mutates the list in place, and
 * unfreezes the grid at the end. The grid may be null, in which case only the list changes. The
 * creator supplies new rows for create and insert. Start and Count from the event args describe a
 * contiguous block of rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Common.UI.DataGrids
{
   public class MDataGridCommandRunner<T> : IDisposable
   {
      private MDataGrid datagrid;

      /// <summary>
      /// Factory for new rows; a null creator or a null result makes Create and Insert do nothing.
      /// </summary>
      private Func<T> creator;   //  創作

      private IList<T> list;
      
      public MDataGridCommandRunner(MDataGrid _datagrid, IList<T> _list, Func<T> _creator)
      {
         this.datagrid = _datagrid;
         this.list = _list;
         this.creator = _creator;
      }

      /// <summary>
      /// Only clears the three references; it disposes neither the grid nor the list.
      /// </summary>
      public void Dispose()
      {
         this.datagrid = null;

         this.list = null;

         this.creator = null;
      }

      public void Execute(MDataGridCommandEventArgs e)
      {
         if (this.datagrid != null)
         {
            this.datagrid.IsFreeze = true;       //   防止觸發變更列表事件
         }
         switch (e.E)
         {
            // Create appends the new row at the end and ignores Start, while Insert places it at
            // index Start.
            case Enum_MUICommand.DataGrid_Create:
               if (creator != null)
               {
                  T o = creator();
                  if (o != null)
                  {
                     list.Add(o);
                  }
               }
               break;

            case Enum_MUICommand.DataGrid_Insert:
               if (creator != null)
               {
                  T o = creator();
                  if (o != null)
                  {
                     list.Insert(e.Start, o);
                  }
               }
               break;

            case Enum_MUICommand.DataGrid_Remove:
               // Each removal shifts the later rows up, so removing at Start Count times deletes
               // rows Start through Start+Count-1.
               for (int i = 0; i < e.Count; i++)
               {
                  list.RemoveAt(e.Start);
               }
               break;

            case Enum_MUICommand.DataGrid_MoveUp:
               // The row just above the block is lifted out and reinserted after it; e.g. Start=3,
               // Count=2 moves row 2 to index 4 and the block to rows 2 and 3.
               if (e.Start - 1 >= 0)
               {
                  T o = this.list[e.Start - 1];
                  list.RemoveAt(e.Start - 1);
                  list.Insert(e.Start + e.Count - 1, o);
                  if (this.datagrid != null)
                  {
                     // The block's new first and last indices are passed to SelectLine and
                     // MultiLine.
                     this.datagrid.SelectLine(e.Start - 1);
                     this.datagrid.MultiLine(e.Start + e.Count - 2);
                  }
               }
               break;

            case Enum_MUICommand.DataGrid_MoveDown:
               // Runs only if a row exists below the block; e.g. Start=3, Count=2 moves row 5 to
               // index 3 and the block to rows 4 and 5.
               if (e.Start + e.Count < list.Count)
               {
                  T o = this.list[e.Start + e.Count];
                  list.RemoveAt(e.Start + e.Count);
                  list.Insert(e.Start, o);
                  if (this.datagrid != null)
                  {
                     this.datagrid.SelectLine(e.Start + 1);
                     this.datagrid.MultiLine(e.Start + e.Count);
                  }
               }
               break;

            case Enum_MUICommand.DataGrid_MoveTop:
               if (e.Start - 1 >= 0)
               {
                  // The block is removed into a temporary list in order, then inserted at index 0
                  // from last to first, so its order is kept at the top.
                  List<T> list_ = new List<T>();
                  for (int i = 0; i < e.Count; i++)
                  {
                     list_.Add(list[e.Start]);
                     list.RemoveAt(e.Start);
                  }
                  for (int i = list_.Count() - 1; i >= 0; i--)
                  {
                     T o = list_[i];
                     list.Insert(0, o);
                  }
                  if (this.datagrid != null)
                  {
                     this.datagrid.SelectLine(0);
                     this.datagrid.MultiLine(e.Count - 1);
                  }
               }
               break;

            case Enum_MUICommand.DataGrid_MoveBottom:
               // Appending the removed rows in order puts the block last, where it occupies
               // list.Count-Count through list.Count-1.
               if (e.Start + e.Count < list.Count)
               {
                  List<T> list_ = new List<T>();
                  for (int i = 0; i < e.Count; i++)
                  {
                     list_.Add(list[e.Start]);
                     list.RemoveAt(e.Start);
                  }
                  for (int i = 0; i < e.Count; i++)
                  {
                     T o = list_[i];
                     list.Add(o);
                  }
                  if (this.datagrid != null)
                  {
                     this.datagrid.SelectLine(list.Count - e.Count);
                     this.datagrid.MultiLine(list.Count - 1);
                  }
               }
               break;
         }

         if (this.datagrid != null)
         {
            this.datagrid.IsFreeze = false;       
         }
      }
   }
}
