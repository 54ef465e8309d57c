/*
 * Event arguments for grid cell editing: the row item and column being edited, plus a text-box
 * variant that also carries the text. All values are fixed by the constructors.
 */
using System;

namespace Draverio.Common.UI.DataGrids
{
   public class MDataGridEditEventArgs : EventArgs
   {
      public MDataGridEditEventArgs( object _item, MDataGridColumn _column )
      {
         this.Item = _item;
         this.Column = _column;
      }

      public object Item
      {
         get;
         private set;
      }

      public MDataGridColumn Column
      {
         get;
         private set;
      }
   }

   public class MDataGridTextBoxEventArgs : MDataGridEditEventArgs
   {
      public MDataGridTextBoxEventArgs( object _item, MDataGridColumn _column, string _text ) : base( _item, _column )
      {
         Text = _text;
      }

      public string Text
      {
         get;
         private set;
      }
   }


}
