/*
 * Draws the drag-expand overlay: a rectangle and a text box laid out on a canvas from two
 * dependency properties. Each property's static change callback forwards to a virtual instance
 * method that a subclass can override. Rect positions and sizes UI_Rectangle, and RectText does
 * the same for BD_Text with a one-pixel inset. Text and DashOffset are stored as dependency
 * properties, but their change hooks here do nothing.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Common.UI.DataGrids
{
   /// <summary>
   /// 此互动逻辑
   /// </summary>
   public partial class MDataGridDragExpandView : UserControl
   {
      #region 绑定API------------------------------------------------
      public Rect Rect
      {
         get
         {
            return (Rect)this.GetValue( RectProperty );
         }
         set
         {
            this.SetValue( RectProperty, value );
         }
      }

      /// <summary>
      /// Layout happens only through the change callback, so it runs when the value changes and not
      /// for the default value.
      /// </summary>
      public static readonly DependencyProperty RectProperty =
          DependencyProperty.Register( "Rect", typeof( Rect ), typeof( MDataGridDragExpandView ),
          new PropertyMetadata( default( Rect ), OnPropertyChanged_Rect ) );

      private static void OnPropertyChanged_Rect( DependencyObject d, DependencyPropertyChangedEventArgs e )
      {
         // The type check ignores any other DependencyObject, so only this control's hook runs.
         if ( d is MDataGridDragExpandView )
         {
            ( (MDataGridDragExpandView)d ).OnRectChanged( e );
         }
      }

      /// <summary>
      /// Copies position and size directly from Rect, in the coordinates of the canvas that holds
      /// UI_Rectangle.
      /// </summary>
      protected virtual void OnRectChanged( DependencyPropertyChangedEventArgs e )
      {
         Canvas.SetLeft( this.UI_Rectangle, this.Rect.X );
         Canvas.SetTop( this.UI_Rectangle, this.Rect.Y );

         this.UI_Rectangle.Width = this.Rect.Width;
         this.UI_Rectangle.Height = this.Rect.Height;
      }


      public Rect RectText
      {
         get
         {
            return (Rect)this.GetValue( RectTextProperty );
         }
         set
         {
            this.SetValue( RectTextProperty, value );
         }
      }

      public static readonly DependencyProperty RectTextProperty =
          DependencyProperty.Register( "RectText", typeof( Rect ), typeof( MDataGridDragExpandView ),
          new PropertyMetadata( default( Rect ), OnPropertyChanged_RectText ) );
      private static void OnPropertyChanged_RectText( DependencyObject d, DependencyPropertyChangedEventArgs e )
      {
         if ( d is MDataGridDragExpandView )
         {
            ( (MDataGridDragExpandView)d ).OnRectTextChanged( e );
         }
      }

      protected virtual void OnRectTextChanged( DependencyPropertyChangedEventArgs e )
      {
         // Inset by one pixel on each side, and width and height never drop below 4; e.g. RectText
         // (10, 20, 50, 3) gives left 11, top 21, width 48 and height 4 rather than 1.
         Canvas.SetLeft( this.BD_Text, this.RectText.X + 1 );
         Canvas.SetTop( this.BD_Text, this.RectText.Y + 1 );

         BD_Text.Width = Math.Max( 4, this.RectText.Width - 2 );
         BD_Text.Height = Math.Max( 4, this.RectText.Height - 2 );
      }

      public string Text
      {
         get
         {
            return (string)this.GetValue( TextProperty );
         }
         set
         {
            this.SetValue( TextProperty, value );
         }
      }

      /// <summary>
      /// Defaults to an empty string rather than null.
      /// </summary>
      public static readonly DependencyProperty TextProperty =
          DependencyProperty.Register( "Text", typeof( string ), typeof( MDataGridDragExpandView ),
          new PropertyMetadata( string.Empty, OnPropertyChanged_Text ) );

      private static void OnPropertyChanged_Text( DependencyObject d, DependencyPropertyChangedEventArgs e )
      {
         if ( d is MDataGridDragExpandView )
         {
            ( (MDataGridDragExpandView)d ).OnTextChanged( e );
         }
      }

      /// <summary>
      /// Empty virtual hook; a subclass can override it to react to text changes.
      /// </summary>
      protected virtual void OnTextChanged( DependencyPropertyChangedEventArgs e )
      {
      }

      public int DashOffset
      {
         get
         {
            return (int)this.GetValue( DashOffsetProperty );
         }
         set
         {
            this.SetValue( DashOffsetProperty, value );
         }
      }

      public static readonly DependencyProperty DashOffsetProperty =
          DependencyProperty.Register( "DashOffset", typeof( int ), typeof( MDataGridDragExpandView ),
          new PropertyMetadata( 0, OnPropertyChanged_DashOffset ) );
      private static void OnPropertyChanged_DashOffset( DependencyObject d, DependencyPropertyChangedEventArgs e )
      {
         if ( d is MDataGridDragExpandView )
         {
            ( (MDataGridDragExpandView)d ).OnDashOffsetChanged( e );
         }
      }

      /// <summary>
      /// Also an empty hook, so the stored value is only readable through the property.
      /// </summary>
      protected virtual void OnDashOffsetChanged( DependencyPropertyChangedEventArgs e )
      {
      }





      #endregion


      #region 构造函数，解析函数--------------------------------


      public MDataGridDragExpandView()
      {
         InitializeComponent();
      }

      #endregion



   }
}
