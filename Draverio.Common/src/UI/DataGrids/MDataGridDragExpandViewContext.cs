/*
 * Plain holder for an overlay rectangle, its text-box rectangle and its text, matching the
 * property names of MDataGridDragExpandView; setting a value raises no change notification.
 */
using System.Windows;

namespace Draverio.Common.UI.DataGrids
{
   /// <summary>
   ///  拉伸表格文字框
   /// </summary>
   public class MDataGridDragExpandViewContext
   {
      private Rect rect;

      private Rect recttext;

      private string text;

      public Rect Rect
      {
         get
         {
            return rect;
         }

         set
         {
            rect = value;
         }
      }

      public Rect RectText
      {
         get
         {
            return recttext;
         }

         set
         {
            recttext = value;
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
