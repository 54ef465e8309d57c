/*
 * Collects text output lines for a dockable panel and serves them to a virtualising stack as one
 * column of rows. Lines live in a ring buffer: once Capacity is reached, Append overwrites the
 * oldest line at start and advances start, and GetItem maps row numbers so that row 0 is always
 * the oldest line. Clear, Arrange and Append run their changes through the dispatcher and then
 * raise Changed so the stack refreshes. Arrange rebuilds the buffer in order, trimmed to the
 * newest Capacity lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Draverio.Common;
using Draverio.Common.UI.VirStacks;
using Draverio.Dock;

namespace Draverio.View.Mains.Outputs
{
  public class OutputItem
  {
    private string text;

    public OutputItem( string _text )
    {
      text = _text;
    }
    public string Text
    {
      get { return text; }
    }
  }

  public partial class OutputItemView : UserControl
  {
    public OutputItemView()
    {
      InitializeComponent();
    }
  }



  public partial class OutputWindow : UserControl, IMVirStackItemProvider, IMDockContent, INotifyPropertyChanged
  {
    public static ImageSource DockIcon;
    static OutputWindow()
    {
      DockIcon = new BitmapImage( new Uri( string.Format( "pack://application:,,,/Draverio.View;component/Images/Icon/Output.png", new object[0] ) ) );
      DockIcon.Freeze();
    }

    /// <summary>
    /// Defaults to 500 lines. A change calls Arrange, which trims the buffer to the newest lines
    /// that fit.
    /// </summary>
    public static readonly DependencyProperty CapacityProperty = DependencyProperty.Register(
      "Capacity", typeof(int), typeof(OutputWindow), new PropertyMetadata(500, OnPropertyChanged_Capacity) );

    /// <summary>
    /// Holds the lines, which become a ring buffer once full. start is the index of the oldest line
    /// and stays 0 until the first overwrite.
    /// </summary>
    private List<OutputItem> items;
    private int start;



    public OutputWindow()
    {
      items = new List<OutputItem>();
      start = 0;

      InitializeComponent();
      this.FocusBinding( UI_VirStack );
    }
    public int Capacity
    {
      get { return (int)GetValue( CapacityProperty ); }
      set { SetValue( CapacityProperty, value ); }
    }
    private static void OnPropertyChanged_Capacity( DependencyObject d, DependencyPropertyChangedEventArgs e )
    {
      if ( d is OutputWindow )
        ((OutputWindow)d).OnCapacityChanged( e );
    }
    protected virtual void OnCapacityChanged( DependencyPropertyChangedEventArgs e )
    {
      Arrange();
    }

    /// <summary>
    /// The buffer is a single column, so XCount is 1 and YCount is the number of stored lines.
    /// </summary>
    int IMVirStackItemProvider.XCount { get { return 1; } }
    int IMVirStackItemProvider.YCount { get { return items.Count(); } }
    bool IMVirStackItemProvider.IsItemWidthUniform { get { return false; } }
    bool IMVirStackItemProvider.IsItemHeightUniform { get { return false; } }
    double IMVirStackItemProvider.ItemWidth { get { return 64; } }
    double IMVirStackItemProvider.ItemHeight { get { return 16; } }
    /// <summary>
    /// Turns a display row into a buffer index by offsetting from start and wrapping, so rows run
    /// from oldest to newest.
    /// </summary>
    object IMVirStackItemProvider.GetItem( int x, int y )
    {
      if ( x != 0 )
        return null;

      if ( y < 0 || y >= items.Count() )
        return null;

      // Example: with 500 lines and start 10, row 495 becomes index 505, which wraps to index 5.
      y += start;
      for ( ; y >= items.Count(); y -= items.Count() ) ;

      return items[y];
    }
    UIElement IMVirStackItemProvider.CreateView()
    {
      return new OutputItemView();
    }
    void IMVirStackItemProvider.NotifyView( UIElement ue, int x, int y )
    {

    }
    void IMVirStackItemProvider.DisposeView( UIElement ue )
    {

    }

    object IMDockContent.Header
    {
      get { return Draverio.Common.Properties.Resources.Window_Output; }
    }
    ImageSource IMDockContent.Icon
    {
      get { return DockIcon; }
    }

    /// <summary>
    /// Invoke runs the change on the UI thread and blocks until it finishes, so this may be called
    /// from any thread.
    /// </summary>
    public void Clear()
    {
      this.Dispatcher.Invoke(
        new Action(
     ( () =>
     {
       items.Clear();
       start = 0;
       IvChanged();
     } )
     )
        );
    }
    /// <summary>
    /// Rebuilds the list with row 0 as the oldest kept line and resets start to 0. Lines beyond
    /// Capacity are dropped, oldest first.
    /// </summary>
    protected void Arrange()
    {
      this.Dispatcher.Invoke(
        new Action(
     ( () =>
     {
       List<OutputItem> items = new List<OutputItem>();

       // With an empty buffer this gives -1, but the loop below does not run because count is 0.
       this.start = Math.Min( Math.Max( this.start, 0 ), this.items.Count() - 1 );
       int count = this.items.Count();
       for ( int k = 0; k < count; k++ )
       {
         // Walks backwards from the newest line, which sits just before start, wrapping past index
         // 0. Example: count 5, start 2, Capacity 3 visits indices 1, 0, 4.
         int i = this.start - 1 - k;
         if ( i < 0 )
           i += count;

         if ( items.Count() >= Capacity )
           break;

         items.Add( this.items[i] );
       }

       // The lines were collected newest first, so reversing them restores chronological order.
       items.Reverse();
       this.items = items;
       this.start = 0;
       IvChanged();
     } )
     )
        );
    }

    /// <summary>
    /// The text is formatted on the caller's thread; only the buffer update runs on the UI thread.
    /// </summary>
    public void Append( string format, params object[] args )
    {
      string s = string.Format( format, args );
      OutputItem item = new OutputItem( s );
      this.Dispatcher.Invoke(
        new Action(
     ( () =>
     {
       // When the buffer is full, the oldest line at start is overwritten and start moves forward,
       // wrapping to 0 at the end.
       if ( items.Count() >= Capacity )
       {
         items[start++] = item;
         if ( start >= this.items.Count() )
           start = 0;
       }
       else
         items.Add( item );
       IvChanged();

       // Scrolls the stack to its last row so the newest line is visible.
       UI_VirStack.Navigate = new MVirStackNavigate()
       {
         E = Enum_MVirStackNavigate.VerticalAlignmentDown,
         Y = items.Count(),
         X = 0
       };
     } )
     )
        );
    }
    /*********************************************************************************/

    // INotifyPropertyChanged
    public event PropertyChangedEventHandler PropertyChanged;
    protected void IvProp( string name )
    {
      PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( name ) );
    }
    /// <summary>
    /// Raises a change for Header so the dock re-reads the localised window title.
    /// </summary>
    public void IvLang()
    {
      IvProp( "Header" );
    }

    // IMVirStackItemProvider
    public event MVirStackEventHandler Changed;
    protected void IvChanged()
    {
      Changed?.Invoke( this, new MVirStackEventArgs() );
    }
  }
}
