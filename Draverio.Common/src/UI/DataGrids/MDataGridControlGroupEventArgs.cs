/*
 * Carries one event from a grid control group to its handlers: the generic inner event, attached
 * data, the slot view, and the title text, icon and border involved. Only this assembly fills
 * these values.
 */
using System.Windows.Controls;

namespace Draverio.Common.UI.DataGrids
{
   public class MDataGridControlGroupEventArgs<T>
   {

      public T InternalEvent
      {
         get;
         internal set;
      }

      public object Data
      {
         get;
         internal set;
      }

      /// <summary>
      ///  槽位 介面
      /// </summary>
      public MDataGridView ItemView
      {
         get;
         internal set;
      }

      /// <summary>
      ///  標題文字框
      /// </summary>
      public MText Text
      {
         get;
         internal set;
      }

      /// <summary>
      ///  標題小圖示
      /// </summary>
      public Image IconImage
      {
         get;
         internal set;
      }

      /// <summary>
      ///  基礎邊框
      /// </summary>
      public Border Border
      {
         get;
         internal set;
      }

      /// <summary>
      /// Publicly settable so a handler can report the event as handled.
      /// </summary>
      public bool IsHandled
      {
         get;
         set;
      }
   }
}
